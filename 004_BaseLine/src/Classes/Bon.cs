/*
 * Holds one receipt's order data in memory. Table and location are fixed at -1 and an empty name.
 * The firm and served dates mirror DataComanda. CitesteTotal reads the stored total for IdComanda
 * from the server database.
 */
using System;
using FirebirdSql.Data.FirebirdClient;

namespace BaseLine.Classes
{
    public class Bon
    {
        public Bon()
        {
            // Every new receipt starts as DeschisaOffLine until a caller sets StareBon.
            _stareBon = StareComanda.DeschisaOffLine;
        }

        public int CodMasa
        {
            get { return -1; }
        }

        public int CodLocatie
        {
            get { return -1; }
        }

        public string DenumireLocatie
        {
            get { return ""; }
        }

        public int IdComanda { get; set; }

        public int NrComanda { get; set; }

        public int CodOspatar { get; set; }

        public string UsernameOspatar { get; set; }

        public string NumeOspatar { get; set; }

        public string CodClient { get; set; }

        public string DenumireClient { get; set; }

        public DateTime DataComanda { get; set; }

        public DateTime DataComandaFerma
        {
            // This date and DataComandaServita return DataComanda, so setting DataComanda changes
            // both.
            get { return DataComanda; }
        }

        public DateTime DataComandaServita
        {
            get { return DataComanda; }
        }

        public DateTime DataIncasare { get; set; }

        private StareComanda _stareBon;

        public StareComanda StareBon
        {
            get { return _stareBon; }
            set { _stareBon = value; }
        }

        public string NrFactura { get; set; }

        /// <summary>
        /// Initialised here so ClientBon is not null right after construction.
        /// </summary>
        public Client ClientBon { get; set; } = new Client();

        /// <summary>The document the sale is transferred as (comenzi.tip_doc, globalShare.dtTipDocumente).</summary>
        public string TipDocumentTransfer { get; set; } = "NA";

        /// <summary>The receipt's total as the database holds it.</summary>
        public decimal CitesteTotal()
        {
            // Each call gets a new connection and disposes it together with the command.
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand("SELECT total FROM comenzi WHERE id=@id", connection))
            {
                cmd.Parameters.AddWithValue("@id", IdComanda);
                object total = cmd.ExecuteScalar();
                // A missing row (null) and a NULL total both yield 0, so a receipt with no stored
                // row reads as zero.
                return total == null || total == DBNull.Value ? 0 : Convert.ToDecimal(total);
            }
        }
    }
}
