using BaseLine.Classes.Rapoarte;
using ControlLibrary2015.Forms;

namespace BaseLine.Classes
{
    public static partial class globalShare
    {
        /// <summary>The settings of each report, read again by the screens (LoadSettings) before they show one.</summary>
        public static SetariRapoarte RapoarteSetari = new SetariRapoarte();

        /// <summary>Asked for by the program's "uninstallCR" argument: the reports run on the one runtime beside the program.</summary>
        public static void UninstallOldCrystalReports()
        {
            Form_MessageBox.Show("Nu exista versiuni vechi de Crystal Reports instalate.", ESVGImage.Information);
        }
    }
}
