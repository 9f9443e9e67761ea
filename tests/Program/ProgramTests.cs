/*
 * Tests the program's start path: the constructor runs a script that creates a company directory
 * and points the settings at a database file that does not exist yet. Each test builds Form_MAIN,
 * registers it and the log-in handler in the static globals, shows it, and waits in Asteapta until
 * the program reaches the expected state. Asteapta answers each log-in dialog and records every
 * modal dialog, so the tests can check which dialogs appeared. Dispose closes the forms,
 * disconnects every other database attachment and drops both databases before deleting the company
 * directory.
 */
using BaseLine.Classes;
using BaseLine.Forms;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using MarketLine.Forms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.Program
{
    /// <summary>
    /// The program's start as Program.Main joins it: Form_MAIN with the login handler registered, its Shown path against
    /// a database that does not exist yet, the seeded administrator's log-in, MOD MAGAZIN and the sales screen's log-off.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Paths are unique per test instance, because xUnit makes a new instance for each test.
        /// </summary>
        private readonly string _baza = "/tmp/marketline_program_" + Guid.NewGuid().ToString("N") + ".fdb";
        private readonly string _firma = "/tmp/marketline_program_saga_" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Holds the text of every modal dialog seen; tests check it and Asteapta puts it in the
        /// failure message.
        /// </summary>
        private readonly List<string> _dialoguri = new List<string>();
        private Form_MAIN _main;

        public ProgramTests()
        {
            // WaitForExit makes sure the company directory exists before the settings point to it.
            Process.Start("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/SAGA/create_firma.sh " + _firma).WaitForExit();
            var setari = global::BaseLine.Properties.Settings.Default;
            setari.DatabasePath = _baza;
            setari.CaleFirmaSaga = _firma;
            globalShare.FbServer = null;
        }

        /// <summary>
        /// GetField returns null for an unknown name, and GetValue on it then throws, so a
        /// misspelled field fails the test at once.
        /// </summary>
        private static T Camp<T>(object o, string nume) => (T)o.GetType().GetField(nume, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Runs the action and pumps the messages until the condition holds: each log-in dialog that opens is answered with
        /// admin/admin, any other dialog is noted and closed (so that the test fails on it instead of waiting).
        /// </summary>
        private void Asteapta(Action actiune, Func<bool> conditie)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only visible modal forms count as dialogs; the MDI children of the main form
                    // are not modal.
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        // Prepend puts each top-level control's text before the texts of its
                        // direct children.
                        _dialoguri.Add(f.GetType().Name + ": " + string.Join(" ", f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Prepend(c)).Select(c => c.Text)));
                        if (!(f is Form_Autentificare))
                        {
                            f.Close();
                            continue;
                        }
                        Camp<TextBox>(f, "txt_Utilizator").Text = "admin";
                        Camp<TextBox>(f, "txt_Parola").Text = "admin";
                        Camp<Button>(f, "btn_OK").PerformClick();
                    }
                };
                timer.Start();
                actiune();
                // The loop pumps messages for up to 600 × 20 ms, about 12 seconds, so the timer
                // ticks and the form's event handlers run on this thread.
                for (int i = 0; i < 600 && !conditie(); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            Assert.True(conditie(), string.Join(Environment.NewLine, _dialoguri));
        }

        [Fact]
        public void StartCreatesTheDatabaseAndTheAdministratorOpensTheSalesScreenAndLogsOff()
        {
            // The globals are set before Show and currentUser is cleared, so the start has no
            // logged-in user and must open the log-in dialog.
            _main = new Form_MAIN(new string[0]);
            global.frmMain = _main;
            globalShare.MainForm = _main;
            globalShare.UserAuthentication = new UserAutentication_MarketLine();
            globalShare.currentUser = null;

            Asteapta(_main.Show, () => globalShare.currentUser?.Username == "admin" && _main.MainMenuStrip.Visible);
            // Assert.Single means the start showed exactly one dialog, the log-in.
            Assert.Equal("Form_Autentificare", Assert.Single(_dialoguri).Split(':')[0]);
            Assert.Equal(globalShare.ProductName + " " + globalShare.VersiuneProgram, _main.Text);
            Assert.Equal(TipUser.Administrator, globalShare.currentUser.Tip);

            // the articles come from the company in SAGA, as the sales screen's synchronisation brings them (no groups yet)
            Assert.True(globalShare.SincronizeazaDateSaga(false).Success);
            // Pressing the menu item should open the sales screen as the only MDI child and hide
            // the main menu, which the next assertions check.
            Asteapta(_main.toolStripMenuItem_ModMagazin.PerformClick, () => _main.MdiChildren.Length == 1 && _main.MdiChildren[0].Visible);
            var ecran = Assert.IsType<Form_MarketSell>(_main.MdiChildren[0]);
            Assert.Same(_main, ecran.MdiParent);
            Assert.False(_main.MainMenuStrip.Visible);
            // The articles are read from the form's private dataset after synchronization.
            var articole = Camp<global::BaseLine.Datasets.DS_Data>(ecran, "ds_Data").ARTICOLE.Select(a => a.DENUMIRE.Trim());
            Assert.Contains("Paine alba", articole);
            Assert.Contains("Apa minerala 2L", articole);

            // log-off on the sales screen asks for an operator again; the administrator gets the administration screen
            Asteapta(Camp<ControlLibrary2015.Buttons.VistaButton>(ecran, "vistaButton_LogOff").PerformClick, () => _main.MdiChildren.Length == 0 && _main.MainMenuStrip.Visible);
            // The log-off adds a second log-in dialog, so the list then holds two.
            Assert.Equal(new[] { "Form_Autentificare", "Form_Autentificare" }, _dialoguri.Select(d => d.Split(':')[0]));
        }

        [Fact]
        public void UninstallCrRemovesTheOlderCrystalReportsRuntimeAndSaysSo()
        {
            // the user's uninstall entries in Mono's registry (under HOME): an older runtime and the one the program loads
            string script = _firma + "/dezinstaleaza.sh";
            // The script only appends the arguments it is called with to a log, so the test can
            // see which entry was uninstalled.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> " + _firma + "/dezinstalat.log\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            const string programe = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
            // Two uninstall entries share the same name with different versions; only the older
            // one should be uninstalled.
            foreach (var (cheie, versiune) in new[] { ("CR_Vechi", "10.5.3700.0"), ("CR_Actual", "13.0.30.3805") })
                using (var intrare = Registry.CurrentUser.CreateSubKey(programe + cheie))
                {
                    intrare.SetValue("DisplayName", "Crystal Reports runtime");
                    intrare.SetValue("DisplayVersion", versiune);
                    intrare.SetValue("UninstallString", script + " /x " + cheie);
                }
            try
            {
                // The "uninstallCR" argument starts the program on the uninstall path.
                _main = new Form_MAIN(new[] { "uninstallCR" });
                global.frmMain = _main;
                globalShare.MainForm = _main;
                globalShare.UserAuthentication = new UserAutentication_MarketLine();
                globalShare.currentUser = null;

                Asteapta(_main.Show, () => globalShare.currentUser?.Username == "admin");
                // echo adds the trailing newline; exactly one line means a single uninstall call.
                Assert.Equal("/x CR_Vechi\n", File.ReadAllText(_firma + "/dezinstalat.log"));
                Assert.Contains("Crystal Reports runtime 10.5.3700.0: dezinstalat", _dialoguri.First());
            }
            finally
            {
                // The registry entries are removed even when the test fails.
                Registry.CurrentUser.DeleteSubKeyTree(programe + "CR_Vechi");
                Registry.CurrentUser.DeleteSubKeyTree(programe + "CR_Actual");
            }
        }

        public void Dispose()
        {
            if (_main != null)
            {
                // MDI children are disposed before the main form that holds them.
                foreach (Form f in _main.MdiChildren) f.Dispose();
                _main.Dispose();
            }
            // the sales screen leaves its event and non-pooled connections open
            using (var conexiune = globalShare.GetDataConnectionServer())
                new FbCommand("DELETE FROM mon$attachments WHERE mon$attachment_id<>CURRENT_CONNECTION", conexiune).ExecuteNonQuery();
            FbConnection.ClearAllPools();
            FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true));
            // The company database lives inside the directory created by the script, which is
            // deleted after it.
            FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true, _firma + "/firma.fdb"));
            Directory.Delete(_firma, true);
        }
    }
}
