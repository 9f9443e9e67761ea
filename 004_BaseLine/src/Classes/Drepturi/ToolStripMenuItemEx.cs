using ControlLibrary2015.SVG;
using System.Windows.Forms;

namespace BaseLine.Classes.Drepturi
{
    /// <summary>Where a menu item shows in the operators' rights.</summary>
    public class Rights
    {
        public bool Show { get; set; } = true;
        public bool ShowAcces { get; set; } = true;
        public bool ShowAMS { get; set; } = true;
    }

    /// <summary>A menu item of the main window, with its rights and its SVG icon (drawn by globalShare.ConfigureMButtons).</summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        public Rights Rights { get; set; } = new Rights();
        public SVGImage SVGImage { get; } = new SVGImage();
    }
}
