using BaseLine.Classes.Rapoarte;
using ControlLibrary2015.Forms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BaseLine.Classes
{
    public static partial class globalShare
    {
        /// <summary>The settings of each report, read again by the screens (LoadSettings) before they show one.</summary>
        public static SetariRapoarte RapoarteSetari = new SetariRapoarte();

        /// <summary>
        /// Asked for by the program's "uninstallCR" argument: the Crystal Reports runtimes installed (the system's uninstall
        /// entries, the machine's and the user's) of an older version than the one the program loads are removed by their
        /// uninstall command, which is waited for.
        /// </summary>
        public static void UninstallOldCrystalReports()
        {
            Version versiune = typeof(CrystalDecisions.CrystalReports.Engine.ReportDocument).Assembly.GetName().Version;
            var gasite = new List<string>();
            foreach (RegistryKey radacina in new[] { Registry.LocalMachine, Registry.CurrentUser })
                using (RegistryKey programe = radacina.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                    foreach (string cheie in programe?.GetSubKeyNames() ?? new string[0])
                        using (RegistryKey program = programe.OpenSubKey(cheie))
                        {
                            string denumire = program.GetValue("DisplayName", "").ToString(), comanda = program.GetValue("UninstallString", "").ToString().Trim();
                            if (!denumire.Contains("Crystal Reports") || comanda == "" || !Version.TryParse(program.GetValue("DisplayVersion", "").ToString(), out Version instalata)
                                || new Version(instalata.Major, instalata.Minor) >= new Version(versiune.Major, versiune.Minor))
                                continue;
                            // the command: a program, quoted where its path holds spaces, and its arguments
                            int sfarsit = comanda.StartsWith("\"") ? comanda.IndexOf('"', 1) + 1 : (comanda + " ").IndexOf(' ');
                            try
                            {
                                Process.Start(new ProcessStartInfo(comanda.Substring(0, sfarsit).Trim('"'), comanda.Substring(sfarsit).Trim()) { UseShellExecute = false }).WaitForExit();
                                gasite.Add(denumire + " " + instalata + ": dezinstalat");
                            }
                            catch (Exception ex)
                            {
                                gasite.Add(denumire + " " + instalata + ": " + ex.Message);
                            }
                        }

            if (gasite.Count == 0)
                Form_MessageBox.Show("Nu exista versiuni vechi de Crystal Reports instalate.", ESVGImage.Information);
            else
                Form_MessageBox.Show("Versiuni vechi de Crystal Reports (versiunea folosita: " + versiune + "):" + Environment.NewLine + string.Join(Environment.NewLine, gasite), ESVGImage.Information);
        }
    }
}
