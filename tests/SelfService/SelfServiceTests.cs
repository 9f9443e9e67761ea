/*
 * Tests the self-service sales form by driving its handlers through reflection. PeEcran starts the
 * main window with the administrator logged in (Porneste), opens the screen through
 * global.StartSelfService (Deschide), starts a new receipt, runs the job and always closes the
 * form and the main window. Raspunde's timer answers dialogs while an action runs and keeps their
 * texts, so tests can assert what the operator would see. Valoare reads results back from the
 * shared BaseLineDatabase, whose data the constructor rewrites before every test.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using MarketLine.Forms;
using MarketLine.Tests.BaseLine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    /// <summary>The self-service screen's jobs, each from the program's start (log-in, then global.StartSelfService) through the form's own handlers.</summary>
    public partial class SelfServiceTests : IClassFixture<BaseLineDatabase>
    {
        /// <summary>
        /// Every member kind, so private handlers and fields of the forms can be reached.
        /// </summary>
        private const BindingFlags Toate = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// The settings object is shared by all tests; tests that change a setting put it back
        /// themselves.
        /// </summary>
        private static readonly global::BaseLine.Properties.Settings Setari = global::BaseLine.Properties.Settings.Default;
        private readonly BaseLineDatabase _db;
        private Form_MAIN _main;

        /// <summary>
        /// xUnit builds a new instance per test, so this set-up runs before each one. UPDATE OR
        /// INSERT ... MATCHING makes it repeatable and undoes edits earlier tests made to these
        /// rows, such as a renamed or regrouped article.
        /// </summary>
        public SelfServiceTests(BaseLineDatabase db)
        {
            _db = db;
            Setari.DatabasePath = db.Path;
            // Clearing the cached server makes the next connection use the fixture's DatabasePath.
            globalShare.FbServer = null;
            // Operator 1, the admin, gets the rights the tested actions ask for.
            foreach (var drept in new[] { "AnuleazaArticol", "BonQueue_PrintFisaLegitimatie", "BonQueue_RePrintFisaLegitimatie" })
                db.Execute("UPDATE OR INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (1, @p0) MATCHING (cod_ospatar, drept)", drept);
            db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES ('01', 'Bauturi') MATCHING (cod)");
            db.Execute("UPDATE OR INSERT INTO gestiuni_setari (cod_gestiune, denumire_gestiune) VALUES ('G1', 'Magazin') MATCHING (cod_gestiune)");
            db.Execute("UPDATE OR INSERT INTO clienti (cod, denumire, cod_fiscal) VALUES ('C1', 'Client SRL', 'RO123') MATCHING (cod)");
            // A1: barcode article at 5 with VAT. A2: sold by weight, PLU 123, at 20 a kg with no
            // barcode. Both go in group 01 and store G1 with stock 100.
            foreach (var a in new[] { new object[] { "A1", "Apa plata", "buc", 19, 4.2m, 5m, 5941234567890L, 0 }, new object[] { "A2", "Branza", "kg", 9, 18.35m, 20m, 0L, 123 } })
                db.Execute("UPDATE OR INSERT INTO articole (cod, denumire, um, tva, pret, pret_tva, cod_bare, cod_plu, cod_gestiune, denumire_gestiune, cod_grupa, stoc, den_tip) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, 'G1', 'Magazin', '01', 100, 'Marfuri') MATCHING (cod, cod_gestiune)", a);
        }

        /// <summary>Runs the action, answering each message box with its first button and each log-in with admin (or this operator); gives the messages.</summary>
        private static List<string> Raspunde(Action actiune, string utilizator = "admin")
        {
            // Messages are kept in the order the boxes appeared.
            var mesaje = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                // The tick only fires while the action pumps messages, for example inside a modal
                // dialog's loop, every 100 ms.
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.OfType<ControlLibrary2015.Forms.Form_MessageBox>().Where(f => f.Visible).ToList())
                    {
                        // A box's text is all its labels, at any depth, joined with no separator.
                        mesaje.Add(string.Concat(Toti(f).OfType<Label>().Select(l => l.Text)));
                        f.AcceptButton.PerformClick();
                    }
                    foreach (var f in Application.OpenForms.OfType<global::BaseLine.Forms.Form_Autentificare>().Where(f => f.Visible).ToList())
                    {
                        // Both name and password are the operator name, as for admin/admin and
                        // ion/ion.
                        Camp<TextBox>(f, "txt_Utilizator").Text = utilizator;
                        Camp<TextBox>(f, "txt_Parola").Text = utilizator;
                        f.AcceptButton.PerformClick();
                    }
                };
                timer.Start();
                // Disposing the timer at the end of the using stops it, so it answers nothing
                // after the action.
                actiune();
            }
            return mesaje;
        }

        /// <summary>
        /// All descendants, each control followed by its own subtree.
        /// </summary>
        private static IEnumerable<Control> Toti(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Toti(x)));
        /// <summary>
        /// GetField returns null for an unknown name, so a mistyped field fails here with a
        /// NullReferenceException.
        /// </summary>
        private static T Camp<T>(object o, string nume) => (T)o.GetType().GetField(nume, Toate).GetValue(o);
        /// <summary>
        /// Handlers are invoked with a null sender and EventArgs.Empty, under Raspunde, and give
        /// the messages shown.
        /// </summary>
        private static List<string> Apasa(object o, string handler) => Raspunde(() => o.GetType().GetMethod(handler, Toate).Invoke(o, new object[] { null, EventArgs.Empty }));

        private object Valoare(string sql, params object[] values)
        {
            using (var c = globalShare.GetDataConnectionServer())
            {
                var cmd = new FbCommand(sql, c);
                // Values bind by position to @p0, @p1 and so on.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                // ExecuteScalar gives the first column of the first row.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The program's start: the main window logs the operator in; then the screen opens as the code opens it.</summary>
        private Form_SelfService Deschide()
        {
            Porneste();
            Raspunde(() => typeof(global).GetMethod("StartSelfService", Toate).Invoke(null, null));
            // Exactly one self-service child window must exist.
            return _main.MdiChildren.OfType<Form_SelfService>().Single();
        }

        /// <summary>The main window, its operator logged in.</summary>
        private void Porneste()
        {
            _main = new Form_MAIN(new string[0]);
            global.frmMain = _main; globalShare.MainForm = _main;
            globalShare.UserAuthentication = new UserAutentication_MarketLine();
            globalShare.currentUser = null; // waits for this window's own log-in, not an earlier test's
            // The main window is shown and events are pumped for up to 500 × 20 ms, about 10
            // seconds, until an administrator is the current user.
            Raspunde(() => { _main.Show(); for (int i = 0; i < 500 && globalShare.currentUser?.Tip != TipUser.Administrator; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); } });
            // The private static flag is cleared so global treats the sales screen as closed.
            typeof(global).GetField("_ecranVanzareVisible", Toate).SetValue(null, false); // a screen another test closed unseen
        }

        /// <summary>Runs a job on a freshly opened screen, on a new receipt, and closes it, as the operator leaves it, whatever the job did.</summary>
        private void PeEcran(Action<Form_SelfService> job)
        {
            var f = Deschide();
            // Opening a new receipt must raise no message.
            try { Assert.Empty(Apasa(f, "vistaButton_BonNou_Click")); job(f); } // a receipt of its own, whatever an earlier job left open
            finally { f.Close(); _main.Dispose(); }
        }

        /// <summary>The operator's pause: the events of the receipt's own changes come in (two unread ones would reload it).</summary>
        private static void Asteapta()
        {
            // About 200 ms of pumping, 10 rounds of 20 ms.
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        /// <summary>Ctrl+F6 (cash, then the fiscal receipt), as Mono hands the key to the focused control.</summary>
        private static void CtrlF6(Form_SelfService f) => Raspunde(() => typeof(Control).GetMethod("ProcessCmdKey", Toate).Invoke(Camp<Control>(f, "txt_CautaArticol"), new object[] { new Message(), Keys.Control | Keys.F6 }));

        private static void Scaneaza(Form_SelfService f, string cod)
        {
            Camp<Control>(f, "txt_CautaArticol").Text = cod;
            // Searching must raise no message; the wait that follows lets the receipt's events
            // arrive.
            Assert.Empty(Apasa(f, "vistaButton_Cauta_Click"));
            Asteapta();
        }

        [Fact]
        public void OpensWithArticlesAndGroupsAndSellsByBarcodeAndScaleLabel()
        {
            PeEcran(f =>
            {
                var ds = Camp<global::BaseLine.Datasets.DS_Data>(f, "ds_Data");
                // Both constructor articles and group Bauturi are loaded on opening.
                Assert.Equal(2, ds.ARTICOLE.Count);
                Assert.Contains(ds.ARTICOLE_GRUPE, g => g.DENUMIRE == "Bauturi");

                Scaneaza(f, "5941234567890");
                int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                decimal total = (decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id);
                Scaneaza(f, "2100123012503"); // scale label: PLU 123, 1.250 kg
                // The label adds 1.25 kg at 20, that is 25.
                Assert.Equal(total + 25m, Valoare("SELECT total FROM comenzi WHERE id=@p0", id));
                Assert.Equal(1.25m, Valoare("SELECT cantitate FROM comenzi_detalii WHERE cod_articol='A2' AND id_comanda=@p0", id));
            });
        }

        [Fact]
        public void AddsOneToTheQuantityOfALine()
        {
            PeEcran(f =>
            {
                // the client chosen first opens the receipt: F11 and F12 on it, still without lines, change nothing
                Apasa(f, "vistaButton_Factura_Click");
                Apasa(f, "vistaButton_AcceptClient_Click");
                foreach (var tasta in new[] { Keys.F11, Keys.F12 })
                    Raspunde(() => typeof(Form_SelfService).GetMethod("Form_MarketSell_KeyDown", Toate).Invoke(f, new object[] { f, new KeyEventArgs(tasta) }));
                Scaneaza(f, "5941234567890");
                Apasa(f, "vistaButton_AdaugaCantitate_Click");
                // The highest line id is the line just scanned, which the button raised to 2.
                int id = Convert.ToInt32(Valoare("SELECT max(id) FROM comenzi_detalii"));
                Assert.Equal(2m, Valoare("SELECT cantitate FROM comenzi_detalii WHERE id=@p0", id));
            });
        }

        [Fact]
        public void TakesCashPaymentAndPrintsTheFiscalReceipt()
        {
            PeCasa(cale => PeEcran(f =>
            {
                Scaneaza(f, "5941234567890");
                int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                decimal total = (decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id);
                Apasa(f, "vistaButton_Incasare_Click");
                Assert.Equal(new string[0], Apasa(f, "vistaButton_AcceptIncasare_Click"));
                // Payment accepted without message records the whole total and closes the receipt
                // as I.
                Assert.Equal(total, Valoare("SELECT sum(valoare) FROM comenzi_incasari WHERE id_comanda=@p0", id));
                Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id).ToString().Trim());
                // Distinct, because the confirmation may be counted more than once.
                Assert.Equal("Sunteti sigur ca doriti sa tipariti bonul?", Assert.Single(Apasa(f, "vistaButton_TiparesteBon_Click").Distinct()));
                Assert.Equal(1, Convert.ToInt32(Valoare("SELECT b_tiparit FROM comenzi WHERE id=@p0", id)));
                // Every file under the register folder is searched, since the name of the one
                // written is not fixed here.
                Assert.Contains("Apa plata", string.Concat(Directory.GetFiles(cale, "*", SearchOption.AllDirectories).Select(File.ReadAllText)));
            }));
        }

        [Fact]
        public void CtrlF6PaysInCashAndPrintsTheFiscalReceipt()
        {
            PeCasa(cale => PeEcran(f =>
            {
                Scaneaza(f, "5941234567890");
                int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                CtrlF6(f);
                Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id).ToString().Trim());
                Assert.Contains("Apa plata", File.ReadAllText(Path.Combine(cale, "bon.txt")));
            }));
        }

        [Fact]
        public void ReadsTheScaleShowsTheTotalOnThePoleDisplayAndListsTheHistory()
        {
            string cantar = Setari.CantarFisier, afisaj = Setari.AfisajClientFisier, fisier = "/tmp/marketline_ss_" + Guid.NewGuid().ToString("N");
            // The scale is read from a text file; 0.750 is the first reading.
            File.WriteAllText(fisier + ".cantar", "0.750");
            Setari.CantarFisier = fisier + ".cantar";
            Setari.AfisajClientFisier = fisier + ".afisaj";
            try
            {
                PeEcran(f =>
                {
                    Apasa(f, "vistaButton_CitesteGreutateCantar_Click");
                    Assert.Equal(0.75m, decimal.Parse(Camp<Control>(f, "txt_Cantitate").Text));
                    // the continuous read: the article scanned, weighed again and accepted
                    SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaCheckBox_CitireContinuaCantar"));
                    Scaneaza(f, "2100123012503");
                    File.WriteAllText(fisier + ".cantar", "0.900");
                    // Waits up to 100 pauses for the continuous read to show 0.900 kg at 20, that
                    // is 18.00.
                    for (int i = 0; i < 100 && Camp<Control>(f, "lbl_TotalProdusCantar").Text != "18.00 RON"; i++) Asteapta();
                    SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaButton_AcceptCitireCantar"));
                    Assert.Equal(0.9m, Valoare("SELECT cantitate FROM comenzi_detalii WHERE cod_articol='A2' AND id_comanda=(SELECT max(id_comanda) FROM comenzi_detalii)"));
                    SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaCheckBox_CitireContinuaCantar"));
                    SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaButton_RenuntCitireCantar")); // one click hides it
                    Assert.False(Camp<Control>(f, "panel_CitireCantitateCantar").Visible);
                    // The quantity is set back to one before scanning A1.
                    Camp<Control>(f, "txt_Cantitate").Text = "1.000";
                    Scaneaza(f, "5941234567890");
                    int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                    Apasa(f, "vistaButton_AfiseazaTotal_Click");
                    // N2 formats the total as the display file is expected to show it.
                    string total = ((decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id)).ToString("N2");
                    Assert.Contains("TOTAL", File.ReadAllText(Setari.AfisajClientFisier));
                    Assert.Contains(total, File.ReadAllText(Setari.AfisajClientFisier));

                    Apasa(f, "vistaButton_IstoricVanzari_Click");
                    Assert.True(Camp<Control>(f, "panel_IstoricVanzari").Visible);
                    // The new receipt must appear among the history rows by its id.
                    Assert.Contains(Camp<DataGridView>(f, "extendedDataGridView_Istoric").Rows.Cast<DataGridViewRow>(), r => Convert.ToInt32(((System.Data.DataRowView)r.DataBoundItem)["id"]) == id);
                });
            }
            finally { Setari.CantarFisier = cantar; Setari.AfisajClientFisier = afisaj; }
        }
    }
}
