/*
 * Drives the sales screen's payment paths and checks the register's output files and the
 * comenzi_incasari rows. It covers meal vouchers with the rest in cash, a reprint from the
 * history, a storno paid in cash in quick payment, and an advance printed on a receipt of its own.
 * It also covers articles without a code sold when a value-only warehouse exists. BonuriTiparite
 * clears the register's bon files around an action and returns what it wrote, EcranNou reopens the
 * screen so it reads what its Load reads, and Da answers question boxes for Dialog. Settings and
 * rows a test changes are set back for the tests after it.
 */
using BaseLine.Classes;
using MarketLine.Forms;
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SalesScreen
{
    public partial class SalesScreenTests
    {
        /// <summary>Runs the action; gives the receipt files it leaves with the register (one name each), removed once read (PaidInCashAndByCardThroughTheTerminalThenTheFiscalReceipt counts its own).</summary>
        private string[] BonuriTiparite(Action actiune)
        {
            Func<string[]> bonuri = () => Directory.GetFiles(_f.Casa + "/casa", "bon*");
            // Old files are deleted first so only the action's receipts are read, and again after
            // so the next call starts empty.
            foreach (var f in bonuri()) File.Delete(f);
            actiune();
            var texte = bonuri().Select(File.ReadAllText).ToArray();
            foreach (var f in bonuri()) File.Delete(f);
            return texte;
        }

        /// <summary>Opens the sales screen again as the log-in does, so that it reads what its Load reads.</summary>
        private void EcranNou()
        {
            // Every MDI child is closed and disposed inside Dialog, so boxes raised while closing
            // are handled.
            Dialog(() => { foreach (Form e in _f.Main.MdiChildren) { e.Close(); e.Dispose(); } });
            Assert.Empty(Dialog(() => globalShare.UserAuthentication.LogIn(User.LogIn("ana", "ana", out _))));
        }

        /// <summary>Answers a question box with its first button (Da / OK).</summary>
        private static bool Da(Form f)
        {
            // Returning false leaves forms other than a message box to the caller.
            if (!(f is ControlLibrary2015.Forms.Form_MessageBox)) return false;
            f.DialogResult = DialogResult.Yes;
            return true;
        }

        [Fact]
        public void MealVouchersWithTheRestInCash()
        {
            // Two voucher values: 7.5 and 10.
            global::BaseLine.Properties.Settings.Default.BonuriValorice = "7.5;10"; // Administrare / Tichete
            BonNou();
            Cauta("5940000000011", cantitate: "2");
            Cauta("5940000000028");
            Client("00003", ""); // an invoice, made once the sale is paid
            int id = Bon.IdComanda;
            Click("vistaButton_Incasare_Click");
            Clic((Control)Control("vistaButton_RenuntIncasare")); // Renunt leaves the payment
            Assert.False(((Control)Control("panel_Incasare")).Visible);
            Click("vistaButton_Incasare_Click");
            var plati = (DataGridView)Control("extendedDataGridView_Incasari");
            int coloana = ((DataGridViewColumn)Control("Column_ModPlata")).Index;
            // The payment-mode cell of the BONURI row, used to open the voucher chooser.
            var tichete = new DataGridViewCellEventArgs(coloana, plati.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[coloana].Value.ToString() == "BONURI").Index);
            // numar(n) sets the voucher count to n and accepts; with 0 the accept is refused with
            // a message, and the chooser is then cancelled.
            Func<decimal, Func<Form, bool>> numar = n => f =>
            {
                if (!(f is global::BaseLine.Forms.Form_AlegeTichete)) return false;
                f.Controls[0].Controls[0].Controls.OfType<NumericUpDown>().Single().Value = n;
                f.AcceptButton.PerformClick();
                if (n == 0) f.CancelButton.PerformClick();
                return true;
            };
            var gresit = Dialog(() => Apel("extendedDataGridView_Incasari_CellClick", plati, tichete), numar(0));
            decimal nimic = (decimal)Plata("BONURI")["valoare"];
            Dialog(() => Apel("extendedDataGridView_Incasari_CellClick", plati, tichete), numar(1));
            // Reset before the asserts, so a failing check does not leave voucher values for other
            // tests.
            global::BaseLine.Properties.Settings.Default.BonuriValorice = ""; // as the menu tests find it
            Assert.Equal(new[] { "Form_AlegeTichete", "Introduceti numarul si valoarea tichetelor." }, gresit);
            Assert.Equal(0m, nimic);
            // The total is 2 × 5.00 + 6.00 = 16.00; one voucher of 7.50 leaves 8.50 in cash.
            Assert.Equal(8.5m, Plata("NUMERAR")["valoare"]);
            var bon = BonuriTiparite(() => Dialog(() => Apel("vistaButton_AcceptIncasareTiparireBon_Click", null, EventArgs.Empty))).Single();
            // The two payments appear in the register file as 750 and 850, their sums without the
            // decimal point.
            Assert.Contains("P^1^750", bon);
            Assert.Contains("P^0^850", bon);
            Assert.NotEqual("", Bon.NrFactura);
            // Each payment row is one entry, and the voucher's row explains it as "1 tichete x
            // 7.50".
            Assert.Equal("BONURI 7.50 1 tichete x 7.50 | NUMERAR 8.50 ", Valoare("SELECT LIST(TRIM(mod_plata) || ' ' || valoare || ' ' || explicatie, ' | ') FROM comenzi_incasari WHERE id_comanda=@p0", id));
        }

        [Fact]
        public void ReprintFromTheHistoryAndStornoCashOutInQuickPayment()
        {
            BonNou();
            Assert.Empty(Cauta("5940000000011"));
            Assert.Equal(new[] { "Paine alba 1 5.00" }, Linii());
            int id = IncaseazaNumerar();
            // The first print of the paid receipt, after its confirmation, kept to compare with
            // the reprint.
            var bon = BonuriTiparite(() => Assert.Equal(new[] { "Sunteti sigur ca doriti sa tipariti bonul?" }, Dialog(() => Apel("vistaButton_TiparesteBon_Click", null, EventArgs.Empty)))).Single();
            Click("vistaButton_IstoricVanzari_Click");
            var istoric = (DataGridView)Control("extendedDataGridView_Istoric");
            istoric.ClearSelection();
            // The paid receipt's row is selected by its id before it is opened from the history.
            istoric.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["id"].Equals(id)).Selected = true;
            Click("vistaButton_DeschideBon_Click");
            // the reprint refused, then asked for
            Assert.Empty(BonuriTiparite(() => Dialog(() => Apel("vistaButton_TiparesteBon_Click", null, EventArgs.Empty), f => { f.CancelButton.PerformClick(); return true; })));
            // Accepting reprints exactly the first receipt's text.
            Assert.Equal(new[] { bon }, BonuriTiparite(() => Dialog(() => Apel("vistaButton_TiparesteBon_Click", null, EventArgs.Empty), Da)));
            // quick payment, as Load sets it when rapid.txt lies beside the program (a file there would reach every test
            // process on the machine): a storno receipt paid in cash takes the sum out of the drawer
            typeof(Form_MarketSell).GetField("rapid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ecran, true);
            BonNou();
            ((Control)Control("txt_Cantitate")).Text = "-1";
            ((Control)Control("txt_CautaArticol")).Text = "5940000000011";
            // Quantity -1 makes a storno line; the administrator log-in answers its authorisation.
            Dialog(() => Apel("txt_CautaArticol_KeyPress", Control("txt_CautaArticol"), new KeyPressEventArgs('\r')), SalesScreenFixture.LogIn("admin", "admin"));
            int storno = Bon.IdComanda;
            Assert.Equal(new[] { "In cazul operatiei de stornare trebuie sa alegeti clientul." }, Dialog(() => Apel("vistaButton_Incasare_Click", null, EventArgs.Empty)));
            Client("00003", "C");
            // In the quick payment form NUMERAR is selected and its now active button clicked; any
            // other box is answered with Da.
            var dialoguri = Dialog(() => Apel("vistaButton_Incasare_Click", null, EventArgs.Empty), f =>
            {
                if (!(f is global::BaseLine.Forms.Form_IncasareRapida)) return Da(f);
                f.Controls[0].Controls[0].Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().Single(b => b.Text == "NUMERAR").Select();
                ((Button)f.ActiveControl).PerformClick();
                return true;
            });
            Assert.Equal(new[] { "Form_IncasareRapida", "Doriti scoaterea sumei din sertarul casei de marcat?" }, dialoguri);
            Assert.Equal("I NUMERAR -5.00", Valoare("SELECT c.stare_comanda || ' ' || TRIM(i.mod_plata) || ' ' || i.valoare FROM comenzi c JOIN comenzi_incasari i ON i.id_comanda=c.id WHERE c.id=@p0", storno));
            // The register's cash-out file holds the 5.00 as 500; it is deleted so later tests do
            // not read it.
            Assert.Equal("O^500", File.ReadAllText(_f.Casa + "/casa/cashout.txt").Trim());
            File.Delete(_f.Casa + "/casa/cashout.txt");
        }

        [Fact]
        public void AdvancePaidOnTheOrderAndPrintedOnAReceiptOfItsOwn()
        {
            BonNou();
            Cauta("5940000000011", cantitate: "2");
            // An advance needs a client, so it is refused first.
            Assert.Equal(new[] { "Pentru incasa un avans este necesar sa asociati un client cu aceasta vanzare." }, Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty)));
            Client("00003", "C");
            int comanda = Bon.IdComanda;
            Click("vistaButton_Incasare_Click");
            // 4 of the 10.00 is paid in cash.
            Plata("NUMERAR")["valoare"] = 4m;
            Apel("CalculeazaSumeIncasate");
            // the negative line needs an authorisation: refused, nothing is paid nor printed
            Assert.Empty(BonuriTiparite(() => Assert.Equal(new[] { "Form_Autentificare" }, Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty), f => { f.Close(); return true; }))));
            Assert.Equal(0, Convert.ToInt32(Valoare("SELECT count(*) FROM comenzi_incasari WHERE id_comanda=@p0", comanda)));
            // With the administrator log-in the advance goes through and one receipt file is
            // written.
            var bon = BonuriTiparite(() => Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin"))).Single();
            // The file holds 400 and 1000 beside AVANS, matching the 4.00 advance on the 10.00
            // order.
            Assert.Contains("S^AVANS^400^1000", bon);
            Assert.Contains("P^0^400", bon);
            // The screen moves to the new receipt that carries the advance.
            Assert.NotEqual(comanda, Bon.IdComanda);
            Assert.Equal(new[] { "AVANS 1 4.00" }, Linii());
            // The order keeps a negative AVANS line, its total drops from 10.00 to 6.00, and the
            // 4.00 is recorded as cash.
            Assert.Equal("AVANS -1.000 6.00 NUMERAR 4.00", Valoare("SELECT TRIM(d.denumire_articol) || ' ' || d.cantitate || ' ' || c.total || ' ' || TRIM(i.mod_plata) || ' ' || i.valoare FROM comenzi c JOIN comenzi_detalii d ON d.id_comanda=c.id AND d.cantitate<0 JOIN comenzi_incasari i ON i.id_comanda=c.id WHERE c.id=@p0", comanda));
            // The advance receipt totals 4.00 and its line is marked b_tiparit 1.
            Assert.Equal("4.00 1", Valoare("SELECT c.total || ' ' || d.b_tiparit FROM comenzi c JOIN comenzi_detalii d ON d.id_comanda=c.id WHERE c.id=@p0", Bon.IdComanda));
        }

        [Fact]
        public void FreeArticlesSoldWhenAValueOnlyWarehouseExists()
        {
            _f.Execute("INSERT INTO gestiuni_gv (cod_gestiune, denumire_gestiune) VALUES ('0009', 'Magazin valoric')");
            // The reopened screen's Load reads the value-only warehouse row, which is then deleted
            // so later screens do not see it.
            try { EcranNou(); }
            finally { _f.Execute("DELETE FROM gestiuni_gv"); }
            var valoric = (CheckBox)Control("vistaCheckBox_GlobalValoric");
            Assert.True(valoric.Visible);
            BonNou();
            valoric.Checked = true;
            var articole = (Control)Control("multiColumnComboboxEx_ArticoleGlobalValoric");
            // pret(text) types the VAT price and accepts, or cancels the edit form when text is
            // null.
            Func<string, Func<Form, bool>> pret = text => f =>
            {
                if (!(f is global::BaseLine.Forms.Form_ModificaArticol m)) return false;
                if (text == null) { m.CancelButton.PerformClick(); return true; }
                m.txt_PretTva.Text = text;
                m.AcceptButton.PerformClick();
                return true;
            };
            Func<string, string, List<string>> scrie = (denumire, text) =>
            {
                articole.Text = denumire;
                return Dialog(() => Apel("multiColumnComboboxEx_ArticoleGlobalValoric_KeyDown", articole, new KeyEventArgs(Keys.Enter)), pret(text));
            };
            Assert.Equal(new[] { "Form_ModificaArticol" }, scrie("Flori", "12"));
            // Cancelled, so no line is added for Gresit.
            Assert.Equal(new[] { "Form_ModificaArticol" }, scrie("Gresit", null));
            Assert.Equal(new[] { "Flori 1 12.00" }, Linii());
            var lista = Camp<BindingSource>("bs_ArticoleGlobalValoric");
            Assert.Equal(-1, lista.Find("denumire_articol", "Gresit")); // the cancelled one is not offered
            lista.Position = lista.Find("denumire_articol", "Flori");
            // A click in the Vinde column of the Flori row sells it once more at its 12.00.
            Apel("extendedDataGridView5_CellContentClick", null, new DataGridViewCellEventArgs(((DataGridViewColumn)Control("Column_Vinde")).Index, lista.Position));
            Assert.Equal(new[] { "Flori 1 12.00", "Flori 1 12.00" }, Linii());
            // Both lines have no article code and sum to 24.00.
            Assert.Equal("2 24.00", Valoare("SELECT count(*) || ' ' || sum(total) FROM comenzi_detalii WHERE id_comanda=@p0 AND cod_articol='' AND denumire_articol='Flori'", Bon.IdComanda));
        }
    }
}
