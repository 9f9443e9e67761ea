using FirebirdSql.Data.FirebirdClient;
using System;

namespace BaseLine.Classes
{
    /// <summary>The client of a receipt, as the clients table (clienti) holds it.</summary>
    public class Client
    {
        public string Cod { get; set; } = "";
        public string Denumire { get; set; } = "";
        public string CodGrupa { get; set; } = "";
        /// <summary>The client's discount, in percent.</summary>
        public decimal Discount { get; set; }
        public string CodFiscal { get; set; } = "";
        public string Adresa { get; set; } = "";

        /// <summary>Reads the client with this Cod from the database; a client that is not there is left blank.</summary>
        public void GetData()
        {
            Denumire = CodGrupa = CodFiscal = Adresa = "";
            Discount = 0;
            if (string.IsNullOrEmpty(Cod))
                return;
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand("SELECT denumire,grupa,discount,cod_fiscal,adresa FROM clienti WHERE cod=@cod", connection))
            {
                cmd.Parameters.AddWithValue("@cod", Cod.Trim());
                using (FbDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                        return;
                    Denumire = reader["denumire"].ToString().Trim();
                    CodGrupa = reader["grupa"].ToString().Trim();
                    Discount = reader["discount"] == DBNull.Value ? 0 : Convert.ToDecimal(reader["discount"]);
                    CodFiscal = reader["cod_fiscal"].ToString().Trim();
                    Adresa = reader["adresa"].ToString().Trim();
                }
            }
        }
    }
}
