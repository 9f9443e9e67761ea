/*
 * Asks whether the discount goes on the line or on the whole receipt, whether it is a percentage
 * or a value, and for the amount. OK stores the parsed amount in ValoareDiscount, while the
 * choices are read through IsDiscountArticol and IsDiscountValoric. Applying the discount is left
 * to the caller.
 */
using ControlLibrary2015.Forms;
using ControlLibrary2015.RadioButtons;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>A discount on the selected line or on the whole receipt, in percent or as a value.</summary>
    public class Form_Discount : Form_DialogVanzare
    {
        public VistaRadioButton vistaRadioButton_Discount_Articol = new VistaRadioButton { Text = "Articol", Checked = true, Size = new Size(130, 40) };
        public VistaRadioButton vistaRadioButton_Discount_Total = new VistaRadioButton { Text = "Total bon", Size = new Size(130, 40) };
        public VistaRadioButton vistaRadioButton_Procent = new VistaRadioButton { Text = "Procent (%)", Checked = true, Size = new Size(130, 40) };
        public VistaRadioButton vistaRadioButton_Valoare = new VistaRadioButton { Text = "Valoare", Size = new Size(130, 40) };
        public TextBox txt_Valoare = new TextBox();

        public Form_Discount() : base("Discount")
        {
            Camp("Discount la", new FlowLayoutPanel { AutoSize = true, Controls = { vistaRadioButton_Discount_Articol, vistaRadioButton_Discount_Total } });
            Camp("Discount in", new FlowLayoutPanel { AutoSize = true, Controls = { vistaRadioButton_Procent, vistaRadioButton_Valoare } });
            Camp("Valoare", txt_Valoare);
            Buton("Renunt", DialogResult.Cancel);
            // The handler leaves the dialog open while the amount does not parse, and closes it
            // only after storing the amount.
            AcceptButton = Buton("OK", DialogResult.OK, (sender, e) =>
            {
                if (!CitesteSuma(txt_Valoare, out decimal valoare)) // a negative value is a markup, 0 the caller refuses
                {
                    MessageBoxEx.Show("Introduceti valoarea discount-ului.", SystemIcons.Warning);
                    return;
                }
                // The amount is set only here, so a cancelled dialog leaves it at 0.
                ValoareDiscount = valoare;
                DialogResult = DialogResult.OK;
            });
        }

        public decimal ValoareDiscount { get; private set; }
        /// <summary>
        /// Both flags read the radio buttons directly, so they are meaningful after the dialog has
        /// closed with OK.
        /// </summary>
        public bool IsDiscountArticol => vistaRadioButton_Discount_Articol.Checked;
        public bool IsDiscountValoric => vistaRadioButton_Valoare.Checked;
    }
}
