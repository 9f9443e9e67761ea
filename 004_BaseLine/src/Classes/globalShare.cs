using BaseLine.Classes.SAGA;
using BaseLine.Classes.User_Autentication;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    /// <summary>
    /// What the whole program shares: the product, its main window, the operator logged in, the company and the cash register.
    /// </summary>
    public static partial class globalShare
    {
        public static string ProductName = Assembly.GetEntryAssembly()?.GetName().Name ?? "MarketLine";
        public static string VersiuneProgram = Assembly.GetEntryAssembly()?.GetName().Version.ToString() ?? "";
        public static string messageBoxTitle = ProductName;
        /// <summary>The secret with which the passwords of the transfer files are encrypted.</summary>
        public static string passSecret = "BaseLine.passSecret";

        /// <summary>The program's main window (an MDI container with the main menu), set by the program at its start.</summary>
        public static Form MainForm;
        /// <summary>What the program does after a log-in, registered by the program at its start.</summary>
        public static IUserAuthentication UserAuthentication;
        public static User currentUser;
        /// <summary>The company in the accounting program, read by ConfigGlobal.Load.</summary>
        public static FirmaSaga firmaSaga;

        public static string GetHelpNamespace()
        {
            return Path.Combine(Application.StartupPath, ProductName + ".chm");
        }

        /// <summary>Reads the settings again: the database server, the cash register, the configuration and the company.</summary>
        public static void ResetSetari()
        {
            FbServer = null;
            ResetCasaMarcat();
            ConfigGlobal.Load();
        }

        /// <summary>
        /// Logs the operator off and asks for another: the one who logs in is handed to the program's UserAuthentication.
        /// Giving up the log-in ends the program when allowApplicationExit is set.
        /// </summary>
        public static void LogOff(bool allowApplicationExit)
        {
            UserAuthentication?.LogOff();
            using (var form = new Forms.Form_Autentificare(allowApplicationExit, ProductName))
            {
                if (form.ShowDialog(MainForm) == DialogResult.OK)
                    UserAuthentication.LogIn(form.SelectedUser);
                else if (allowApplicationExit)
                    currentUser.ExitApplication();
            }
        }

        /// <summary>The administration screen: the main window with its menu, no sales screen open.</summary>
        public static void StartAdmin()
        {
            foreach (Form form in MainForm.MdiChildren)
                form.Close();
            MainForm.MainMenuStrip.Visible = true;
        }

        /// <summary>
        /// The lines to invoice of a reservation, together with those of the rooms of its group: its details except the
        /// P and S rows, which the sales situation leaves out too.
        /// </summary>
        public static DataTable GetArticoleRezervareFactura(int idRezervare, int idGrup)
        {
            using (var connection = GetDataConnectionServer())
            {
                var cmd = new FbCommand("SELECT crd.* FROM camere_rezervari_detalii crd JOIN camere_rezervari cr ON cr.id=crd.id_rezervare WHERE (cr.id=@id OR cr.id_grup=@id) AND crd.tip NOT IN ('P','S') ORDER BY crd.id", connection);
                cmd.Parameters.AddWithValue("@id", idGrup == 0 ? idRezervare : idGrup);
                var articole = new DataTable();
                articole.Load(cmd.ExecuteReader());
                return articole;
            }
        }
    }
}
