using BaseLine.Classes;
using BaseLine.Classes.SAGA;
using BaseLine.Datasets;
using BaseLine.Forms;
using ControlLibrary2015.Collections;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.BaseLine
{
    /// <summary>The product's database and a company in the SAGA stand-in whose articles and clients it has synchronised.</summary>
    public class TransferDatabase : BaseLineDatabase, IDisposable
    {
        /// <summary>
        /// Created by the script in the constructor and removed, with its database, in Dispose.
        /// </summary>
        public readonly string Firma = "/tmp/marketline_saga_" + Guid.NewGuid().ToString("N");

        public TransferDatabase()
        {
            Process.Start("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/SAGA/create_firma.sh " + Firma).WaitForExit();
        }

        /// <summary>
        /// The class lists IDisposable again, so disposing the fixture calls this method rather
        /// than the hidden base one, and this method calls the base itself.
        /// </summary>
        public new void Dispose()
        {
            // This must come before base.Dispose, because the drop there needs no other connection
            // attached.
            Execute("DELETE FROM mon$attachments WHERE mon$attachment_id<>CURRENT_CONNECTION"); // the file transfer leaves its log-in connection open
            base.Dispose();
            FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true, Firma + "/firma.fdb"));
            Directory.Delete(Firma, true);
        }
    }

    public class TransferTests : IClassFixture<TransferDatabase>
    {
        private readonly TransferDatabase _db;
        /// <summary>
        /// Static because xUnit builds a new instance for each test while the fixture database
        /// lives on, so ids keep growing across tests.
        /// </summary>
        private static int _id;

        public TransferTests(TransferDatabase db)
        {
            _db = db;
            globalShare.MainForm = null; // a main window an earlier test closed
            var setari = global::BaseLine.Properties.Settings.Default;
            setari.DatabasePath = db.Path;
            setari.CaleFirmaSaga = db.Firma;
            setari.ClientImplicit = "00001";
            setari.SerieFacturi = "ML";
            setari.SerieBonuri = "BF";
            globalShare.FbServer = null;
            // Settings, configuration and SAGA data are read again for every test, because an
            // earlier test may have replaced globalShare.firmaSaga or the default client.
            globalShare.ResetSetari();
            globalShare.CasaMarcat.BindingListModalitatiPlata.First(plata => plata.Denumire == "CARD").ClientImplicit = "00002";
            Assert.True(ConfigGlobal.Load());
            Assert.True(globalShare.SincronizeazaDateSaga(false).Success);
        }

        /// <summary>A receipt as the sales screen saves it: two loaves, 10 lei, paid (unless open, cancelled or protocol) on its day.</summary>
        private int Bon(DateTime data, string modPlata, string stare = "I", string codClient = "")
        {
            int id = ++_id;
            // @p0 serves as both id and receipt number, and the line and the payment below reuse
            // it, so one id ties the three rows together. Worked numbers: 9.17 + 0.83 = 10, and
            // the line is 2 x 4.5872 = 9.17 before VAT.
            _db.Execute("INSERT INTO comenzi (id, nr_comanda, data_comanda, valoare, valoare_tva, total, stare_comanda, cod_ospatar, cod_client, b_tiparit) VALUES (@p0, @p0, @p1, 9.17, 0.83, 10, @p2, 1, @p3, 1)", id, data, stare, codClient);
            _db.Execute("INSERT INTO comenzi_detalii (id, id_comanda, cod_gestiune, denumire_gestiune, cod_articol, denumire_articol, um, tva, cantitate, pret, valoare, valoare_tva, total, cont_ven) VALUES (@p0, @p0, '0001', 'Magazin', '00001', 'Paine alba', 'BUC', 9, 2, 4.5872, 9.17, 0.83, 10, '707')", id);
            if (modPlata != null)
                _db.Execute("INSERT INTO comenzi_incasari (id, id_comanda, data, mod_plata, valoare) VALUES (@p0, @p0, @p1, @p2, 10)", id, data, modPlata);
            return id;
        }

        /// <summary>The day's sales: two in cash, one by card, one to a client with a fiscal code, one protocol, one open, one cancelled.</summary>
        private void VanzariZi(DateTime zi)
        {
            // Seven receipts of 10 each, five of them with a payment row; the hours set their
            // order within the day.
            Bon(zi.AddHours(9), "NUMERAR");
            Bon(zi.AddHours(10), "NUMERAR");
            Bon(zi.AddHours(11), "CARD");
            Bon(zi.AddHours(12), "NUMERAR", codClient: "00003");
            Bon(zi.AddHours(13), null, "P");
            Bon(zi.AddHours(14), null, "D");
            Bon(zi.AddHours(15), "NUMERAR", "A");
        }

        private static SortableBindingList<FacturaSAGA> Facturi(DateTime zi, out DS_Data ds)
        {
            // The period ends one second before midnight, at 23:59:59 of the same day.
            ds = SituatieVanzari.CitesteVanzariComenzi(new DS_Data(), zi, zi.AddDays(1).AddSeconds(-1));
            var dsHotel = new DS_Hotel();
            // Hotel stays are read into the same DS_Data, so the grouping sees receipts and stays
            // together.
            SituatieVanzari.CitesteVanzariHotel(ds, dsHotel, zi, zi.AddDays(1).AddSeconds(-1));
            return SituatieVanzari.GetFacturiDeTransferat(ds, dsHotel);
        }

        private object Scalar(string database, string sql, params object[] values)
        {
            // Called with null for the product's database and with the company file for SAGA
            // queries.
            using (var connection = globalShare.GetDataConnectionServer(false, database))
            {
                var cmd = new FbCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        private object Saga(string sql, params object[] values) => Scalar(_db.Firma + "/firma.fdb", sql, values);

        /// <summary>Runs a job that opens the modal transfer window: "Inchide" is pressed until the window closes, message boxes are closed.</summary>
        private static T CuInchide<T>(Func<T> job)
        {
            // Found by reflection because the handler is private; invoking it stands in for
            // pressing Inchide.
            var inchide = typeof(Form_TransferVanzari).GetMethod("vistaButton_Inchide_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            // A Windows Forms timer ticks through the thread's message loop, which the modal
            // window's own loop keeps running while job() waits inside it.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because closing a form changes
                    // Application.OpenForms while the loop runs.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (form is Form_TransferVanzari)
                            inchide.Invoke(form, new object[] { null, EventArgs.Empty });
                        else if (form is Form_MessageBox)
                            form.Close();
                };
                timer.Start();
                return job();
            }
        }

        [Fact]
        public void ReadsTheReceiptsOfThePeriodWithLinesAndPayments()
        {
            var zi = new DateTime(2024, 3, 1);
            VanzariZi(zi);
            Bon(zi.AddDays(-1), "NUMERAR");

            var ds = SituatieVanzari.CitesteVanzariComenzi(new DS_Data(), zi, zi.AddDays(1).AddSeconds(-1));
            // Seven receipts from this day and not the one from the day before; five payments,
            // because the protocol and open receipts have none.
            Assert.Equal(7, ds.COMENZI.Count);
            Assert.Equal(7, ds.COMENZI_DETALII.Count);
            Assert.Equal(5, ds.COMENZI_INCASARI.Count);
            Assert.Equal("NA", ds.COMENZI.First(c => c.STARE_COMANDA == "P").TIP_DOC);
            // The third row is the 11:00 card receipt, and it carries its payment method as a
            // column.
            Assert.Equal("CARD", ds.COMENZI[2]["mod_plata"]);
            // Filtering by client leaves only the receipt of client 00003.
            Assert.Single(SituatieVanzari.CitesteVanzariComenzi(ds, zi, zi.AddDays(1), codClient: "00003").COMENZI);
        }

        [Fact]
        public void GroupsTheReceiptsIntoInvoicesPerDayClientAndTypeAndChecksTheConfiguration()
        {
            var zi = new DateTime(2024, 3, 2);
            VanzariZi(zi);
            // A checked-in stay that started two days earlier and ends on this day, with 200 paid
            // by card; it becomes an invoice of its own.
            _db.Execute("INSERT INTO camere_rezervari (id, id_grup, cod_client, denumire_client, data_sosire, data_plecare, valoare, valoare_tva, total, checked_in) VALUES (1, 0, '00003', 'Firma Client SRL', @p0, @p1, 183.49, 16.51, 200, 1)", zi.AddDays(-2), zi);
            _db.Execute("INSERT INTO camere_rezervari_detalii (id, id_rezervare, tip, cod_articol, denumire_articol, um, tva, cantitate, pret_unitar, valoare, valoare_tva, total) VALUES (1, 1, 'C', 'CAZ', 'Cazare', 'NOPTI', 9, 2, 91.745, 183.49, 16.51, 200)");
            _db.Execute("INSERT INTO rezervari_incasari (id, id_rezervare, data, mod_plata, valoare) VALUES (1, 1, @p0, 'CARD', 200)", zi.AddHours(8));
            // The hotel part is read only while the module is switched on, and the module is
            // switched off again at once so other tests do not see it.
            global::BaseLine.Properties.Settings.Default.EnableHotelModule = true;
            var facturi = Facturi(zi, out _);
            global::BaseLine.Properties.Settings.Default.EnableHotelModule = false;

            // Expected result: the two cash receipts with no client join under default client
            // 00001 (20 in total, 2 receipts), and the card receipt goes to CARD's client 00002.
            // The client's receipt and the protocol receipt each stand alone, and the open and
            // cancelled receipts give no invoice.
            Assert.Equal(new[] { "B 00001 20 2 BF", "B 00002 10 1 BF", "C 00003 10 0 BF", "P  10 0 BF" }, facturi.Where(f => f.ProvenientaFactura != FacturaSAGA.TipFactura.Hotel).Select(f => $"{f.Tip} {f.CodClient} {f.Total:0} {f.NrBonuri} {f.SerieFactura}").OrderBy(f => f));
            Assert.All(facturi, f => Assert.True(f.IsValidForTransfer));
            // Lines of the same article merge, so 2 + 2 loaves give a quantity of 4, and the two
            // payments of 10 become one of 20.
            Assert.Equal(4m, facturi.First(f => f.CodClient == "00001").Articole.Single().Cantitate);
            Assert.Equal(20m, facturi.First(f => f.CodClient == "00001").Incasari.Single().Valoare);
            var cazare = facturi.Single(f => f.ProvenientaFactura == FacturaSAGA.TipFactura.Hotel);
            Assert.Equal("Cazare", cazare.Articole.Single().DenumireArticol);
            Assert.Equal(200m, cazare.Incasari.Single().Valoare);

            Assert.True(SituatieVanzari.ConfigIsValidForTransfer(facturi).Success);
            // An empty client on the default key makes the check fail, and the message names that
            // client.
            ConfigGlobal.clientiModalitatiPlata["implicit"] = new ClientTransfer();
            var verificare = SituatieVanzari.ConfigIsValidForTransfer(facturi);
            Assert.False(verificare.Success);
            Assert.Contains("clientul implicit pentru facturare", verificare.Message);
        }

        [Fact]
        public void TransfersTheInvoicesIntoSagaAndMarksTheReceipts()
        {
            var zi = new DateTime(2024, 3, 3);
            VanzariZi(zi);
            var facturi = Facturi(zi, out _);
            // The hotel module is off here, so only the four receipt invoices are transferred.
            var rezultat = CuInchide(() => SituatieVanzari.TransferaVanzari(facturi));

            Assert.True(rezultat.Success, rezultat.Message);
            Assert.All(facturi, f => Assert.Equal("Succes.", f.Status));
            // Each invoice gets an exit number of its own in SAGA.
            Assert.Equal(4, facturi.Select(f => f.NrIesire).Where(nr => nr != "").Distinct().Count());
            Assert.Equal(4, Convert.ToInt32(Saga("SELECT COUNT(*) FROM iesiri WHERE data=@p0", zi)));
            Assert.Equal(20m, Saga("SELECT total FROM iesiri WHERE data=@p0 AND cod_client='00001'", zi));
            Assert.Equal(4m, Saga("SELECT SUM(d.cantitate) FROM iesiri_detalii d JOIN iesiri i ON i.id=d.id_iesire WHERE i.data=@p0 AND i.cod_client='00001'", zi));
            Assert.Equal("CARD", Saga("SELECT p.mod_plata FROM incasari p JOIN iesiri i ON i.id=p.id_iesire WHERE i.data=@p0 AND i.cod_client='00002'", zi));
            // The five receipts that formed invoices are marked with an invoice number; the open
            // and cancelled ones are not.
            Assert.Equal(5, Convert.ToInt32(Scalar(null, "SELECT COUNT(*) FROM comenzi WHERE nr_factura<>'' AND CAST(data_comanda AS DATE)=@p0", zi)));
            // Marked receipts are not offered again, so they cannot be transferred twice.
            Assert.Empty(Facturi(zi, out _));
        }

        [Fact]
        public void StopsAfterMoreThanFiveErrorsAndOnALostConnection()
        {
            // Eight invoices that pass the validity flag, for clients X1 to X8, none of which
            // exists in the company.
            var facturi = new SortableBindingList<FacturaSAGA>(Enumerable.Range(1, 8).Select(i => new FacturaSAGA { Use = true, IsValidForTransfer = true, CodClient = "X" + i, Data = new DateTime(2024, 3, 4), SerieFactura = "BF" }).ToList());
            var rezultat = CuInchide(() => SituatieVanzari.TransferaVanzari(facturi));
            Assert.False(rezultat.Success);
            // Six error lines for eight invoices: the run stops once the errors pass five.
            Assert.Equal(6, rezultat.Message.Split('\n').Length);
            // The double space is where the client's empty name stands before its code.
            Assert.Contains("Clientul  (X1) nu exista in firma din SAGA.", rezultat.Message);

            // A company path with no database behind it makes the connection fail.
            globalShare.firmaSaga = new FirmaSaga("/tmp/nu_exista");
            rezultat = CuInchide(() => SituatieVanzari.TransferaVanzari(facturi));
            Assert.StartsWith("Eroare de conexiune cu firma din SAGA", rezultat.Message);
            Assert.EndsWith("A aparut o eroare de conexiune cu programul SAGA. Incercati mai tarziu.", rezultat.Message);
            Assert.False(globalShare.firmaSaga.ConnectionError);
        }

        [Fact]
        public void TransfersFromAJsonFileOnlyWithTheRightPasswordAndLogsTheResult()
        {
            var zi = new DateTime(2024, 3, 5);
            Bon(zi.AddHours(9), "NUMERAR");
            string folder = Path.Combine(_db.Firma, "transfer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string fisier = Path.Combine(folder, "transfer.json");
            void Transfera(string parola)
            {
                // The file gives the period, the user, and the password AES-encrypted with
                // globalShare.passSecret; admin is the seeded administrator's password, as the
                // log-in test shows.
                File.WriteAllText(fisier, JsonConvert.SerializeObject(new { data_inceput = "05.03.2024", data_sfarsit = "05.03.2024 23:59:59", utilizator = "Admin", parola = EncryptionHelper.EncryptStringAES(parola, globalShare.passSecret) }));
                CuInchide(() => { SituatieVanzari.TransferaVanzariFromFile(fisier); return 0; });
            }

            Transfera("gresita");
            // The log is written beside the JSON file, and a wrong password transfers nothing.
            Assert.Contains("Parola este gresita.", File.ReadAllText(Directory.GetFiles(folder, "transferlog_*.txt").Single()));
            Assert.Equal(0, Convert.ToInt32(Saga("SELECT COUNT(*) FROM iesiri WHERE data=@p0", zi)));

            Transfera("admin");
            // Two logs exist by now, one for each run, so all of them are read together.
            Assert.Contains("Date au fost transferate cu succes.", string.Concat(Directory.GetFiles(folder, "transferlog_*.txt").Select(File.ReadAllText)));
            Assert.Equal(1, Convert.ToInt32(Saga("SELECT COUNT(*) FROM iesiri WHERE data=@p0", zi)));
        }
    }
}
