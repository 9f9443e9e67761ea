using BaseLine.Classes.Rapoarte;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.UserControls
{
    /// <summary>Shows a CustomReport as it will be printed, under a title and a bar with a print button.</summary>
    public class PrintPreviewControlEx : UserControl
    {
        private readonly Label labelTitlu = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStrip toolStrip = new ToolStrip { Dock = DockStyle.Top };
        private readonly TextBox textBoxRaport = new TextBox
        {
            Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10f)
        };
        private CustomReport raport;

        public PrintPreviewControlEx()
        {
            toolStrip.Items.Add("Tipareste", null, (s, e) => Print());
            Controls.Add(textBoxRaport);
            Controls.Add(toolStrip);
            Controls.Add(labelTitlu);
        }

        public bool HeaderVisible
        {
            get => labelTitlu.Visible;
            set => labelTitlu.Visible = value;
        }

        public bool ToolStripVisible
        {
            get => toolStrip.Visible;
            set => toolStrip.Visible = value;
        }

        public CustomReport Raport
        {
            get => raport;
            set
            {
                raport = value;
                labelTitlu.Text = value?.Titlu;
                textBoxRaport.Text = value?.GetText();
            }
        }

        /// <summary>Lets the operator choose the printer, then prints the report on it.</summary>
        public void Print()
        {
            using (var dialog = new PrintDialog { Document = raport.PrintDocument, UseEXDialog = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                raport.PrinterName = dialog.PrinterSettings.PrinterName;
                raport.PrintDocument.Print();
            }
        }
    }
}
