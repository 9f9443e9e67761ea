using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary2015.Forms
{
    /// <summary>
    /// A message box that shows the given system icon beside the text.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text, Icon icon)
        {
            var boxIcon = icon == SystemIcons.Error || icon == SystemIcons.Hand ? MessageBoxIcon.Error
                : icon == SystemIcons.Warning || icon == SystemIcons.Exclamation ? MessageBoxIcon.Warning
                : icon == SystemIcons.Question ? MessageBoxIcon.Question
                : MessageBoxIcon.Information;
            return MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, boxIcon);
        }
    }
}
