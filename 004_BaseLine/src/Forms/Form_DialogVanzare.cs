/*
 * Base for the small sales dialogs. Subclasses add labelled rows with Camp and buttons with Buton,
 * and the form sizes itself to fit them. A button without a handler closes with its result at
 * once; with a handler the result is left unset, so the handler checks the input and sets
 * DialogResult itself.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>The plain dialogs of the sales screens: labelled fields one under another, then the buttons.</summary>
    public class Form_DialogVanzare : Form
    {
        /// <summary>
        /// Two columns: Camp adds the label and then the control, so the table fills left to right,
        /// row by row.
        /// </summary>
        protected readonly TableLayoutPanel tabel = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
        protected readonly FlowLayoutPanel butoane = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right, Padding = new Padding(8) };

        protected Form_DialogVanzare(string titlu)
        {
            Text = titlu;
            Font = new Font("Arial", 11F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The fields are stacked above the buttons in one top-down panel.
            Controls.Add(new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, Controls = { tabel, butoane } });
        }

        /// <summary>Adds a row with the label and the control.</summary>
        protected T Camp<T>(string eticheta, T control) where T : Control
        {
            // A labelled control is widened to at least 280; a 100-wide text box becomes 280. With
            // no label the control keeps its own width.
            if (eticheta != null)
                control.Width = Math.Max(control.Width, 280);
            // A label is added even with null text, so the control still lands in the second
            // column.
            tabel.Controls.Add(new Label { Text = eticheta, AutoSize = true, Anchor = AnchorStyles.Left });
            tabel.Controls.Add(control);
            return control;
        }

        /// <summary>A button that closes the dialog with the result; with a handler, the handler decides.</summary>
        protected Button Buton(string text, DialogResult result, EventHandler click = null)
        {
            // With a handler, DialogResult.None keeps a click from closing the form.
            Button buton = new Button { Text = text, AutoSize = true, MinimumSize = new Size(100, 36), DialogResult = click == null ? result : DialogResult.None };
            if (click != null)
                buton.Click += click;
            // A Cancel button becomes the form's CancelButton, so Escape triggers it.
            if (result == DialogResult.Cancel)
                CancelButton = buton;
            butoane.Controls.Add(buton);
            return buton;
        }

        protected static bool CitesteSuma(Control control, out decimal suma)
        {
            // The text is parsed in the current culture with NumberStyles.Number, which allows a
            // leading sign and group separators, so "-5" parses as a negative amount.
            return decimal.TryParse(control.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out suma);
        }
    }
}
