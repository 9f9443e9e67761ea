/*
 * Opens with the line's current values, fills the VAT-rate, activity and warehouse lists from the
 * database, and on OK checks the numbers before exposing them. The caller reads Cantitate,
 * PretTVA, TVA and Pret, which change only when OK's checks pass. DenumireArticol, UM,
 * ContVenituri, Categorie and DrvGestiune read the controls each time they are called. The
 * warehouse list always holds the line's own warehouse, so the selection made on Load has a row to
 * find.
 */
using BaseLine.Classes;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>Changes a receipt line or an article before it is sold: name, unit, quantity, price, VAT, warehouse, account, activity.</summary>
    public class Form_ModificaArticol : Form_DialogVanzare
    {
        public TextBox txt_Denumire = new TextBox();
        public TextBox txt_UM = new TextBox();
        public TextBox txt_Cantitate = new TextBox();
        public TextBox txt_PretTva = new TextBox();
        public ComboBox cbo_Tva = new ComboBox();
        public ComboBox cbo_GestiuneCantitativValorica = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox txt_Cont = new TextBox();
        public ComboBox cbo_Activitate = new ComboBox();

        public Form_ModificaArticol(ArticolVandut articol, string mesaj) : base(articol.Denumire)
        {
            // A null or empty message adds nothing; otherwise it is shown in red above the fields.
            if (!string.IsNullOrEmpty(mesaj))
                Camp(null, new Label { Text = mesaj, AutoSize = true, ForeColor = Color.Crimson });
            Camp("Denumire", txt_Denumire).Text = articol.Denumire;
            Camp("U.M.", txt_UM).Text = articol.Um;
            // Quantity is shown with three decimals, price with two and the VAT rate as a whole
            // number, all in the current culture; OK reads them back from these boxes.
            Camp("Cantitate", txt_Cantitate).Text = articol.Cantitate.ToString("N3");
            Camp("Pret cu TVA", txt_PretTva).Text = articol.Pret_TVA.ToString("N2");
            Camp("Cota TVA", cbo_Tva).Text = articol.Tva.ToString("0");
            Camp("Gestiune", cbo_GestiuneCantitativValorica);
            Camp("Cont venituri", txt_Cont).Text = articol.ContVenituri;
            Camp("Activitate", cbo_Activitate).Text = articol.Categorie;

            DataTable gestiuni = new DataTable();
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            {
                // UNION merges the two warehouse tables and drops identical code-name pairs, so a
                // warehouse listed in both appears once.
                new FbDataAdapter("SELECT cod_gestiune,denumire_gestiune FROM gestiuni_setari UNION SELECT cod_gestiune,denumire_gestiune FROM gestiuni_gv", connection).Fill(gestiuni);
                using (FbDataReader reader = new FbCommand("SELECT DISTINCT tva FROM articole", connection).ExecuteReader())
                    while (reader.Read())
                        cbo_Tva.Items.Add(reader[0].ToString());
                using (FbDataReader reader = new FbCommand("SELECT DISTINCT categorie FROM articole WHERE categorie<>''", connection).ExecuteReader())
                    while (reader.Read())
                        cbo_Activitate.Items.Add(reader[0].ToString().Trim());
            }
            // The rate 0 and the line's own rate are added only when the table lacks them; e.g. a
            // line at 5 with 9 and 19 in the table gives 9, 19, 0, 5.
            foreach (string cota in new[] { "0", cbo_Tva.Text }.Where(cota => !cbo_Tva.Items.Contains(cota)))
                cbo_Tva.Items.Add(cota);
            // Codes are compared trimmed on both sides; a warehouse found in neither table is
            // inserted as the first row.
            if (!gestiuni.AsEnumerable().Any(g => g["cod_gestiune"].ToString().Trim() == articol.CodGestiune.Trim()))
            {
                DataRow gestiuneArticol = gestiuni.NewRow();
                gestiuneArticol[0] = articol.CodGestiune;
                gestiuneArticol[1] = articol.DenumireGestiune;
                gestiuni.Rows.InsertAt(gestiuneArticol, 0);
            }
            cbo_GestiuneCantitativValorica.DataSource = gestiuni;
            cbo_GestiuneCantitativValorica.DisplayMember = "denumire_gestiune";
            cbo_GestiuneCantitativValorica.ValueMember = "cod_gestiune";
            // Because of the insertion above, First always finds the line's warehouse;
            // Rows.IndexOf turns that row into the combo's index.
            Load += (sender, e) => cbo_GestiuneCantitativValorica.SelectedIndex = gestiuni.Rows.IndexOf(gestiuni.AsEnumerable().First(g => g["cod_gestiune"].ToString().Trim() == articol.CodGestiune.Trim()));

            Buton("Renunt", DialogResult.Cancel);
            AcceptButton = Buton("OK", DialogResult.OK, (sender, e) =>
            {
                // Checks run in order and short-circuit: an unreadable or zero quantity, an
                // unreadable or negative price, or a non-integer rate shows one warning. A
                // negative quantity passes, and so does a price of 0.
                if (!CitesteSuma(txt_Cantitate, out decimal cantitate) || cantitate == 0 || !CitesteSuma(txt_PretTva, out decimal pretTva) || pretTva < 0 || !int.TryParse(cbo_Tva.Text, out int tva))
                {
                    MessageBoxEx.Show("Cantitatea, pretul sau cota TVA nu sunt valide.", SystemIcons.Warning);
                    return;
                }
                if (txt_Denumire.Text.Trim() == "")
                {
                    MessageBoxEx.Show("Introduceti denumirea.", SystemIcons.Warning);
                    return;
                }
                Cantitate = cantitate;
                PretTVA = pretTva;
                TVA = tva;
                // The unit price without VAT is kept to 4 decimals, with halves rounded away from
                // zero: 10.00 at 9 gives 1000 / 109 = 9.17431… → 9.1743, and 11.90 at 19 gives
                // 10.0000.
                Pret = Math.Round(pretTva * 100 / (100 + tva), 4, MidpointRounding.AwayFromZero);
                DialogResult = DialogResult.OK;
            });
        }

        public int TVA { get; private set; }
        public decimal Pret { get; private set; }
        public decimal PretTVA { get; private set; }
        public decimal Cantitate { get; private set; }
        /// <summary>
        /// Trimmed on each read, so they reflect the boxes as they stand when the caller asks.
        /// </summary>
        public string DenumireArticol => txt_Denumire.Text.Trim();
        public string UM => txt_UM.Text.Trim();
        public string ContVenituri => txt_Cont.Text.Trim();
        public string Categorie => cbo_Activitate.Text.Trim();
        /// <summary>The chosen warehouse (cod_gestiune, denumire_gestiune).</summary>
        public DataRowView DrvGestiune => (DataRowView)cbo_GestiuneCantitativValorica.SelectedItem;
    }
}
