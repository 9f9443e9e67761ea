/*
 * Computes a voucher payment as count times unit value and shows it live, next to the amounts
 * already split among cash, card and cheque. The unit values come from globalShare.ValoriTichete,
 * and the box also accepts a typed value. OK succeeds only when the computed value is positive,
 * after which the caller reads ValoareTichete and Explicatie.
 */
using BaseLine.Classes;
using ControlLibrary2015.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>A payment in meal vouchers: how many and of which of the configured values (globalShare.ValoriTichete), beside what is paid in cash, by card and by cheque.</summary>
    public class Form_AlegeTichete : Form_DialogVanzare
    {
        /// <summary>
        /// The count can range from 0 (the default Minimum) to 1000 and starts at 1.
        /// </summary>
        readonly NumericUpDown num_Tichete = new NumericUpDown { Maximum = 1000, Value = 1 };
        readonly ComboBox txt_ValoareTichet = new ComboBox();
        readonly Label lbl_Valoare = new Label { AutoSize = true, Font = new Font("Arial", 14F, FontStyle.Bold) };

        public Form_AlegeTichete(decimal total, decimal numerar, decimal card, decimal cec) : base("Plata cu tichete")
        {
            Camp("Total de plata", new Label { Text = total.ToString("N2"), AutoSize = true });
            Camp("Numerar / card / CEC", new Label { Text = numerar.ToString("N2") + " / " + card.ToString("N2") + " / " + cec.ToString("N2"), AutoSize = true });
            Camp("Numar tichete", num_Tichete).ValueChanged += (sender, e) => Calculeaza();
            // Typing a value and picking one from the list both raise TextChanged, so the amount
            // is recomputed either way.
            Camp("Valoare tichet", txt_ValoareTichet).TextChanged += (sender, e) => Calculeaza();
            foreach (decimal valoare in globalShare.ValoriTichete)
                txt_ValoareTichet.Items.Add(valoare.ToString("N2"));
            // The first configured value is preselected, which raises TextChanged and gives an
            // initial amount. With no values configured the amount stays 0 until one is typed.
            if (txt_ValoareTichet.Items.Count > 0)
                txt_ValoareTichet.SelectedIndex = 0;
            Camp("Valoare tichete", lbl_Valoare);
            Buton("Renunt", DialogResult.Cancel);
            AcceptButton = Buton("OK", DialogResult.OK, (sender, e) =>
            {
                // A count of 0 or an unreadable value gives an amount of 0, which is refused here.
                if (ValoareTichete <= 0)
                {
                    MessageBoxEx.Show("Introduceti numarul si valoarea tichetelor.", SystemIcons.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            });
        }

        void Calculeaza()
        {
            CitesteSuma(txt_ValoareTichet, out decimal valoare);
            // For example, 3 vouchers of 9.50 give 28.50, and Explicatie becomes "3 tichete x
            // 9.50".
            ValoareTichete = num_Tichete.Value * valoare;
            Explicatie = num_Tichete.Value + " tichete x " + valoare.ToString("N2");
            lbl_Valoare.Text = ValoareTichete.ToString("N2");
        }

        public decimal ValoareTichete { get; private set; }
        /// <summary>
        /// Empty until Calculeaza runs for the first time.
        /// </summary>
        public string Explicatie { get; private set; } = "";
    }
}
