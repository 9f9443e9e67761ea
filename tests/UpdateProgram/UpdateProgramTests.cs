/*
 * Runs UpdateProgram.exe under mono in a fresh temp tree holding a bin copy of the updater and a
 * Download folder, with a stub installer script placed by each test. Results are judged by whether
 * the product process ends and whether a log appears beside the installer.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MarketLine.Tests.UpdateProgram
{
    /// <summary>Runs the updater as a user does: a product process running, its installer in Download.</summary>
    public class UpdateProgramTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "updater_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A random suffix from 1000 to 9999 keeps the product name unlike other running processes.
        /// </summary>
        private readonly string _product = "mlupd" + new Random().Next(1000, 9999);

        public UpdateProgramTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "bin"));
            Directory.CreateDirectory(Path.Combine(_root, "Download"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateProgram.exe"), Path.Combine(_root, "bin", "UpdateProgram.exe"));
        }

        private string PlaceInstaller(string relativePath)
        {
            var installer = Path.Combine(_root, relativePath);
            // The stub script is found four directory levels above the test output directory.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "Installer", "Setup.sh"), installer);
            Process.Start("chmod", "+x " + installer).WaitForExit();
            // Tests expect this path beside the installer and poll for it.
            return installer + ".log";
        }

        private Process RunUpdater(string argument)
        {
            return Process.Start(new ProcessStartInfo("mono", Path.Combine(_root, "bin", "UpdateProgram.exe") + " " + argument) { UseShellExecute = false });
        }

        [Fact]
        public void EndsTheProductAndStartsItsInstaller()
        {
            var product = Path.Combine(_root, _product);
            // A copy of /bin/sleep gives a process named after the product that lasts 120 seconds
            // unless ended.
            File.Copy("/bin/sleep", product);
            Process.Start("chmod", "+x " + product).WaitForExit();
            var running = Process.Start(product, "120");
            var log = PlaceInstaller(Path.Combine("Download", "Setup" + _product + ".exe"));

            Assert.True(RunUpdater(_product).WaitForExit(30000));

            Assert.True(running.WaitForExit(5000));
            // Polls up to 50 times at 100 ms, about five seconds.
            for (var i = 0; i < 50 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains("Setup" + _product + ".exe", File.ReadAllText(log));
        }

        [Fact]
        public void RefusesAnArgumentLeadingOutOfDownload()
        {
            // The installer sits in the root, so an accepted "/../" argument would reach it and
            // create the log.
            var log = PlaceInstaller("Setup" + _product + ".exe");

            var updater = RunUpdater("/../" + _product);

            // Still running after three seconds counts as refusal, so Kill must follow.
            Assert.False(updater.WaitForExit(3000), "the updater should be waiting on its 'Parametru invalid.' message");
            updater.Kill();
            Assert.False(File.Exists(log));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }
    }
}
