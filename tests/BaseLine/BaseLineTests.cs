/*
 * Runs the program's database start-up, log-in and company configuration against a real Firebird
 * server. BaseLineDatabase gives each test class a fresh database file: its constructor points the
 * shared settings at it and lets UpdateDatabaseIfNeeded build the schema and seed data, and its
 * Dispose drops it. The settings object is static and shared, so each test constructor points
 * DatabasePath back at its own fixture and resets FbServer before calling into globalShare.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MarketLine.Tests.BaseLine
{
    /// <summary>A database of its own on the Firebird server, created as the program's start creates it.</summary>
    public class BaseLineDatabase : IDisposable
    {
        /// <summary>
        /// A new GUID for each fixture instance, so each test class that uses it works on a
        /// database file no other class touches.
        /// </summary>
        public readonly string Path = "/tmp/marketline_test_" + Guid.NewGuid().ToString("N") + ".fdb";

        public BaseLineDatabase()
        {
            global::BaseLine.Properties.Settings.Default.DatabasePath = Path;
            globalShare.FbServer = null;
            // Blocks until the creation task has finished, so no test starts on a half-built
            // schema.
            globalShare.UpdateDatabaseIfNeeded().Wait();
        }

        public void Execute(string sql, params object[] values)
        {
            using (var connection = globalShare.GetDataConnectionServer())
            {
                var cmd = new FbCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Pooled connections keep the database attached, and dropping it needs it free.
            FbConnection.ClearAllPools();
            try { FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true)); }
            catch (FbException) { } // still open by a screen's event listener: the file stays in /tmp
        }
    }

    public class BaseLineTests : IClassFixture<BaseLineDatabase>
    {
        private readonly BaseLineDatabase _db;
        private static readonly global::BaseLine.Properties.Settings Setari = global::BaseLine.Properties.Settings.Default;

        public BaseLineTests(BaseLineDatabase db)
        {
            _db = db;
            Setari.DatabasePath = db.Path;
            globalShare.FbServer = null;
        }

        [Fact]
        public void CreatesTheDatabaseOnAnEmptyServerOnce()
        {
            // An open receipt of 12.5 goes in before the second update; if that call rebuilt the
            // database, the total read back would no longer be 12.5.
            _db.Execute("INSERT INTO comenzi (id, nr_comanda, data_comanda, total, stare_comanda, cod_ospatar) VALUES (@p0, 1, @p1, 12.5, 'D', 1)", 7, DateTime.Now);
            globalShare.UpdateDatabaseIfNeeded().Wait();

            Assert.Equal(12.5m, globalShare.CitesteTotalBonuriDeschise(DateTime.Today, DateTime.Today.AddDays(1)));
        }

        [Fact]
        public void LogsInTheSeededAdministratorAndRefusesOthers()
        {
            var admin = User.LogIn("Admin", "admin", out string mesaj);
            Assert.Equal(TipUser.Administrator, admin.Tip);
            Assert.Equal("1", admin.Cod);

            // The lower-case name is still found, because the failure reported is the password and
            // not an unknown user.
            Assert.Null(User.LogIn("admin", "gresita", out mesaj));
            Assert.Equal("Parola este gresita.", mesaj);
            Assert.Null(User.LogIn("necunoscut", "admin", out mesaj));
            Assert.Contains("nu exista", mesaj);
        }

        [Fact]
        public void LoadsTheConfigurationOnceTheCompanyIsChosen()
        {
            var firma = "/tmp/marketline_saga_" + Guid.NewGuid().ToString("N");
            Process.Start("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/SAGA/create_firma.sh " + firma).WaitForExit();
            try
            {
                Setari.CaleFirmaSaga = "";
                // Without a company path the configuration does not load.
                Assert.False(ConfigGlobal.Load());

                Setari.CaleFirmaSaga = firma;
                Setari.ClientImplicit = "00001";
                Setari.SerieFacturi = "ML";
                globalShare.CasaMarcat.BindingListModalitatiPlata.First(plata => plata.Denumire == "CARD").ClientImplicit = "00002";
                Assert.True(ConfigGlobal.Load());
                Assert.Equal("Magazinul Exemplu SRL", globalShare.firmaSaga.Denumire);
                Assert.True(globalShare.firmaSaga.IsPlatitorTVA);
                // The default-client entry comes from ClientImplicit and CARD gets its own client;
                // NUMERAR has none because no client was set for it.
                Assert.Equal("4111.00001", ConfigGlobal.clientiModalitatiPlata["implicit"].Analitic);
                Assert.Equal("Client Card", ConfigGlobal.clientiModalitatiPlata["CARD"].Denumire);
                Assert.False(ConfigGlobal.clientiModalitatiPlata.ContainsKey("NUMERAR"));
                Assert.Equal("ML", ConfigGlobal.serieFacturi);
            }
            finally
            {
                Setari.CaleFirmaSaga = "";
                // Pools are cleared before the company database that the script created is
                // dropped.
                FbConnection.ClearAllPools();
                FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true, firma + "/firma.fdb"));
                Directory.Delete(firma, true);
            }
        }
    }
}
