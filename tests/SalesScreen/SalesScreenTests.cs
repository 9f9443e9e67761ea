/*
 * Runs end-to-end checks of the sales screen against a real Firebird database. A shared fixture
 * writes the settings, adds articles, groups and user rights, starts a register driver process on
 * a folder, then logs the cashier in and waits for the screen to open inside the main window. Each
 * test drives the screen through reflection: Apel calls its private handlers by name, Camp reads
 * its private fields, and Dialog answers any modal windows those calls open and returns their
 * texts. Results are checked in the screen's dataset rows, in scalar queries on the sales and
 * company databases, and in the files written to the register folder and the printed folder. The
 * test class constructor closes the previous test's screen and logs in again, but the database is
 * shared, so receipts and users one test adds remain for the next.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using MarketLine.Forms;
using MarketLine.Tests.BaseLine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SalesScreen
{
    /// <summary>
    /// The product's database with a SAGA company synchronised, a cashier with the sales rights (not those to cancel a
    /// line or give a discount), a SAM4S register writing into a folder, and the sales screen opened as the program
    /// opens it: Form_MAIN as MDI parent, the log-in through UserAutentication_MarketLine.
    /// </summary>
    public class SalesScreenFixture : TransferDatabase, IDisposable
    {
        /// <summary>
        /// Each fixture gets a folder of its own for the scale, pole display and register files, so
        /// runs do not read each other's files; Dispose deletes it recursively.
        /// </summary>
        public readonly string Casa = Directory.CreateDirectory("/tmp/marketline_casa_" + Guid.NewGuid().ToString("N")).FullName;
        public Form_MAIN Main;
        /// <summary>
        /// Background shell process serving the register folder; Dispose kills it if it is still
        /// running.
        /// </summary>
        public Process Driver;
        /// <summary>
        /// Texts of the dialogs raised while the screen first opened, minus the log-in form; the
        /// first test expects the list empty.
        /// </summary>
        public List<string> Mesaje;
        /// <summary>
        /// Counts the test class instances built on this fixture; only the first uses the screen
        /// the constructor opened.
        /// </summary>
        public int Tests;

        public SalesScreenFixture()
        {
            // The settings are written before ResetSetari and ConfigGlobal.Load, so the program
            // reads these values: the sales database path, default client 00001, invoice series ML
            // (checked later in the company database), and the scale and display files inside this
            // run's folder.
            var setari = global::BaseLine.Properties.Settings.Default;
            setari.DatabasePath = Path; setari.CaleFirmaSaga = Firma; setari.ClientImplicit = "00001";
            setari.SerieFacturi = "ML"; setari.SerieBonuri = "BF"; setari.CasaMarcat = "SAM4S";
            setari.CantarFisier = Casa + "/cantar.txt"; setari.AfisajClientFisier = Casa + "/afisaj.txt";
            globalShare.FbServer = null;
            globalShare.ResetSetari();
            // The register writes into a casa subfolder, which Fisiere reads later; with the card
            // amount sent to the terminal, the payment test expects Form_TrimiteSumaLaCard and a
            // pos_ file.
            globalShare.CasaMarcat.Cale = Directory.CreateDirectory(Casa + "/casa").FullName; globalShare.CasaMarcat.RezidentMode = true; globalShare.CasaMarcat.TrimiteSumaCardLaPOS = true;
            // The script path is relative to the test binaries' folder, four levels up, and the
            // script gets the same casa folder; UseShellExecute false runs bash directly.
            Driver = Process.Start(new ProcessStartInfo("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/CashRegisters/driver-folder.sh " + Casa + "/casa") { UseShellExecute = false });
            Assert.True(ConfigGlobal.Load());
            ConfigGlobal.BonuriNelimitate = true; // the tests leave more than 8 receipts open
            // Brings articles, clients and warehouses into the sales database; the updates below
            // depend on articles 00001 and 00002 being there.
            Assert.True(globalShare.SincronizeazaDateSaga(false).Success);
            Execute("INSERT INTO articole_grupe (cod, denumire) VALUES ('01', 'Panificatie')");
            Execute("INSERT INTO articole_grupe (cod, denumire) VALUES ('02', 'Bauturi')");
            Execute("UPDATE articole SET cod_grupa='01' WHERE cod='00001'");
            Execute("UPDATE articole SET cod_grupa='02' WHERE cod='00002'");
            // Article 00010 is sold by the kilo at 30 with VAT and has PLU 123, which the PLU,
            // scale and display checks use; 00011 has no stock, and 00012 has no stock and is
            // marked nestocat.
            Execute("INSERT INTO articole (cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret, pret_tva, cont_ven, stoc, cod_grupa, cod_plu) VALUES ('00010', '0001', 'Magazin', 'Branza la kg', 'KG', 9, 27.5229, 30, '707', 20, '01', 123)");
            Execute("INSERT INTO articole (cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret, pret_tva, cont_ven, stoc, cod_grupa) VALUES ('00011', '0001', 'Magazin', 'Suc epuizat', 'BUC', 19, 4.2017, 5, '707', 0, '02')");
            Execute("INSERT INTO articole (cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret, pret_tva, cont_ven, stoc, cod_grupa, nestocat) VALUES ('00012', '0001', 'Magazin', 'Punga', 'BUC', 19, 0.4202, 0.5, '707', 0, '02', 1)");
            // Operator 2 is the cashier and has only the rights listed; as the tests show,
            // cancelling a line or a sale and giving a discount then need someone else to log in.
            Execute("INSERT INTO ospatari (cod, nume, username, parola, tip) VALUES (2, 'Ana Casier', 'ana', 'ana', 'User')");
            foreach (var drept in new[] { "Acces_ecran_vanzare", "INCASARE", "incasare_bon", "Accesare_Plata", "TIPARIRE_BON_FISCAL", "TIPARIRE_BON_FISCAL_RE_TIPARIRE", "InregistreazaStornari", "tiparire_nota_interna" })
                Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (2, @p0)", drept);
            // Operator 1, the administrator who authorises, gets every name in EActionRights, so
            // any authorisation asked for accepts that log-in.
            foreach (var drept in Enum.GetNames(typeof(EActionRights)))
                Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (1, @p0)", drept);

            // These globals are set before Show, so the screen finds the main window and the
            // log-in handler when it opens.
            Main = new Form_MAIN(new string[0]);
            global.frmMain = Main;
            globalShare.MainForm = Main;
            globalShare.UserAuthentication = new UserAutentication_MarketLine();
            // Show runs inside Dialog so that LogIn answers the log-in form it raises; the loop
            // pumps messages for at most 300 × 20 ms, six seconds, until the sales screen appears
            // as an MDI child.
            Mesaje = SalesScreenTests.Dialog(() =>
            {
                Main.Show();
                for (int i = 0; i < 300 && Main.MdiChildren.Length == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            }, LogIn("ana", "ana"));
            // The log-in form is expected, so its entry is removed and only unexpected dialogs
            // remain.
            Mesaje.Remove("Form_Autentificare");
        }

        /// <summary>Answers the log-in dialog with this operator.</summary>
        public static Func<Form, bool> LogIn(string user, string parola) => f =>
        {
            // Returning false for any other form makes Dialog give that form its default answer.
            if (!(f is global::BaseLine.Forms.Form_Autentificare)) return false;
            // The text boxes and the OK button are private fields, found by name through
            // reflection; if a name is missing, GetValue is called on null and the exception is
            // recorded by Dialog.
            foreach (var (camp, text) in new[] { ("txt_Utilizator", user), ("txt_Parola", parola) })
                ((TextBox)f.GetType().GetField(camp, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).Text = text;
            ((Button)f.GetType().GetField("btn_OK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
            return true;
        };

        /// <summary>
        /// Single throws when no sales screen or more than one is open, so a failed close or reopen
        /// stops the test at once.
        /// </summary>
        public Form_MarketSell Ecran => (Form_MarketSell)Main.MdiChildren.Single();

        /// <summary>
        /// The children are closed inside Dialog so that any question they ask on closing is
        /// answered; the driver is killed after the windows are gone, and the folder is deleted
        /// after base.Dispose.
        /// </summary>
        public new void Dispose()
        {
            SalesScreenTests.Dialog(() => { foreach (Form f in Main.MdiChildren) { f.Close(); f.Dispose(); } });
            Main.Dispose();
            if (!Driver.HasExited) Driver.Kill();
            base.Dispose();
            Directory.Delete(Casa, true);
        }
    }

    public partial class SalesScreenTests : IClassFixture<SalesScreenFixture>
    {
        private readonly SalesScreenFixture _f;
        private Form_MarketSell Ecran => _f.Ecran;

        /// <summary>Each job on a sales screen of its own: the previous one closed, the cashier logged in again.</summary>
        public SalesScreenTests(SalesScreenFixture f)
        {
            _f = f;
            // The post-increment lets the first test skip the reset, because the fixture
            // constructor has just opened the screen.
            if (_f.Tests++ == 0) return;
            // Closed inside Dialog, so any question the screen asks on closing is answered.
            Dialog(() => { foreach (Form e in _f.Main.MdiChildren) { e.Close(); e.Dispose(); } });
            // The static flag the program keeps for a visible sales screen must be false once the
            // screen is closed, before logging in again.
            Assert.False((bool)typeof(global).GetField("_ecranVanzareVisible", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            // Logging in through the authentication object reopens the screen that Ecran then
            // reads; Assert.Empty requires that no dialog was raised on the way.
            Assert.Empty(Dialog(() => globalShare.UserAuthentication.LogIn(User.LogIn("ana", "ana", out _))));
        }

        /// <summary>
        /// Reads any instance field of the current screen, public or private; a wrong name gives a
        /// NullReferenceException.
        /// </summary>
        private object Camp(string nume) => typeof(Form_MarketSell).GetField(nume, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(Ecran);
        private T Camp<T>(string nume) => (T)Camp(nume);

        /// <summary>Calls the screen's own method or handler by name.</summary>
        private object Apel(string nume, params object[] args)
        {
            // Takes the first method with that name and at least as many parameters as the
            // arguments passed, and fills every parameter after those with its DefaultValue, so
            // Apel("CalculeazaSumeIncasate") passes no arguments.
            var m = typeof(Form_MarketSell).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).First(x => x.Name == nume && x.GetParameters().Length >= args.Length);
            var p = m.GetParameters();
            var toate = p.Select((x, i) => i < args.Length ? args[i] : x.DefaultValue).ToArray();
            // The TargetInvocationException is unwrapped so that a failure shows the handler's
            // name with the handler's own message, and keeps the inner exception.
            try { return m.Invoke(Ecran, toate); }
            catch (TargetInvocationException e) { throw new Exception(nume + ": " + e.InnerException.Message, e.InnerException); }
        }

        /// <summary>Runs the action; each dialog it opens is handed to the answer (by default: its first button), their texts are given back.</summary>
        internal static List<string> Dialog(Action actiune, Func<Form, bool> raspuns = null)
        {
            // texte keeps the dialog texts in the order they are first seen; vazute counts the
            // ticks each dialog has stayed open.
            var texte = new List<string>();
            var vazute = new Dictionary<Form, int>();
            // The WinForms timer ticks on the UI thread only while messages are pumped, which a
            // modal dialog's loop or DoEvents does, so it runs while actiune waits on a dialog. It
            // is disposed when actiune returns, so a dialog opened after that is not answered.
            using (var timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a copy first, because closing a form inside the loop changes
                    // Application.OpenForms.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        if (vazute.ContainsKey(f))
                        {
                            // A dialog still open 20 ticks later, about three seconds at 150 ms,
                            // is recorded as "nu se inchide" with its type and closed, so a stuck
                            // dialog cannot hang the test.
                            if (++vazute[f] == 20) { texte.Add("nu se inchide: " + f.GetType().Name); f.Close(); }
                            continue;
                        }
                        vazute[f] = 0;
                        // The text kept is the message box's first label, else a private
                        // msgbox_text field, else the form's type name; expectations such as
                        // "Form_Autentificare" come from that last case.
                        texte.Add(f is ControlLibrary2015.Forms.Form_MessageBox ? f.Controls[0].Controls.OfType<Label>().First().Text
                            : f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.GetType().Name);
                        // answered after this tick returns: a dialog the answer opens gets the next ticks
                        f.BeginInvoke((Action)(() =>
                        {
                            if (f.GetType().Name == "Form_TrimiteSumaLaCard") return; // waits for the terminal's answer
                            // An answer that returns true has dealt with the form itself. False,
                            // or no answer at all, leads to the default: click the accept button,
                            // or close the form when it has none.
                            try { if (raspuns != null && raspuns(f)) return; }
                            catch (Exception ex) { texte.Add(ex.Message); f.Close(); return; }
                            if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.Close();
                        }));
                    }
                };
                timer.Start();
                actiune();
            }
            return texte;
        }

        /// <summary>
        /// Reads the private tabel control of the sales dialog form and yields its text boxes in
        /// control order; callers pick a field by position: the first for a client's name, the
        /// second on the CUI form.
        /// </summary>
        private static IEnumerable<TextBox> Campuri(Form f) => ((Control)typeof(global::BaseLine.Forms.Form_DialogVanzare).GetField("tabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).Controls.OfType<TextBox>();

        private object Valoare(string sql, params object[] values)
        {
            using (var connection = globalShare.GetDataConnectionServer())
            {
                var cmd = new FbCommand(sql, connection);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The screen's own dataset; Linii and the loading checks read its tables.
        /// </summary>
        private global::BaseLine.Datasets.DS_Data Date => Camp<global::BaseLine.Datasets.DS_Data>("ds_Data");
        /// <summary>
        /// The screen's current receipt: its order id, client and invoice number.
        /// </summary>
        private Bon Bon => Camp<Bon>("_bon");
        private object Control(string nume) => Camp(nume);

        /// <summary>Types into the search box and presses Enter, as the cashier does.</summary>
        private List<string> Cauta(string text, string camp = "cod_bare", string cantitate = "1")
        {
            // The search field is a global setting, so each call sets it again; the quantity is
            // typed before the text, because the search uses it for the article it finds.
            ConfigGlobal.default_search_field = camp;
            ((Control)Control("txt_Cantitate")).Text = cantitate;
            ((Control)Control("txt_CautaArticol")).Text = text;
            // Enter is passed to the KeyPress handler itself, as a keystroke would be; the result
            // is the dialogs the search raised.
            return Dialog(() => Apel("txt_CautaArticol_KeyPress", Control("txt_CautaArticol"), new KeyPressEventArgs('\r')));
        }

        /// <summary>
        /// Deleted rows are skipped because reading a deleted row's fields throws. Each line reads
        /// name, quantity with up to three decimals and total with two, for example "Branza la kg
        /// 2.25 67.50".
        /// </summary>
        private IEnumerable<string> Linii() => Date.COMENZI_DETALII.Where(r => r.RowState != DataRowState.Deleted).Select(r => r.DENUMIRE_ARTICOL.Trim() + " " + r.CANTITATE.ToString("0.###") + " " + r.TOTAL.ToString("0.00"));

        /// <summary>
        /// Starts a new receipt and requires that it raised no dialog.
        /// </summary>
        private void BonNou() => Assert.Empty(Dialog(() => Apel("vistaButton_BonNou_Click", null, EventArgs.Empty)));

        [Fact]
        public void OpensWithPaymentMethodsReceiptsGroupsWarehousesAndArticles()
        {
            // The screen must be the fixture's MDI child, opened with no dialog except the log-in,
            // and have loaded article 00010, the two groups added in the constructor and warehouse
            // 0001.
            Assert.True(Ecran.Visible);
            Assert.Same(_f.Main, Ecran.MdiParent);
            Assert.Empty(_f.Mesaje);
            Assert.Contains(Date.ARTICOLE, a => a.COD.Trim() == "00010");
            Assert.Equal(new[] { "01", "02" }, Date.ARTICOLE_GRUPE.Select(g => g.COD.Trim()).OrderBy(c => c));
            Assert.Contains(Date.GESTIUNI_SETARI, g => g.COD_GESTIUNE.Trim() == "0001");
        }

        [Fact]
        public void NewReceiptSellsByBarcodeCodePluScaleAndName()
        {
            // A barcode search adds bread at 5.00 and already saves an order in state "D".
            BonNou();
            Assert.Empty(Cauta("5940000000011"));
            Assert.Equal(new[] { "Paine alba 1 5.00" }, Linii());
            int id = Bon.IdComanda;
            Assert.Equal("D", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id));
            // By code with quantity 2: 2 × 6.00 = 12.00. The PLU search and the weighed barcode
            // both reach article 00010, which ends as a single line of 2.25 kg at 30, 67.50; the
            // saved total is 5 + 12 + 67.5 = 84.5.
            Assert.Empty(Cauta("00002", "cod", "2"));
            Assert.Empty(Cauta("123", "cod_plu"));
            Assert.Empty(Cauta("2000123012506"));
            Assert.Equal(new[] { "Paine alba 1 5.00", "Apa minerala 2L 2 12.00", "Branza la kg 2.25 67.50" }, Linii());
            Assert.Equal(84.5m, Valoare("SELECT total FROM comenzi WHERE id=@p0", id));
            // An unknown barcode raises no dialog and leaves the three lines as they were.
            Assert.Empty(Cauta("9999999999999"));
            Assert.Equal(3, Linii().Count());
            // A name search fills the screen's article list, read back through its binding source:
            // only the cheese matches.
            Assert.Empty(Cauta("branza", "denumire"));
            Assert.Equal(new[] { "Branza la kg" }, Camp<BindingSource>("bs_Articole").Cast<DataRowView>().Select(r => r["denumire"].ToString()));
        }

        /// <summary>
        /// Sets the current row of the receipt grid, the line the line buttons act on.
        /// </summary>
        private void Linia(int index) => Camp<BindingSource>("bs_ComenziDetalii").Position = index;
        /// <summary>
        /// Calls a button handler and ignores the dialog texts, so each dialog gets the default
        /// answer.
        /// </summary>
        private void Click(string buton) => Dialog(() => Apel(buton, null, EventArgs.Empty));

        [Fact]
        public void QuantityModifyAndDeleteWithinTheRights()
        {
            // With two lines, the first is raised twice and lowered once, 1 → 3 → 2, so 2 × 5 =
            // 10.00.
            BonNou();
            Cauta("5940000000011");
            Cauta("5940000000028");
            Linia(0);
            Click("vistaButton_AdaugaCantitate_Click");
            Click("vistaButton_AdaugaCantitate_Click");
            Click("vistaButton_ScadeCantitate_Click");
            Assert.Equal(new[] { "Paine alba 2 10.00", "Apa minerala 2L 1 6.00" }, Linii());
            // The modify dialog renames the first line and sets quantity 3: 3 × 5 = 15.00, both on
            // the screen and in the saved row.
            Dialog(() => Apel("vistaButton_ModificaArticol_Click", null, EventArgs.Empty), f =>
            {
                if (!(f is global::BaseLine.Forms.Form_ModificaArticol m)) return false;
                m.txt_Cantitate.Text = "3"; m.txt_Denumire.Text = "Paine feliata";
                m.AcceptButton.PerformClick();
                return true;
            });
            Assert.Equal("Paine feliata 3 15.00", Linii().First());
            Assert.Equal(15m, Valoare("SELECT total FROM comenzi_detalii WHERE id_comanda=@p0 AND denumire_articol='Paine feliata'", Bon.IdComanda));
            // the cashier may not cancel a line: the administrator authorises it
            Linia(1);
            // Cancelling asks for a log-in before the confirmation; the answer logs in as
            // administrator, and the question gets the default accept.
            var dialoguri = Dialog(() => Apel("vistaButton_StergeArticol_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin"));
            Assert.Equal(new[] { "Form_Autentificare", "Sigur doriti sa anulati acest articol?" }, dialoguri);
            // The cancelled line stays saved with anulat 1, read as a short, while the order total
            // drops from 21 to 15.
            Assert.Equal(1, (int)(short)Valoare("SELECT anulat FROM comenzi_detalii WHERE id_comanda=@p0 AND cod_articol='00002'", Bon.IdComanda));
            Assert.Equal(15m, Valoare("SELECT total FROM comenzi WHERE id=@p0", Bon.IdComanda));
        }

        /// <summary>Opens the discount dialog and fills it: on the line or the total, percent or value.</summary>
        private List<string> Discount(string valoare, bool articol, bool procent, string autorizeaza = "admin") => Dialog(() => Apel("vistaButton_RA_Click", null, EventArgs.Empty), f =>
        {
            // The discount form is filled and accepted. Any other form is the log-in, answered as
            // autorizeaza, or, when that is null, cancelled.
            if (f is global::BaseLine.Forms.Form_Discount d)
            {
                (articol ? d.vistaRadioButton_Discount_Articol : d.vistaRadioButton_Discount_Total).Checked = true;
                (procent ? d.vistaRadioButton_Procent : d.vistaRadioButton_Valoare).Checked = true;
                d.txt_Valoare.Text = valoare;
                d.AcceptButton.PerformClick();
                return true;
            }
            if (autorizeaza != null) return SalesScreenFixture.LogIn(autorizeaza, autorizeaza)(f);
            f.CancelButton.PerformClick();
            return true;
        });

        [Fact]
        public void DiscountAndMarkupOnTheLineOrTheTotalInPercentOrValue()
        {
            BonNou();
            Cauta("5940000000011", cantitate: "2");
            Cauta("5940000000028");
            Linia(0);
            // the cashier has neither the discount right nor the one to add a negative line: the administrator gives both
            Assert.Equal(new[] { "Form_Discount", "Form_Autentificare", "Form_Autentificare" }, Discount("10", true, true));
            Linia(1);
            // 1.5 in value on the total adds -1.50; -0.5 adds +0.50, a markup.
            Discount("1.5", false, false);
            Discount("-0.5", false, false);
            // Zero is refused with a message; with no authoriser the log-in is cancelled and no
            // line is added.
            Assert.Equal(new[] { "Form_Discount", "Nu se poate face un discount/adaos cu valoarea 0." }, Discount("0", false, true));
            Assert.Equal(new[] { "Form_Discount", "Form_Autentificare" }, Discount("50", false, true, null));
            // a user who may not give discounts cannot authorise one
            _f.Execute("INSERT INTO ospatari (cod, nume, username, parola, tip) VALUES (32, 'Eva Stornari', 'eva', 'eva', 'User')");
            foreach (var drept in new[] { "Discount", "PROD_VID_ECRAN_CASA_DECUPLARI" })
                _f.Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (32, @p0)", drept);
            Assert.Contains("Nu aveti drepturi suficiente pentru a efectua aceasta operatie.", Discount("2", false, false, "eva"));
            Assert.Equal(new[] { "Paine alba 2 10.00", "Apa minerala 2L 1 6.00", "DISCOUNT -1 -1.00", "DISCOUNT -1 -1.50", "DISCOUNT -1 0.50" }, Linii());
            // 10 + 6 - 1 - 1.5 + 0.5 = 14, the saved order total.
            Assert.Equal(14m, Valoare("SELECT total FROM comenzi WHERE id=@p0", Bon.IdComanda));
            // The percentage line's id_leg points at the first line's id, the line it was given
            // on.
            Assert.Equal(Date.COMENZI_DETALII[0].ID, Valoare("SELECT id_leg FROM comenzi_detalii WHERE id_comanda=@p0 AND total=-1", Bon.IdComanda));
        }

        [Fact]
        public void ClientSearchedChosenAddedModifiedWithDocumentTypeAndCuiOnReceipt()
        {
            BonNou();
            Cauta("5940000000011");
            // The invoice button opens the client panel; KeyUp after setting the text runs the
            // client search, which finds one client for "firma".
            Click("vistaButton_Factura_Click");
            var cauta = (TextBoxBase)Control("richTextBox_CautaClient");
            cauta.Text = "firma";
            Apel("richTextBox_CautaClient_KeyUp", cauta, new KeyEventArgs(Keys.A));
            var clienti = Camp<BindingSource>("bs_Clienti");
            Assert.Equal(new[] { "Firma Client SRL" }, clienti.Cast<DataRowView>().Select(r => r["denumire"].ToString().Trim()));
            var tipDoc = (ControlLibrary2015.ComboBoxes.ComboBoxMultiColumn)Control("cbo_TipDocumentTransfer");
            Assert.Same(tipDoc.DataSource, tipDoc.DataGridViewComboBox.DataSource); // its drop-down lists the document types
            ((ComboBox)Control("cbo_TipDocumentTransfer")).SelectedValue = "C";
            // Accepting client 00003 with document type C saves both on the order and puts the
            // client's fiscal code on the receipt.
            Click("vistaButton_AcceptClient_Click");
            Assert.Equal("00003 C", Valoare("SELECT TRIM(cod_client) || ' ' || tip_doc FROM comenzi WHERE id=@p0", Bon.IdComanda));
            Assert.Equal("RO18547290", Bon.ClientBon.CodFiscal);
            // a new client, then changed
            Click("vistaButton_Factura_Click");
            // An empty search first; the client answer writes the name into the client form's
            // first field and accepts it.
            cauta.Text = ""; Apel("richTextBox_CautaClient_KeyUp", cauta, new KeyEventArgs(Keys.A));
            Func<string, Func<Form, bool>> client = nume => f =>
            {
                if (!(f is global::BaseLine.Forms.Form_AMClient)) return false;
                Campuri(f).First().Text = nume;
                f.AcceptButton.PerformClick();
                return true;
            };
            Dialog(() => Apel("vistaButton_AdaugaClient_Click", null, EventArgs.Empty), client("Client Nou SRL"));
            Dialog(() => Apel("vistaButton_ModificaClient_Click", null, EventArgs.Empty), client("Client Schimbat SRL"));
            // The client added here is the one with code 4, renamed by the modify button.
            Assert.Equal("Client Schimbat SRL", Valoare("SELECT denumire FROM clienti WHERE cod='4'"));
            Click("vistaButton_RenuntClient_Click");
            // CUI on the receipt: the client's fiscal code is offered, a new one becomes a client
            Dialog(() => Apel("AfiseazaFormCuiPeBon"));
            Assert.Equal("00003 C", Valoare("SELECT TRIM(cod_client) || ' ' || tip_doc FROM comenzi WHERE id=@p0", Bon.IdComanda));
            Bon.ClientBon.CodFiscal = "RO14399840";
            // The answer fills the name and returns false, so the form still gets its default
            // accept; the new fiscal code becomes client 5 on the order.
            Dialog(() => Apel("AfiseazaFormCuiPeBon"), f =>
            {
                if (f is global::BaseLine.Forms.Form_CUIPeBon) Campuri(f).ElementAt(1).Text = "Firma Noua SRL";
                return false;
            });
            Assert.Equal("5 C", Valoare("SELECT TRIM(cod_client) || ' ' || tip_doc FROM comenzi WHERE id=@p0", Bon.IdComanda));
        }

        /// <summary>
        /// The only payment row of the given method in the screen's payment table; Single throws if
        /// it is missing or there are several.
        /// </summary>
        private DataRow Plata(string mod) => Camp<global::BaseLine.Datasets.DS_Tables>("ds_Tables").incasari.Cast<DataRow>().Single(r => r["mod_plata"].ToString().Trim() == mod);

        /// <summary>
        /// Contents of the register files in the casa folder that match the mask, such as pos_* or
        /// bon*.
        /// </summary>
        private string[] Fisiere(string masca) => Directory.GetFiles(_f.Casa + "/casa", masca).Select(File.ReadAllText).ToArray();

        [Fact]
        public void PaidInCashAndByCardThroughTheTerminalThenTheFiscalReceipt()
        {
            BonNou();
            Cauta("5940000000011", cantitate: "2");
            Cauta("5940000000028");
            Click("vistaButton_Incasare_Click");
            Plata("NUMERAR")["valoare"] = 5m;
            // The total is 2 × 5 + 6 = 16; with 5 in cash, closing is refused and 11.00 is left to
            // pay.
            Assert.Equal(new[] { "Bonul nu poate fi inchis." + Environment.NewLine + "Mai aveti de incasat 11.00 lei." }, Dialog(() => Apel("vistaButton_AcceptIncasareTiparireBon_Click", null, EventArgs.Empty)));
            Plata("CARD")["valoare"] = 6m;
            var butoane = ((Control)Control("flowLayoutPanel_FastCash")).Controls.Cast<Control>();
            var cash = butoane.FirstOrDefault(b => b.Text == "20.00");
            // The failure message lists the fast cash buttons' texts when 20.00 is not among them.
            Assert.True(cash != null, string.Join(",", butoane.Select(b => b.Text)));
            Apel("vsButton_Click", cash, EventArgs.Empty);
            // The card value is written again after the fast cash click, then the sums are
            // recomputed: 20 cash + 6 card against 16 gives change 10.00.
            Plata("CARD")["valoare"] = 6m;
            Apel("CalculeazaSumeIncasate");
            Assert.Equal("10.00", ((Control)Control("label_RestClient")).Text);
            int id = Bon.IdComanda;
            // Only the terminal's form appears, which Dialog leaves open; the order is then in
            // state "I", with one pos file and one receipt file.
            var dialoguri = Dialog(() => Apel("vistaButton_AcceptIncasareTiparireBon_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "Form_TrimiteSumaLaCard" }, dialoguri);
            Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id));
            Assert.Equal("POS^600", Fisiere("pos_*").Single().Trim());
            // The cash is saved as 10.00, not the 20 handed over: 16 total less the card's 6.
            Assert.Equal("CARD 6.00 NUMERAR 10.00", Valoare("SELECT LIST(TRIM(mod_plata) || ' ' || valoare, ' ') FROM comenzi_incasari WHERE id_comanda=@p0", id));
            var bon = Fisiere("bon*").Single();
            Assert.Contains("S^Paine alba^500^2000", bon);
            Assert.Contains("P^", bon);
            Assert.Equal(1, (int)(short)Valoare("SELECT b_tiparit FROM comenzi WHERE id=@p0", id));
        }

        /// <summary>Chooses the client with the document type on the current receipt, as the client panel does.</summary>
        private void Client(string cod, string tipDoc)
        {
            Click("vistaButton_Factura_Click");
            var clienti = Camp<BindingSource>("bs_Clienti");
            // Find gives the row index for the client code; the document type is set through
            // SelectedValue, as the panel's combo box would set it.
            clienti.Position = clienti.Find("cod", cod);
            ((ComboBox)Control("cbo_TipDocumentTransfer")).SelectedValue = tipDoc;
            Click("vistaButton_AcceptClient_Click");
        }

        /// <summary>Takes the whole total in cash without printing; gives the receipt's id.</summary>
        private int IncaseazaNumerar()
        {
            // The id is read before paying; the first fast cash button is expected to cover the
            // whole total.
            int id = Bon.IdComanda;
            Click("vistaButton_Incasare_Click");
            Apel("vsButton_Click", ((Control)Control("flowLayoutPanel_FastCash")).Controls[0], EventArgs.Empty);
            Click("vistaButton_AcceptIncasare_Click");
            Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id));
            return id;
        }

        private object Saga(string sql, params object[] values)
        {
            // Opens a connection of its own to the company's firma.fdb under the fixture's company
            // folder; values bind in order as @p0 and so on.
            using (var connection = new FbConnection(globalShare.FbServer.GetConnectionString(true, _f.Firma + "/firma.fdb")))
            {
                connection.Open();
                var cmd = new FbCommand(sql, connection);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void InvoiceGeneratedIntoSagaThenShownAndPrinted()
        {
            BonNou();
            Cauta("5940000000011", cantitate: "3");
            // 3 × 5 = 15.00 on the receipt whose id is kept.
            int id0 = Bon.IdComanda;
            // an invoice receipt whose payment is refused: no invoice is asked for
            Client("00003", "");
            Click("vistaButton_Incasare_Click");
            Plata("NUMERAR")["valoare"] = 5m;
            // With 5 in cash, 10.00 is left, so the receipt cannot close.
            Assert.Equal(new[] { "Bonul nu poate fi inchis." + Environment.NewLine + "Mai aveti de incasat 10.00 lei." }, Dialog(() => Apel("vistaButton_AcceptIncasare_Click", null, EventArgs.Empty)));
            Client("00003", "NA");
            // Choosing type NA keeps the same receipt: the saved order and the current one share
            // id0.
            Assert.Equal("00003 NA " + id0, Valoare("SELECT TRIM(cod_client) || ' ' || tip_doc FROM comenzi WHERE id=@p0", id0) + " " + Bon.IdComanda);
            int id = IncaseazaNumerar();
            Assert.Empty(Dialog(((ToolStripItem)Control("toolStripMenuItemCustomText_TiparesteBonComanda")).PerformClick)); // an order ticket first
            var dialoguri = Dialog(() => Clic((Control)Control("vistaButton_GenereazaFactura")));
            Assert.Empty(dialoguri);
            // The generated invoice is in the company database's iesiri with series ML, the
            // receipt's invoice number and total 15, and that number is saved on the order.
            Assert.Equal(15m, Saga("SELECT total FROM iesiri WHERE serie='ML' AND nr=@p0 AND cod_client='00003'", Bon.NrFactura));
            Assert.Equal(Bon.NrFactura, Valoare("SELECT TRIM(nr_factura) FROM comenzi WHERE id=@p0", id));
            Func<bool> factura = () => ((Control)Control("panel_Rapoarte")).Visible && ((Control)Control("panel_RaportFactura")).Visible; // with A4, A5, Personalizat, Refresh
            Assert.False(Asteapta(() => !factura())); // and it stays: the receipt's own change is not read again
            // The printed files are counted before printing; afterwards there must be more, and
            // the newest must name the article.
            var tiparite = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "/Printed");
            int inainte = tiparite.GetFiles().Length;
            Click("vistaButton_TiparesteFactura_Click");
            Assert.Contains("Paine alba", File.ReadAllText(tiparite.GetFiles().OrderBy(f => f.LastWriteTime).Last().FullName));
            Assert.True(tiparite.GetFiles().Length > inainte);
        }

        [Fact]
        public void HistoryReopensAReceiptCancelsASaleAndAPayment()
        {
            // The first receipt is paid; two more are opened, and the last one is used for the
            // cancel attempts.
            BonNou();
            Cauta("5940000000028");
            int id = IncaseazaNumerar();
            BonNou();
            Cauta("5940000000011"); // a later receipt stays open, its button the strip's last
            BonNou();
            Cauta("5940000000011");
            int anulat = Bon.IdComanda;
            // a user who may give discounts but not cancel a receipt cannot authorise it
            _f.Execute("INSERT INTO ospatari (cod, nume, username, parola, tip) VALUES (31, 'Dan Reduceri', 'dan', 'dan', 'User')");
            _f.Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (31, 'UtilizareReduceri')");
            // The user without the right is refused, and the order stays "D"; with the
            // administrator it becomes "A".
            Assert.Contains("Nu aveti drepturi suficiente pentru aceasta operatie.", Dialog(() => Apel("vistaButton_AnuleazaVanzare_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("dan", "dan")));
            Assert.Equal("D", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", anulat));
            Assert.Contains("Form_Autentificare", Dialog(() => Apel("vistaButton_AnuleazaVanzare_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin")));
            Assert.Equal("A", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", anulat));
            Click("vistaButton_IstoricVanzari_Click");
            var istoric = (DataGridView)Control("extendedDataGridView_Istoric");
            // Only the row of the paid receipt is selected in the history grid before it is
            // reopened, and it comes back with its single line.
            var rand = istoric.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["id"].Equals(id));
            istoric.ClearSelection(); rand.Selected = true;
            Dialog(() => Clic((Control)Control("vistaButton_DeschideBon")));
            Assert.Equal(id, Bon.IdComanda);
            Assert.Equal(new[] { "Apa minerala 2L 1 6.00" }, Linii());
            // the payment cancelled by the administrator: the receipt is open again
            Dialog(() => Apel("btn_AnuleazaIncasare_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin"));
            Assert.Equal("D", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id));
            Assert.Equal(0, Convert.ToInt32(Valoare("SELECT count(*) FROM comenzi_incasari WHERE id_comanda=@p0", id)));
        }

        [Fact]
        public void SynchronisesArticlesFromSagaAndCountsTheDrawer()
        {
            // The stock is raised directly in the company database before the screen synchronises.
            Saga("UPDATE articole SET stoc=40 WHERE cod='00002'");
            Click("vistaButton_SincronizeazaArticole_Click");
            Assert.True(Date.ARTICOLE.Single(a => a.COD.Trim() == "00002").STOC <= 40m); // SAGA's stock less what open receipts hold
            // Counting the drawer opens Form_Monetar, which gets the default answer.
            Assert.Equal(new[] { "Form_Monetar" }, Dialog(() => Apel("toolStripMenuItemCustomText_Monetar_Click", null, EventArgs.Empty)));
        }

        [Fact]
        public void ScaleReadOnceAndContinuouslyShownOnThePoleDisplay()
        {
            BonNou();
            // A single read takes 1.250 from the scale file into the quantity box.
            File.WriteAllText(_f.Casa + "/cantar.txt", "1.250");
            Click("vistaButton_CitesteGreutateCantar_Click");
            Assert.Equal(1.25m, decimal.Parse(((Control)Control("txt_Cantitate")).Text));
            // the continuous read: the article scanned, then weighed again and accepted
            var continuu = (CheckBox)Control("vistaCheckBox_CitireContinuaCantar");
            // Continuous reading shows each new weight; after the PLU search, 0.900 kg × 30 =
            // 27.00 RON, and accepting adds the line, hides the panel and unchecks the box.
            Clic(continuu);
            File.WriteAllText(_f.Casa + "/cantar.txt", "0.500");
            Assert.True(Asteapta(() => ((Control)Control("lbl_CantitateCantar")).Text == "0.500 KG"));
            Cauta("123", "cod_plu");
            File.WriteAllText(_f.Casa + "/cantar.txt", "0.900");
            Assert.True(Asteapta(() => ((Control)Control("lbl_TotalProdusCantar")).Text == "27.00 RON"));
            Clic((Control)Control("vistaButton_AcceptCitireCantar"));
            Assert.False(((Control)Control("panel_CitireCantitateCantar")).Visible || continuu.Checked);
            Assert.Equal(new[] { "Branza la kg 0.9 27.00" }, Linii());
            Clic(continuu);
            Clic((Control)Control("vistaButton_RenuntCitireCantar")); // one click leaves it
            Assert.False(((Control)Control("panel_CitireCantitateCantar")).Visible);
            // A typed 0.500 adds to the same line: 0.9 + 0.5 = 1.4 kg, 42.00, and the pole display
            // file shows the article; a zero quantity is refused.
            Cauta("123", "cod_plu", "0.500");
            Assert.Equal(new[] { "Branza la kg 1.4 42.00" }, Linii());
            Assert.Contains("Branza la kg", File.ReadAllText(_f.Casa + "/afisaj.txt"));
            Assert.Equal(new[] { "Nu puteti vinde 0.000 KG din produsul Branza la kg." }, Cauta("123", "cod_plu", "0"));
        }

        [Fact]
        public void ShortcutsLogOffAndExit()
        {
            BonNou();
            Cauta("5940000000011");
            // F5 goes through the form's KeyDown handler and shows the payment panel.
            Dialog(() => Apel("Form_MarketSell_KeyDown", Ecran, new KeyEventArgs(Keys.F5)));
            Assert.True(((Control)Control("panel_Incasare")).Visible);
            // Ctrl+F6, as Mono hands a key to the focused control: the total paid in cash, the receipt printed
            int id = Bon.IdComanda;
            var tasta = typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
            // ProcessCmdKey is protected, so it is invoked through reflection on the search box
            // with an empty Message.
            Dialog(() => tasta.Invoke(Control("txt_CautaArticol"), new object[] { new Message(), Keys.Control | Keys.F6 }));
            Assert.Equal("I", Valoare("SELECT stare_comanda FROM comenzi WHERE id=@p0", id));
            // Logging off shows the log-in form; the administrator logs in, so the current user
            // code becomes "1".
            Dialog(() => Apel("vistaButton_LogOff_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin"));
            Assert.Equal("1", globalShare.currentUser.Cod);
            // Exit closes the sales screen and brings back the main window's menu.
            Dialog(() => Apel("vistaButton_Iesire_Click", null, EventArgs.Empty));
            Assert.Empty(_f.Main.MdiChildren);
            Assert.True(_f.Main.MainMenuStrip.Visible);
        }
    }
}
