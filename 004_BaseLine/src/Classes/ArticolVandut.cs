using BaseLine.Forms;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    /// <summary>
    /// An article on its way onto a receipt: read from the article list (articole) or from a receipt line (comenzi_detalii).
    /// </summary>
    public class ArticolVandut
    {
        public ArticolVandut(string cod, string denumire)
        {
            Cod = cod;
            Denumire = denumire;
        }

        public string Cod { get; set; }
        public string Denumire { get; set; }
        public string Um { get; set; } = "";
        public string DenumireTip { get; set; } = "";
        public string Specificatii { get; set; } = "";
        public string Categorie { get; set; } = "";
        public string Cod_SGR { get; set; } = "";
        public decimal Cantitate { get; set; } = 1;
        public decimal Pret { get; set; }
        public decimal Pret_TVA { get; set; }
        public decimal Valoare { get; set; }
        public decimal Valoare_TVA { get; set; }
        public decimal Total { get; set; }
        public decimal Stoc { get; set; }
        public decimal Tva { get; set; }
        public string CodGestiune { get; set; } = "";
        public string DenumireGestiune { get; set; } = "";
        public string CodGrupa { get; set; } = "";
        public string ContVenituri { get; set; } = "";
        public string ContCheltuieli { get; set; } = "";
        public bool Nestocat { get; set; }
        public bool Produs { get; set; }
        /// <summary>The id of the receipt line; -1 while the article is not on the receipt.</summary>
        public int ID { get; set; } = -1;
        /// <summary>The receipt line a discount line belongs to.</summary>
        public int ID_Leg { get; set; } = -1;
        /// <summary>The receipt on which the advance this line takes back was paid.</summary>
        public int IDComandaAvans { get; set; }
        public DateTime DataAdaugare { get; set; } = DateTime.Now;
        /// <summary>The row the article was read from.</summary>
        public DataRow Row { get; set; }

        public bool IsServiciu => DenumireTip.Trim().ToUpper().StartsWith("SERVICI");
        public bool IsAmbalajSGR => DenumireTip.Trim() == "Ambalaje SGR";

        /// <summary>
        /// The article of a receipt line (comenzi_detalii) or, with esteDetaliuComanda false, of the article list (articole).
        /// </summary>
        public static ArticolVandut FromDataRow(DataRow row, bool esteDetaliuComanda = true)
        {
            ArticolVandut articol = new ArticolVandut(Text(row, esteDetaliuComanda ? "cod_articol" : "cod"), Text(row, esteDetaliuComanda ? "denumire_articol" : "denumire").Trim())
            {
                Row = row,
                Um = Text(row, "um").Trim(),
                DenumireTip = Text(row, esteDetaliuComanda ? "denumire_tip" : "den_tip").Trim(),
                Tva = Numar(row, "tva"),
                Cantitate = Numar(row, "cantitate", 1),
                Pret = Math.Round(Numar(row, "pret"), 4, MidpointRounding.AwayFromZero),
                Pret_TVA = Math.Round(Numar(row, "pret_tva"), 4, MidpointRounding.AwayFromZero),
                Valoare = Numar(row, "valoare"),
                Valoare_TVA = Numar(row, "valoare_tva"),
                Total = Numar(row, "total"),
                Stoc = Numar(row, "stoc"),
                CodGestiune = Text(row, "cod_gestiune"),
                DenumireGestiune = Text(row, "denumire_gestiune"),
                CodGrupa = Text(row, "cod_grupa").Trim(),
                ContVenituri = Text(row, "cont_ven").Trim(),
                ContCheltuieli = Text(row, "cont_che").Trim(),
                Specificatii = Text(row, "specificatii"),
                Categorie = Text(row, "categorie"),
                Cod_SGR = Text(row, "cod_sgr").Trim(),
                Nestocat = ValoareColoana(row, "nestocat").ParseBoolObject(),
                Produs = ValoareColoana(row, "produs").ParseBoolObject(),
            };
            if (esteDetaliuComanda)
            {
                articol.ID = (int)Numar(row, "id", -1);
                articol.ID_Leg = (int)Numar(row, "id_leg", -1);
                articol.IDComandaAvans = (int)Numar(row, "id_comanda_avans");
                if (ValoareColoana(row, "data_adaugare") is DateTime data)
                    articol.DataAdaugare = data;
            }
            return articol;
        }

        static object ValoareColoana(DataRow row, string coloana)
        {
            return row.Table.Columns.Contains(coloana) && row[coloana] != DBNull.Value ? row[coloana] : null;
        }

        static string Text(DataRow row, string coloana)
        {
            return ValoareColoana(row, coloana)?.ToString() ?? "";
        }

        static decimal Numar(DataRow row, string coloana, decimal implicit_ = 0)
        {
            object valoare = ValoareColoana(row, coloana);
            return valoare == null ? implicit_ : Convert.ToDecimal(valoare);
        }

        /// <summary>
        /// The price for the client: the client's discount (percent) comes off the price of a catalogue article.
        /// </summary>
        public void GetPret(Client client)
        {
            if (client == null || client.Discount == 0 || Cod == "")
                return;
            Pret_TVA = Math.Round(Pret_TVA * (100 - client.Discount) / 100, 2, MidpointRounding.AwayFromZero);
            Pret = Math.Round(Pret_TVA * 100 / (100 + Tva), 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Only quantities in whole pieces for an article sold by the piece; says so to the user otherwise.
        /// </summary>
        public bool PoateVindeFractionat()
        {
            if (Cantitate == decimal.Truncate(Cantitate) || !Um.Trim().ToUpper().StartsWith("BUC"))
                return true;
            MessageBoxEx.Show("Articolul " + Denumire + " se vinde la bucata: cantitatea " + Cantitate.ToString("N3") + " nu este permisa.", SystemIcons.Warning);
            return false;
        }

        /// <summary>Asks the user for what the article lacks (its price) before it is sold.</summary>
        public DialogResult QueryUserForData()
        {
            using (Form_ModificaArticol form = new Form_ModificaArticol(this, "Articolul " + Denumire + " nu are pret. Introduceti pretul."))
            {
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Pret = form.Pret;
                    Pret_TVA = form.PretTVA;
                    Tva = form.TVA;
                    Cantitate = form.Cantitate;
                }
                return result;
            }
        }

        /// <summary>
        /// The deposit packaging (SGR) that goes with this receipt line: its line when the receipt has it (id_sgr),
        /// else the packaging article of the article list (ID -1); null when the article has none.
        /// </summary>
        public ArticolVandut GetAmbalajSGR()
        {
            if (Row == null || IsAmbalajSGR)
                return null;
            int idSgr = (int)Numar(Row, "id_sgr", -1);
            DataRow linie = idSgr > 0 ? Row.Table.AsEnumerable().FirstOrDefault(r => r.RowState != DataRowState.Deleted && r["id"].ToString() == idSgr.ToString()) : null;
            if (linie != null)
                return FromDataRow(linie, true);
            DataTable articole = Row.Table.DataSet?.Tables["ARTICOLE"];
            if (articole == null)
                return null;
            string codSgr = Cod_SGR != "" ? Cod_SGR : articole.AsEnumerable().Where(a => Text(a, "cod") == Cod).Select(a => Text(a, "cod_sgr").Trim()).FirstOrDefault() ?? "";
            DataRow ambalaj = codSgr == "" ? null : articole.AsEnumerable().FirstOrDefault(a => Text(a, "cod") == codSgr);
            return ambalaj == null ? null : FromDataRow(ambalaj, false);
        }
    }
}
