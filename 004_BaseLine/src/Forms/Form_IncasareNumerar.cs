/*
 * Reads the order's total from comenzi by id, proposes it as the sum received and updates the
 * change as the sum is typed. Incaseaza accepts only a sum of at least the total and returns
 * NUMERAR with that sum. The CUI button returns CUI with the total, so the caller can put the
 * fiscal code on the receipt first.
 */
using BaseLine.Classes;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>The quick cash payment of a receipt: the sum the client hands over and the change; or the CUI on the receipt first.</summary>
    public class Form_IncasareNumerar : Form_DialogVanzare
    {
        readonly TextBox txt_Suma = new TextBox();
        readonly Label lbl_Rest = new Label { AutoSize = true, Font = new Font("Arial", 14F, FontStyle.Bold) };

        public Form_IncasareNumerar(int idComanda, bool avans, string codFiscal) : base("Incasare numerar")
        {
            decimal total;
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand("SELECT total FROM comenzi WHERE id=@id", connection))
            {
                cmd.Parameters.AddWithValue("@id", idComanda);
                // When no order has this id, ExecuteScalar gives null and the total is 0.
                total = Convert.ToDecimal(cmd.ExecuteScalar() ?? 0m);
            }
            Camp("Total de plata", new Label { Text = total.ToString("N2"), AutoSize = true, Font = lbl_Rest.Font });
            // With a total of 45.50, a sum of 50 shows 4.50 and a sum of 40 shows 0.00, because of
            // Math.Max; unparsable text shows nothing.
            Camp("Suma primita", txt_Suma).TextChanged += (sender, e) => lbl_Rest.Text = CitesteSuma(txt_Suma, out decimal suma) ? Math.Max(0, suma - total).ToString("N2") : "";
            Camp("Rest", lbl_Rest);
            // The text is set after the handler is attached, so the change shows 0.00 from the
            // start.
            txt_Suma.Text = total.ToString("N2");
            Buton("Renunt", DialogResult.Cancel);
            // The caption shows the fiscal code when one is already known; the total is passed as
            // Suma.
            Buton(string.IsNullOrEmpty(codFiscal) ? "CUI pe bon" : "CUI: " + codFiscal, DialogResult.OK, (sender, e) => Alege("CUI", total));
            AcceptButton = Buton("Incaseaza", DialogResult.OK, (sender, e) =>
            {
                // An unparsable sum or one below the total keeps the dialog open.
                if (!CitesteSuma(txt_Suma, out decimal suma) || suma < total)
                {
                    MessageBoxEx.Show("Suma primita este mai mica decat totalul de plata.", SystemIcons.Warning);
                    return;
                }
                Alege("NUMERAR", suma);
            });
        }

        void Alege(string modalitatePlata, decimal suma)
        {
            ModalitatePlataSelectata = modalitatePlata;
            Suma = suma;
            DialogResult = DialogResult.OK;
        }

        /// <summary>NUMERAR, or CUI to put the client's fiscal code on the receipt first.</summary>
        public string ModalitatePlataSelectata { get; private set; } = "";
        /// <summary>
        /// The sum received for NUMERAR, or the total for CUI.
        /// </summary>
        public decimal Suma { get; private set; }
    }
}
