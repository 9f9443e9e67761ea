/*
 * Switches the main MDI window into a single full-screen sale screen and checks the per-user
 * settings file. Both start methods close every child of frmMain, hide the main menu and show one
 * maximized child parented to globalShare.MainForm. They share _ecranVanzareVisible, so only the
 * first call does anything. frmMain must be set before either is called. CheckSettingsFile either
 * deletes and reloads a settings file that fails to parse, or kills the process.
 */
using BaseLine.Classes;
using ControlLibrary2015.Forms;
using MarketLine.Forms;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Classes
{
    public static class global
    {
        public static Form frmMain;
        public static Forms.Form_DisplayClient frmDisplayClient;
        /// <summary>
        /// This flag is set when a sale screen opens and is not reset here. After that, both start
        /// methods do nothing.
        /// </summary>
        internal static bool _ecranVanzareVisible = false;

        internal static void StartModVanzare<T>() where T : Form, new()
        {
            if (!_ecranVanzareVisible)
            {
                //inchide toate ferestrele deschise
                foreach (Form frm in frmMain.MdiChildren)
                {
                    // A child can cancel its own closing, in which case it stays in MdiChildren.
                    frm.Close();
                }

                // This is only a warning: the sale screen still opens on top of any windows that
                // refused to close.
                if (frmMain.MdiChildren.Count() != 0)
                {
                    Form_MessageBox.Show("Nu au putut fi inchise toate ferestrele.", ESVGImage.Exclamation);
                }

                //se trece la vanzarea clasica - market

                //de ascuns meniuul tipic
                globalShare.MainForm.MainMenuStrip.Visible = false;

                // The new() constraint lets this create whatever sale form type the caller names,
                // such as Form_MarketSell from LogIn.
                T ecran = new T() { WindowState = System.Windows.Forms.FormWindowState.Maximized, MdiParent = globalShare.MainForm };
                ecran.Show();
                _ecranVanzareVisible = true;
            }
        }

        public static void CheckSettingsFile()
        {
            // Opening the per-user configuration makes it parse now, so a malformed file is caught
            // at this point.
            try
            {
                //get pointer to settings file
                //p.s. can throw exception 'Configuration system failed to initialize'
                //if settings file (DLL.config) is not properly formatted
                System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException ex)
            {
                // Filename identifies the configuration file that failed to parse, which is the
                // file deleted on Yes.
                string path = ex.Filename;

                if (Form_MessageBox.Show(globalShare.ProductName + " a detectat ca fisierul de setari a devenit corupt. Acest aspect poate duce la o functionare defectuoasa a programului." + Environment.NewLine
                    + globalShare.ProductName + " trebuie sa reseteze fisierul de setari pentru a putea continua." + Environment.NewLine
                    + "Apasati Da pentru a reseta fisierul de setari si Nu pentru a incerca o reparare manuala.", "Fisier de setari corupt.", Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Exclamation) == DialogResult.Yes)
                {
                    //delete incriminated DLL.config file
                    File.Delete(path);
                    // Reloading after the delete makes the settings start again from their
                    // defaults.
                    global::MarketLine.Properties.Settings.Default.Reload();
                }
                else
                {
                    // Choosing No ends the process at once, without closing any forms, so the user
                    // can repair the file by hand.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }

        internal static void StartSelfService()
        {
            // This repeats StartModVanzare but always opens Form_SelfService, and it obeys the
            // same flag.
            if (!_ecranVanzareVisible)
            {
                //inchide toate ferestrele deschise
                foreach (Form frm in frmMain.MdiChildren)
                {
                    frm.Close();
                }

                if (frmMain.MdiChildren.Count() != 0)
                {
                    Form_MessageBox.Show("Nu au putut fi inchise toate ferestrele.", ESVGImage.Exclamation);
                }

                //de ascuns meniuul tipic
                globalShare.MainForm.MainMenuStrip.Visible = false;

                Form_SelfService ecran = new Form_SelfService() { WindowState = System.Windows.Forms.FormWindowState.Maximized, MdiParent = globalShare.MainForm };
                ecran.Show();
                _ecranVanzareVisible = true;
            }
        }
    }
}
