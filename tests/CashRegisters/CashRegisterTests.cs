using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CashRegisters.Classes.Case;
using CashRegisters.Classes.Drivere;
using Xunit;

namespace MarketLine.Tests.CashRegisters
{
    /// <summary>The register jobs as the program runs them, against the stand-ins in stubs/CashRegisters.</summary>
    public class CashRegisterTests : IDisposable
    {
        static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "CashRegisters"));
        /// <summary>
        /// A new folder for each test, since xUnit creates the class anew for every test and
        /// disposes it afterwards.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "casa_" + Guid.NewGuid().ToString("N"));
        Process _watcher;

        public CashRegisterTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable("NEI_ONLINE_LOG", Path.Combine(_folder, "Online.log"));
            // xunit runs a shadow copy of the assemblies: the Online.dll stand-in goes beside it, as it lies beside the program.
            var online = Path.Combine(Path.GetDirectoryName(typeof(BaseCashRegister).Assembly.Location), "libonline.so");
            // Copied once into the shadow-copy folder; later tests find it already there.
            if (!File.Exists(online))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libonline.so"), online);
        }

        public void Dispose()
        {
            // Only tests that started a watcher have one, and it may already have exited.
            if (_watcher != null && !_watcher.HasExited)
            {
                _watcher.Kill();
                _watcher.WaitForExit();
            }
            Directory.Delete(_folder, true);
        }

        /// <summary>A register of the named class with the sold lines as the program hands them (LoadArticole): 2 x PAINE 3.50 (VAT 9),
        /// a cancelled SUC, LAPTE 6.00 (VAT 19), DISCOUNT -1.30; paid CARD 5.00 and NUMERAR 6.70.</summary>
        BaseCashRegister Casa(string clasa, string model, string driver, bool program)
        {
            // The class name is looked up in CashRegisters.Classes.Case of the register assembly,
            // so the theories can name classes as plain strings.
            var casa = (BaseCashRegister)Activator.CreateInstance(typeof(BaseCashRegister).Assembly.GetType("CashRegisters.Classes.Case." + clasa));
            casa.CodModel = model;
            // An empty driver leaves the class's own default in place.
            if (driver != "")
                casa.Driver = driver;
            // Program mode is the opposite of resident mode here; in program mode Cale is then set
            // to the executable rather than the folder.
            casa.RezidentMode = !program;
            casa.Cale = _folder;
            casa.PortName = "/dev/ttyS0";
            casa.PortSpeed = "9600";
            if (program)
            {
                casa.Cale = Path.Combine(_folder, "driver.exe");
                File.Copy(Path.Combine(Stubs, "vendor-driver.sh"), casa.Cale);
                Process.Start("chmod", "+x " + casa.Cale).WaitForExit();
                File.WriteAllText(Path.Combine(_folder, "fprwin.exe"), "");
                // BONDIR points at the bonuri subfolder created next, beside an empty fprwin.exe.
                File.WriteAllText(Path.Combine(_folder, "asid.ini"), "BONDIR=" + _folder + "/bonuri/\n");
                Directory.CreateDirectory(Path.Combine(_folder, "bonuri"));
            }
            var linii = new DataTable();
            linii.Columns.Add("cod_articol");
            linii.Columns.Add("denumire_articol");
            linii.Columns.Add("um");
            linii.Columns.Add("tva", typeof(int));
            foreach (var coloana in new[] { "cantitate", "pret", "pret_tva", "valoare", "valoare_tva", "total" })
                linii.Columns.Add(coloana, typeof(decimal));
            // anulat 1 marks a cancelled line. LoadArticole leaves it out, since the tests treat
            // Articole[1] as LAPTE and Articole[2] as the discount.
            linii.Columns.Add("anulat", typeof(int));
            linii.Columns.Add("specificatii");
            // Worked numbers: 2 x 3.50 = 7.00 for PAINE plus 6.00 for LAPTE, less the 1.30
            // discount, gives 11.70. The two payments (5.00 + 6.70) cover that amount, and the
            // bills print it as TOTAL.
            linii.Rows.Add("101", "PAINE", "BUC", 9, 2m, 3.21m, 3.5m, 6.42m, 0.58m, 7m, 0, "");
            linii.Rows.Add("103", "SUC", "BUC", 19, 1m, 4.2m, 5m, 4.2m, 0.8m, 5m, 1, "");
            linii.Rows.Add("102", "LAPTE", "L", 19, 1m, 5.04m, 6m, 5.04m, 0.96m, 6m, 0, "");
            linii.Rows.Add("", "DISCOUNT", "", 19, 1m, -1.09m, -1.3m, -1.09m, -0.21m, -1.3m, 0, "");
            casa.LoadArticole(linii);
            // The payment methods are taken from the register's own list, so each carries the
            // index that this register gives to CARD and NUMERAR.
            casa.Incasari = new List<IncasareCasaMarcat>
            {
                new IncasareCasaMarcat { MetodaIncasare = casa.BindingListModalitatiPlata.First(m => m.Denumire == "CARD"), Suma = 5m },
                new IncasareCasaMarcat { MetodaIncasare = casa.BindingListModalitatiPlata.First(m => m.Denumire == "NUMERAR"), Suma = 6.7m }
            };
            casa.Client = new ClientCasaMarcat { CodFiscal = "RO12345674", Denumire = "SC TEST SRL", Adresa = "Str. Lunga 1" };
            casa.Text = "Multumim";
            casa.Operator = "Ana";
            casa.Comanda = "12/18.12.2026";
            // Makes the operator print as a text line at the end, as the Sam4s receipt shows.
            casa.AfiseazaOperatorPeBon = true;
            return casa;
        }

        string Written(string masca)
        {
            // SingleOrDefault throws when the mask matches more than one file, so each job must
            // leave exactly one; AllDirectories also finds files in subfolders such as bonuri and
            // Raspuns.
            var fisier = Directory.GetFiles(_folder, masca, SearchOption.AllDirectories).SingleOrDefault();
            Assert.True(fisier != null, "no file " + masca + " in " + string.Join(", ", Directory.GetFiles(_folder, "*", SearchOption.AllDirectories)));
            return File.ReadAllText(fisier);
        }

        /// <summary>What the vendor program stand-in recorded, once it holds the text looked for (or after 5 s).</summary>
        string ProgramLog(string text)
        {
            var log = Path.Combine(_folder, "driver.exe.log");
            // Polls every 50 ms, at most 100 times (about 5 s), until the log exists and holds the
            // text, then returns whatever is there.
            for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains(text)); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(log), "the vendor program was not started");
            return File.ReadAllText(log);
        }

        void StartDriverFolder(string folder)
        {
            // UseShellExecute false starts bash directly, and the process is kept so that Dispose
            // can kill it.
            _watcher = Process.Start(new ProcessStartInfo("bash", Path.Combine(Stubs, "driver-folder.sh") + " " + folder) { UseShellExecute = false });
        }

        [Fact]
        public void RegisterListAndSettingsAreSavedAndReadBack()
        {
            var casele = BaseCashRegister.CashRegisters;
            // The register list holds 19 different classes.
            Assert.Equal(19, casele.Select(c => c.GetType()).Distinct().Count());
            // The file SaveSettings writes, under Settings and the machine name beside the startup
            // folder; it is deleted in finally so other tests start from the defaults.
            var fisier = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "Settings", Environment.MachineName, "setari_case.xml"));
            try
            {
                var datecs = casele.OfType<DatecsPrinter>().Single();
                datecs.CodModel = "DP25";
                datecs.Driver = "Fisco";
                datecs.Cale = _folder;
                datecs.TrimiteSumaCardLaPOS = true;
                // Changing an index in the VAT list and in the payment list shows that both lists
                // are saved, not only the plain properties.
                datecs.BindingListCoteTVA.First(c => c.TVA == 0).Indice = "7";
                datecs.BindingListModalitatiPlata.First(m => m.Denumire == "CARD").Indice = "9";

                Assert.True(BaseCashRegister.SaveSettings(casele));
                // LoadSettings replaces the list with new instances read from the file, hence
                // NotSame and the comparison of every changed value.
                BaseCashRegister.LoadSettings();

                var citita = BaseCashRegister.CashRegisters.OfType<DatecsPrinter>().Single();
                Assert.NotSame(datecs, citita);
                Assert.Equal(new[] { "DP25", "Fisco", _folder, "7", "9", "True" }, new[] { citita.CodModel, citita.Driver, citita.Cale,
                    citita.BindingListCoteTVA.First(c => c.TVA == 0).Indice, citita.BindingListModalitatiPlata.First(m => m.Denumire == "CARD").Indice, citita.TrimiteSumaCardLaPOS.ToString() });
            }
            finally
            {
                // Deleting the file and reloading restores the defaults even when an assertion has
                // failed.
                File.Delete(fisier);
                BaseCashRegister.LoadSettings();
            }
        }

        [Fact]
        public void SoldLinesArePrintedAsTheProgramHandsThem()
        {
            var casa = Casa("Sam4sPrinter", "", "", false);
            var rezultat = casa.TiparesteBon();

            Assert.True(rezultat.Success, rezultat.Message);
            // Worked values: 3.50 is sent as 350 and 2 pieces as 2000, so amounts go in hundredths
            // and quantities in thousandths. The cancelled SUC is absent, the discount is DV^130,
            // the card's 5.00 goes as P^3^500 and the cash 6.70 as P^0^670.
            Assert.Equal(string.Join(Environment.NewLine, "CF^RO12345674", "TL^SC TEST SRL", "S^PAINE^350^2000^BUC^2^1", "S^LAPTE^600^1000^L^1^1",
                "ST^", "DV^130", "P^3^500", "P^0^670", "TL^Multumim", "TL^Operator:Ana", ""), Written("bon.txt"));
        }

        [Fact]
        public void CardAmountIsPaidThroughTheCardTerminal()
        {
            var casa = Casa("Sam4sPrinter", "", "", false);
            casa.Cale = Directory.CreateDirectory(Path.Combine(_folder, "casa")).FullName;
            // The watcher serves the casa subfolder, while the terminal's reply is read from
            // Raspuns under the test folder.
            StartDriverFolder(casa.Cale);

            // Success here goes with the BONOK=1 reply file that the watcher left.
            Assert.Equal(POSResponse.Success, casa.InternalDriver.TrimiteSumaCardLaPos(5m));
            Assert.Equal("BONOK=1", File.ReadAllText(Directory.GetFiles(Path.Combine(_folder, "Raspuns"), "pos_*.txt").Single()).Trim());
        }

        [Fact]
        public void AnafXmlIsAskedForThePeriod()
        {
            var casa = Casa("Sam4sPrinter", "", "", false);

            Assert.True(casa.PoateExportaXmlAnaf);
            // The whole period is written, starting at 00:00:00 and ending at 23:59:59, followed
            // by the target folder.
            var rezultat = casa.ExportToXml("/tmp/anaf", new DateTime(2026, 12, 1), new DateTime(2026, 12, 18, 23, 59, 59));

            Assert.True(rezultat.Success, rezultat.Message);
            Assert.Equal("RF^01/12/2026 00:00:00^18/12/2026 23:59:59^/tmp/anaf", Written("xml.txt"));
        }

        [Theory]
        [InlineData("CustomPrinter", "XKUBE-F", true, "online_comanda_*", "21;3;(fara sare)")]
        [InlineData("CustomPrinter", "XKUBE-F", false, "online_nota_*", "21;4;TOTAL                      11.70")]
        [InlineData("IncotexPrinter", "180F", true, "comanda_*", "R_TXT\"(fara sare)\"")]
        [InlineData("IncotexPrinter", "180F", false, "nota_*", "R_TXT\"TOTAL                  11.70\"")]
        [InlineData("OptimaPrinter", "1", true, "online_comanda_*", "21;(fara sare)")]
        [InlineData("OptimaPrinter", "1", false, "online_nota_*", "21;TOTAL 11.70")]
        public void KitchenOrderAndBillAreWritten(string clasa, string model, bool comanda, string fisier, string linie)
        {
            var casa = Casa(clasa, model, "", false);
            // This extra information on the first line must reach the kitchen order in brackets.
            casa.Articole[0].InformatiiSuplimentare = "fara sare";

            var rezultat = comanda ? casa.TiparesteComanda("Ana", "4", "12", "Bucataria", "Pofta buna")
                : casa.TiparesteNota("Ana", "4", "12", "Nota de plata", "Va multumim");

            Assert.True(rezultat.Success, rezultat.Message);
            // Bills end with the 11.70 total and kitchen orders carry the bracketed note; each
            // class has its own file name and layout.
            Assert.Contains(linie, Written(fisier));
        }

        [Fact]
        public void SuccesM7RefusalIsReported()
        {
            // The watcher must run so that the SuccesM7 driver gets an answer; with LAPTE priced
            // at 0 that answer is a refusal, and the result must pass it on.
            StartDriverFolder(_folder);
            var casa = Casa("IncotexPrinter", "SuccesM7", "SuccesM7DRV", false);
            casa.Articole[1].PretTVA = 0;

            var rezultat = casa.TiparesteBon();

            Assert.False(rezultat.Success);
            Assert.Contains("ERROR linia 4", rezultat.Message);
        }

        [Theory]
        [InlineData("Sam4sPrinter", "", "", 0, "X", "X.txt", "X^")]
        [InlineData("Sam4sPrinter", "", "", 0, "Z", "Z.txt", "Z^")]
        [InlineData("Sam4sPrinter", "", "", 0, "I", "cashin.txt", "I^1250")]
        [InlineData("Sam4sPrinter", "", "", 0, "O", "cashout.txt", "O^1250")]
        [InlineData("ActivaPrinter", "", "ServerTremol", 0, "O", "cashout.txt", "-|12.50|Fond")]
        [InlineData("ActivaPrinter", "", "KFPrint", 0, "X", "X.inp", "Z,1,______,_,__;X")]
        [InlineData("ActivaPrinter", "", "FPRWIN", 2, "I", "Tx.TXT", "RI+")]
        [InlineData("DaisyPrinter", "---", "Fisco", 0, "O", "cashout.txt", "I,1,______,_,__;1;12.50;;;;")]
        [InlineData("DaisyPrinter", "---", "DPrint", 0, "Z", "bon.txt", "Z,1,______,_,__;")]
        [InlineData("CustomPrinter", "XKUBE-F", "", 0, "X", "online_RaportX_*", "30")]
        [InlineData("CustomPrinter", "XKUBE-F", "", 0, "Z", "online_RaportZ_*", "15")]
        [InlineData("CustomPrinter", "XKUBE-F", "", 0, "I", "online_CashIn_*", "25;2;1250;Fond")]
        [InlineData("CustomPrinter", "XKUBE-F", "", 0, "O", "online_CashOut_*", "25;1;1250;Fond")]
        [InlineData("DatecsPrinter", "---", "FPrint", 0, "X", "tx.inp", "Z,1,______,_,__;0;")]
        [InlineData("DatecsPrinter", "---", "FPrint", 0, "Z", "tx.inp", "Z,1,______,_,__;1;")]
        [InlineData("DatecsPrinter", "---", "SellText", 0, "X", "tx.inp", "A,1,______,_,__;;;X;;;")]
        [InlineData("DatecsPrinter", "---", "FPrint", 0, "I", "tx.inp", "I,1,______,_,__;0;12.50;;;;")]
        [InlineData("DatecsPrinter", "---", "FPrint", 0, "O", "tx.inp", "I,1,______,_,__;1;12.50;;;;")]
        [InlineData("ElkaPrinter", "09", "", 0, "O", "elka_bon.txt", "I;1;-12.50;")]
        [InlineData("EltradePrinter", "", "", 0, "Z", "raport_z.bon", "#N")]
        [InlineData("EuroPrinter", "1", "", 2, "Z", "raportZ.txt", "")]
        [InlineData("IncotexPrinter", "180F", "", 0, "Z", "raport_z.txt", "C_DYZ")]
        [InlineData("IncotexPrinter", "SuccesM", "SuccesDRV", 0, "X", "online_x.txt", "30")]
        [InlineData("IncotexPrinter", "SuccesM7", "SuccesM7DRV", 0, "I", "online_CashIn.txt", "25;2;1250;Fond;1")]
        [InlineData("NeiPrinter", "1", "", 1, "Z", "Online.log", "zreport")]
        [InlineData("OptimaPrinter", "1", "", 0, "Z", "online_RaportZ_*", "15")]
        [InlineData("OrgtechPrinter", "", "", 0, "O", "cashOut.bon", "I;1;-12.50;")]
        [InlineData("PartnerPrinter", "200", "DriverPartner", 0, "O", "cashfile.inp", "O;1250;")]
        [InlineData("PartnerPrinter", "---", "VSU", 0, "Z", "z_report.bon", "Z;")]
        [InlineData("SamsungPrinter", "", "", 0, "Z", "raportZ.txt", "Z;")]
        [InlineData("AClasPrinter", "", "", 0, "Z", "cashfile.inp", "Z;")]
        public void ReportsAndCashInOutAreWritten(string clasa, string model, string driver, int program, string operatie, string fisier, string linie)
        {
            var casa = Casa(clasa, model, driver, program > 0);

            // 12.50 goes out as 1250 or as 12.50 depending on the class, with Fond as the text
            // wherever the format has one.
            var rezultat = operatie == "X" ? casa.TiparesteRaportX() : operatie == "Z" ? casa.TiparesteRaportZ()
                : operatie == "I" ? casa.IntroduSuma(12.5m, "Fond") : casa.ScoateSuma(12.5m, "Fond");

            Assert.True(rezultat.Success, rezultat.Message);
            // Each class writes a differently named file, and the mask uses a wildcard where the
            // name contains a varying part.
            Assert.Contains(linie, Written(fisier));
            if (program > 1)
                Assert.Contains("end", ProgramLog("end"));
        }

        [Theory]
        [InlineData("AClasPrinter", "", "", 3, "cashfile.inp", "S;PAINE;2000;350;2;")]
        [InlineData("ActivaPrinter", "", "FPRWIN", 2, "Tx.TXT", "*PAINE                   00000350")]
        [InlineData("ActivaPrinter", "", "ServerTremol", 0, "bon.txt", "V|PAINE~BUC|2|3.50|2.000|-0.70|1|0")]
        [InlineData("ActivaPrinter", "", "KFPrint", 0, "tx.inp", "S,1,______,_,__;PAINE;3.50;2.000;1;1;2;0;0;BUC;")]
        [InlineData("CHDPrinter", "3010t", "", 3, "data_in.txt", "Name = \"PAINE\"; Qnty = 2.000; Price = 3.5000")]
        [InlineData("CHDPrinter", "3050", "", 3, "data_in.txt", "4,2,\"PAINE\",3.50,2.000")]
        [InlineData("CustomPrinter", "XKUBE-F", "", 0, "online_bon_*.txt", "1;PAINE;1;01;2;350;20000;0;1")]
        [InlineData("CustomPrinter", "KUBEIIX-F", "KUBEDRV", 0, "online_bon_*.txt", "1;PAINE;BUC;1;2;350;200000;1")]
        [InlineData("DaisyPrinter", "---", "DPrint", 0, "bon.txt", "S,1,______,_,__;PAINE;3,50;2,000;1;1;2;0;0;")]
        [InlineData("DaisyPrinter", "---", "Fisco", 0, "bon.txt", "S,1,______,_,__;PAINE;3.50;2.000;1;1;2;0;0;BUC;")]
        [InlineData("DatecsPrinter", "---", "FPrint", 3, "tx.inp", "S,1,______,_,__;PAINE;3.50;2.000;1;1;2;0;0;")]
        [InlineData("DatecsPrinter", "---", "FiscalWire", 0, "tx.inp", "S,1,______,_,__;PAINE;3.50;2.000;1;1;2;0;0;BUC;")]
        [InlineData("DatecsPrinter", "FP550", "DatRec", 3, "bon.txt", "\"PAINE\",\"B\",\"+\",\"3.50\",\"2.000\"")]
        [InlineData("ElkaPrinter", "01", "", 3, "elka_bon.txt", "0,1,\"PAINE       \",350,2000,2,1,+0000")]
        [InlineData("ElkaPrinter", "09", "", 0, "elka_bon.txt", "S;1;PAINE                   ;3.50;2.000;1;1;2;;")]
        [InlineData("EltradePrinter", "", "", 0, "eltrade_*.bon", "#A0002PAINE       00000350000020002")]
        [InlineData("EuroPrinter", "1", "", 3, "euro.txt", "1;PAINE;1;1;2;350;2000;0")]
        [InlineData("EuroPrinter", "329", "", 3, "euro50.txt", "SI;PAINE;3.50;2;2.000;*;1;BUC")]
        [InlineData("IncotexPrinter", "180F", "", 0, "incotex.txt", "R_TRP \"PAINE\"2.000BUC*3.50V2")]
        [InlineData("IncotexPrinter", "SuccesM", "SuccesDRV", 0, "online.txt", "1;PAINE;BUC;2;350;2000")]
        [InlineData("IncotexPrinter", "SuccesM7", "SuccesM7DRV", 0, "online_*.txt", "1;PAINE;BUC;2;350;2.000;;1;1;")]
        [InlineData("NeiPrinter", "1", "", 1, "Online.log", "sale PAINE 2.000 3.50 2")]
        [InlineData("OptimaPrinter", "1", "", 0, "online_bon_*.txt", "1;PAINE;1;2;350;200000")]
        [InlineData("OptimaPrinter", "2", "", 2, "optima.bon", "S;PAINE;350;2,00;2;")]
        [InlineData("OptimusPrinter", "", "", 3, "data_in.txt", "q;1;PAINE                 ;B;350;2000;700;;")]
        [InlineData("OrgtechPrinter", "", "", 0, "orgtech.bon", "S;101;PAINE;0000003.50;0002.000;0;0;2;;")]
        [InlineData("PartnerPrinter", "---", "VSU", 0, "data_in.bon", "S;101;PAINE;3,50;2,000;1;1;2;;")]
        [InlineData("PartnerPrinter", "200", "DriverPartner", 3, "cashfile.inp", "S;PAINE;2000;350;2;")]
        [InlineData("SamsungPrinter", "", "", 0, "data_in.txt", "V;PAINE;3.50;2.000;2;")]
        [InlineData("SapelPrinter", "", "", 1, "bon_*", "PAINE               ,0002.000,00000350,02")]
        public void ReceiptIsWrittenForTheVendorDriver(string clasa, string model, string driver, int program, string fisier, string linie)
        {
            // Only SuccesM7 needs the watcher for its answer.
            if (model == "SuccesM7")
                StartDriverFolder(_folder);
            var casa = Casa(clasa, model, driver, program > 0);

            var rezultat = casa.TiparesteBon();

            Assert.True(rezultat.Success, rezultat.Message);
            Assert.Contains(linie, Written(fisier));
            if (program > 1)
                Assert.Contains(program == 3 ? linie : "end", ProgramLog(program == 3 ? linie : "end"));
        }

        /// <summary>A price and a card payment of 1250, and the VAT rate 19 listed twice: the amounts and lines reach the register whole.</summary>
        [Theory]
        [InlineData("AClasPrinter", "", "", 3, "cashfile.inp", "T;Operator Ana;")]
        [InlineData("ActivaPrinter", "", "FPRWIN", 2, "Tx.TXT", "*PAINE                   001250002000002000")]
        [InlineData("CHDPrinter", "3010t", "", 3, "data_in.txt", "Tender: NAME = CARD; AMOUNT = 1250.00")]
        [InlineData("DatecsPrinter", "---", "FiscalWire", 0, "tx.inp", "T,1,______,_,__;3;1250.00;;;;")]
        [InlineData("ElkaPrinter", "01", "", 3, "elka_bon.txt", "2,125000\n0,670\n")]
        public void ReceiptAmountsAndLinesReachTheRegisterWhole(string clasa, string model, string driver, int program, string fisier, string linie)
        {
            var casa = Casa(clasa, model, driver, program > 0);
            // Worked numbers: 2 x 1250 = 2500 for PAINE and a card payment of 1250, with the
            // expected lines showing these amounts whole. A second entry for VAT 19 with index 9
            // must not change the output.
            casa.Articole[0].PretTVA = 1250m;
            casa.Articole[0].Total = 2500m;
            casa.Incasari[0].Suma = 1250m;
            casa.BindingListCoteTVA.Add(new CotaTVA(19, "9"));

            var rezultat = casa.TiparesteBon();

            Assert.True(rezultat.Success, rezultat.Message);
            // Expected lines that span two commands use \n, which is replaced by the platform
            // newline the driver writes.
            Assert.Contains(linie.Replace("\n", Environment.NewLine), Written(fisier));
            if (program > 0)
                ProgramLog("end");
        }

        /// <summary>A free text of two lines, the card and then the cash paying: each command stands on a line of its own.</summary>
        [Theory]
        [InlineData("---", "VSU", 0, "data_in.bon", "P;Multumim;\nP;Reveniti;\n", "T;3;5,00;;\nT;1;;;\n")]
        [InlineData("200", "DriverPartner", 3, "cashfile.inp", "T;Multumim;0;\nT;Reveniti;0;\n", "P;3;500;\nP;1;670;\n")]
        public void PartnerCommandsStandOnLinesOfTheirOwn(string model, string driver, int program, string fisier, string text, string plati)
        {
            var casa = Casa("PartnerPrinter", model, driver, program > 0);
            // The free text holds a newline, which must become two separate text commands.
            casa.Text = "Multumim\nReveniti";

            var rezultat = casa.TiparesteBon();

            Assert.True(rezultat.Success, rezultat.Message);
            var scris = Written(fisier);
            Assert.Contains(text.Replace("\n", Environment.NewLine), scris);
            // The payments come last, card 5.00 and then cash 6.70, each amount in that driver's
            // own form.
            Assert.EndsWith(plati.Replace("\n", Environment.NewLine), scris);
            if (program > 0)
                ProgramLog("end");
        }

        [Fact]
        public void TwoReceiptsInOneSecondAreBothLeftForTheDriver()
        {
            var casa = Casa("CustomPrinter", "XKUBE-F", "", false);

            // Two receipts in quick succession must get different file names, or the second would
            // overwrite the first.
            Assert.True(casa.TiparesteBon().Success && casa.TiparesteBon().Success);
            // Both files stay in the folder for the driver to pick up.
            Assert.Equal(2, Directory.GetFiles(_folder, "online_bon_*.txt").Length);
        }

        /// <summary>A 1,250.00 LAPTE and a 130.00 discount, the card paying the whole 1,127.00 while the cash row stays in the grid:
        /// the amounts reach the register whole, without group separators or cut digits.</summary>
        [Theory]
        [InlineData("OrgtechPrinter", "", "", 0, "orgtech.bon", "LAPTE;0001250.00;")]
        [InlineData("SapelPrinter", "", "", 1, "bon_*", ",00125000,")]
        [InlineData("DaisyPrinter", "---", "Fisco", 0, "bon.txt", ";1127.00;;;;")]
        [InlineData("ActivaPrinter", "", "KFPrint", 0, "tx.inp", ";3;130.00;;;;")]
        [InlineData("ActivaPrinter", "", "KFPrint", 0, "tx.inp", ";1127.00;;;;")]
        [InlineData("SamsungPrinter", "", "", 0, "data_in.txt", "P;1127.00;3;")]
        public void LargeAmountsReachTheRegisterWhole(string clasa, string model, string driver, int program, string fisier, string linie)
        {
            var casa = Casa(clasa, model, driver, program > 0);
            // LAPTE is priced 1250 and the discount -130, so 7 + 1250 - 130 = 1127, all of it paid
            // by card, while the 6.70 cash payment stays in Incasari.
            casa.Articole[1].PretUnitar = casa.Articole[1].PretTVA = casa.Articole[1].Total = 1250m;
            casa.Articole[2].PretTVA = casa.Articole[2].Total = -130m;
            casa.Incasari[0].Suma = 1127m;

            var rezultat = casa.TiparesteBon();

            Assert.True(rezultat.Success, rezultat.Message);
            var scris = Written(fisier);
            Assert.Contains(linie, scris);
            // EndsWith shows that nothing follows the card payment.
            if (clasa == "SamsungPrinter") // the card covers the total: the cash row is not sent
                Assert.EndsWith(linie + Environment.NewLine, scris);
        }

        [Fact]
        public void SuccesMZReportIsWritten()
        {
            var rezultat = Casa("IncotexPrinter", "SuccesM", "SuccesDRV", false).TiparesteRaportZ();

            Assert.True(rezultat.Success, rezultat.Message);
            // The file holds only 15, with no other text.
            Assert.Equal("15", Written("online_z.txt"));
        }
    }
}
