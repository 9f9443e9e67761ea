using ControlLibrary2015;
using System;
using System.IO;

namespace BaseLine.Classes
{
    /// <summary>
    /// The customer's pole display (two lines of 20 characters). A plain stand-in for the device: the two lines shown are
    /// written to the file the setting AfisajClientFisier names; with the setting empty there is no display.
    /// </summary>
    public class CustomerDisplay
    {
        const int latime = 20;

        public bool Use => Properties.Settings.Default.AfisajClientFisier != "";

        /// <summary>First line: the text (an article's name, TOTAL); second: quantity and unit at the left, the value at the right.</summary>
        public void ShowText(string text, string cantitate, string um, string valoare)
        {
            string stanga = VFP.LEFT((cantitate + " " + um).Trim(), latime - valoare.Length - 1);
            Scrie(VFP.LEFT(text, latime), stanga + valoare.PadLeft(latime - stanga.Length));
        }

        public void ClearScreen()
        {
            Scrie("", "");
        }

        void Scrie(string linia1, string linia2)
        {
            if (!Use)
                return;
            try
            {
                File.WriteAllText(Properties.Settings.Default.AfisajClientFisier, linia1 + Environment.NewLine + linia2 + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }
    }
}
