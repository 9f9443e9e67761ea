using ControlLibrary2015.Buttons;
using ControlLibrary2015.RadioButtons;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.UserControls
{
    /// <summary>The tile of an article group (or warehouse), with a small properties button in its corner.</summary>
    public class VistaRadioButtonGrupa : VistaRadioButton
    {
        public VistaButton vistaButton_Proprietati = new VistaButton { Size = new Size(22, 22), Text = "...", Visible = false, TabStop = false, Anchor = AnchorStyles.Top | AnchorStyles.Right };

        public VistaRadioButtonGrupa()
        {
            Controls.Add(vistaButton_Proprietati);
        }

        protected override void OnResize(System.EventArgs e)
        {
            vistaButton_Proprietati.Location = new Point(Width - vistaButton_Proprietati.Width - 2, 2);
            base.OnResize(e);
        }
    }
}
