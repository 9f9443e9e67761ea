/*
 * Starts the program: it checks the settings file, creates the main form and publishes it, sets
 * the user authentication, then runs the form's message loop.
 */
using BaseLine.Classes;
using MarketLine.Classes;
using MarketLine.Forms;
using System;
using System.Windows.Forms;

namespace MarketLine
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            global.CheckSettingsFile();

            // The main form is stored in global and globalShare before Application.Run, so code
            // running under its message loop finds it there.
            Form_MAIN frmMain = new Form_MAIN(args);
            global.frmMain = frmMain;
            globalShare.MainForm = frmMain;
            globalShare.UserAuthentication = new UserAutentication_MarketLine();

            Application.Run(frmMain);
        }
    }
}
