/*
 * Launches an updater: it ends every running process named by the first argument, then starts the
 * matching Setup installer from a Download folder next to the application's folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace UpdateProgram
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // With no argument there is no process or installer name, so it exits after a message.
            if(args == null || args.Length == 0)
            {
                MessageBox.Show("Parametru invalid.");
                return;
            }

            try
            {
                foreach (Process Process in Process.GetProcessesByName(args[0]))
                {
                    Process.Kill();
                    Process.WaitForExit();
                }

                // If any process with that name still runs after the kills, the installer is not
                // started.
                if (Process.GetProcessesByName(args[0]).Length > 0)
                {
                    MessageBox.Show("Nu s-a putut porni actualizarea automata.");
                    return;
                }

                var DownloadDirectory = GetDownloadDirectory();
                var Installer = Path.GetFullPath(DownloadDirectory + "//Setup" + args[0] + ".exe");

                // Rejects names whose installer path resolves outside the Download folder.
                if (!string.Equals(Path.GetDirectoryName(Installer), DownloadDirectory.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("Parametru invalid.");
                    return;
                }

                Process.Start(Installer);
            }
            catch (Exception Exception)
            {
                MessageBox.Show(Exception.Message);
            }
        }

        private static string GetDownloadDirectory()
        {
            // The folder sits beside the startup folder and is created on first use; GetFullPath
            // resolves the "..".
            var Directory = Application.StartupPath + "\\..\\Download";

            if (!System.IO.Directory.Exists(Directory))
            {
                System.IO.Directory.CreateDirectory(Directory);
            }

            return Path.GetFullPath(Directory);
        }
    }
}
