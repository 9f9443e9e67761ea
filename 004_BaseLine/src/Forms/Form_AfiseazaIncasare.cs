/*
 * Loads the payments recorded for one receipt, shows them read-only with their total, and offers
 * to cancel them. The cancel itself is done by the current user's AnuleazaIncasare, given the
 * receipt and the total. Only a successful cancel sets IncasareAnulata and closes the dialog with
 * OK.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>The payments taken for a receipt, and the cancelling of them.</summary>
    public class Form_AfiseazaIncasare : Form_DialogVanzare
    {
        public Form_AfiseazaIncasare(int idComanda, int nrComanda, DateTime data, bool stornare = false) : base("Incasare bon nr. " + nrComanda + " din " + data.ToString("dd.MM.yyyy"))
        {
            DataTable incasari = new DataTable();
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand("SELECT data,mod_plata,valoare,incasat,explicatie FROM comenzi_incasari WHERE id_comanda=@id_comanda ORDER BY data", connection))
            {
                cmd.Parameters.AddWithValue("@id_comanda", idComanda);
                new FbDataAdapter(cmd).Fill(incasari);
            }
            // With no payments SUM gives DBNull rather than a decimal, so the total falls back to
            // 0.
            decimal total = incasari.Compute("SUM(valoare)", "") is decimal suma ? suma : 0;
            Camp(null, new DataGridView { DataSource = incasari, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, Size = new Size(560, 220), AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill });
            Camp("Total incasat", new Label { Text = total.ToString("N2"), AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            Buton("Inchide", DialogResult.Cancel);
            // DialogResult.None keeps the dialog open when the cancel does not go through. The
            // button is enabled only when at least one payment exists.
            Buton("Anuleaza incasarea", DialogResult.None, (sender, e) =>
            {
                // The stornare flag given to the constructor is passed on unchanged.
                IncasareAnulata = globalShare.currentUser.AnuleazaIncasare(idComanda, nrComanda, data, total, stornare, false);
                if (IncasareAnulata)
                    DialogResult = DialogResult.OK;
            }).Enabled = incasari.Rows.Count > 0;
        }

        /// <summary>True once the payment was cancelled.</summary>
        public bool IncasareAnulata { get; private set; }
    }
}
