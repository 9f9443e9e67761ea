using System.Drawing;

namespace MarketLine.Properties
{
    /// <summary>
    /// The program's images. The art is not part of the sources: each one is a blank placeholder of icon size.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Placeholder => new Bitmap(16, 16);

        internal static Bitmap arrow_down => Placeholder;
        internal static Bitmap chevron_left => Placeholder;
        internal static Bitmap chevron_right => Placeholder;
        internal static Bitmap comenzi => Placeholder;
        internal static Bitmap delete => Placeholder;
        internal static Bitmap doc_add => Placeholder;
        internal static Bitmap icon_report => Placeholder;
        internal static Bitmap left_right => Placeholder;
        internal static Bitmap pen_yellow => Placeholder;
        internal static Bitmap print3 => Placeholder;
        internal static Bitmap search => Placeholder;
        internal static Bitmap undo => Placeholder;
    }
}
