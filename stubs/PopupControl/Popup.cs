// Stand-in for the outside PopupControl library (a drop-down that hosts any control), which no registry serves.
// Only what MarketLine calls: the popup shows the control it is given, without animation, and closes when the user
// clicks elsewhere or the control closes it.
using System.Windows.Forms;

namespace PopupControl
{
    public enum PopupAnimations
    {
        None
    }

    public class Popup : ToolStripDropDown
    {
        public Popup(Control content)
        {
            Padding = Padding.Empty;
            Items.Add(new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size });
        }

        public int AnimationDuration { get; set; }

        public PopupAnimations ShowingAnimation { get; set; }

        public bool Resizable { get; set; }
    }
}
