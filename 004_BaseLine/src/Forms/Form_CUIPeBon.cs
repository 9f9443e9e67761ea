/*
 * Finds a client by fiscal code in the clients table and fills the name and address from the first
 * match. The lookup runs when the dialog loads and each time the code field loses focus, so a
 * typed code fills the other fields before OK. OK is refused while the code fails IsCFValid or the
 * name is blank. Otherwise OK adds the client when no match exists, then reads it back so that
 * DRVClient holds that row.
 */
using BaseLine.Classes;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>
    /// The client's fiscal code (CUI) on the receipt: the client with that code, found in the clients table or added to it.
    /// Closes with Yes and the client in DRVClient.
    /// </summary>
    public class Form_CUIPeBon : Form_DialogVanzare
    {
        readonly TextBox txt_CUI = new TextBox();
        readonly TextBox txt_Denumire = new TextBox();
        readonly TextBox txt_Adresa = new TextBox();
        readonly DataTable clienti = new DataTable();

        public Form_CUIPeBon(string cf) : base("CUI pe bon")
        {
            // Camp returns the control, so the code passed in is already set when Load runs the
            // first lookup.
            Camp("CUI", txt_CUI).Text = cf;
            Camp("Denumire", txt_Denumire);
            Camp("Adresa", txt_Adresa);
            txt_CUI.Leave += (sender, e) => Cauta();
            Load += (sender, e) => Cauta();
            Buton("Renunt", DialogResult.Cancel);
            AcceptButton = Buton("OK", DialogResult.Yes, (sender, e) =>
            {
                if (!CUI.IsCFValid() || txt_Denumire.Text.Trim() == "")
                {
                    MessageBoxEx.Show("Introduceti un CUI valid si denumirea clientului.", SystemIcons.Warning);
                    return;
                }
                using (FbConnection connection = globalShare.GetDataConnectionServer())
                {
                    // The lookup runs again here, so a code changed without leaving the field, or
                    // a client already stored, is found instead of being inserted a second time.
                    if (!Cauta())
                        using (FbCommand cmd = new FbCommand("INSERT INTO clienti(cod,denumire,cod_fiscal,adresa) VALUES(@cod,@denumire,@cod_fiscal,@adresa)", connection))
                        {
                            // The new client's code comes from Form_AMClient.CodClientNou on the
                            // same connection the insert uses.
                            cmd.Parameters.AddWithValue("@cod", Form_AMClient.CodClientNou(connection));
                            cmd.Parameters.AddWithValue("@denumire", txt_Denumire.Text.Trim());
                            cmd.Parameters.AddWithValue("@cod_fiscal", txt_CUI.Text.Trim());
                            // The address is cut to its first 100 characters before it is written.
                            cmd.Parameters.AddWithValue("@adresa", txt_Adresa.Text.Trim().LEFT(100));
                            cmd.ExecuteNonQuery();
                        }
                }
                // Reading after the insert fills clienti, so DRVClient returns the new row with
                // the columns of the lookup's SELECT.
                Cauta();
                DialogResult = DialogResult.Yes;
            });
        }

        /// <summary>
        /// Upper-cased, with RO removed wherever it occurs, then trimmed. For example, " ro 123 "
        /// becomes "RO 123", then " 123", then "123".
        /// </summary>
        string CUI => txt_CUI.Text.Trim().ToUpper().Replace("RO", "").Trim();

        /// <summary>Reads the client with the fiscal code typed (with or without RO); true when there is one.</summary>
        bool Cauta()
        {
            // Clearing first means a code with no match leaves DRVClient null rather than the
            // previous client's row.
            clienti.Clear();
            if (CUI == "")
                return false;
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand("SELECT FIRST 1 cod,denumire,analitic,adresa,cod_fiscal FROM clienti WHERE TRIM(REPLACE(UPPER(cod_fiscal),'RO',''))=@cui", connection))
            {
                cmd.Parameters.AddWithValue("@cui", CUI);
                new FbDataAdapter(cmd).Fill(clienti);
            }
            if (clienti.Rows.Count == 0)
                return false;
            txt_Denumire.Text = clienti.Rows[0]["denumire"].ToString().Trim();
            txt_Adresa.Text = clienti.Rows[0]["adresa"].ToString().Trim();
            return true;
        }

        /// <summary>The client (cod, denumire, analitic, adresa), once the dialog closed with Yes.</summary>
        public DataRowView DRVClient => clienti.Rows.Count == 0 ? null : clienti.DefaultView[0];
    }
}
