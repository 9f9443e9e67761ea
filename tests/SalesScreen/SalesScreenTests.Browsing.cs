/*
 * Drives the sales screen through its browsing paths. These are a receipt rewritten in the
 * database by another terminal and reread, switching between open receipts on the strip and in the
 * popup list, and the order ticket shown and printed. They also cover the eight-receipt limit,
 * tiles by group, warehouse and page, the article list, panel widths and the customer display.
 * Asteapta pumps messages while the screen catches up, AltTerminal writes straight to the server
 * database, and Clic, Butoane and Texte stand in for the mouse and read the panels. Tests that
 * change global settings or shared rows put them back in a finally block.
 */
using BaseLine.Classes;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.RadioButtons;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SalesScreen
{
    public partial class SalesScreenTests
    {
        /// <summary>Pumps the screen's messages until the condition holds (at most five seconds).</summary>
        private static bool Asteapta(Func<bool> conditie)
        {
            // At most 100 rounds of 50 ms, about five seconds; DoEvents lets the screen's timers
            // and handlers run between checks, and the condition is asked once more so the result
            // reflects the last state.
            for (int i = 0; i < 100 && !conditie(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            return conditie();
        }

        /// <summary>Another terminal changes the quantity of the receipt's line as its sales screen does: the line, then the receipt's total.</summary>
        private static void AltTerminal(int idBon, int cantitate)
        {
            // Both updates commit in one transaction on a connection of its own, so the screen
            // never reads the line without the matching receipt total.
            using (var conexiune = globalShare.GetDataConnectionServer())
            using (var tranzactie = conexiune.BeginTransaction())
            {
                // Totals are written as 5 per unit: quantity 3 gives 15, the 15.00 the first test
                // then expects.
                foreach (var sql in new[] { "UPDATE comenzi_detalii SET cantitate=@c, total=5*@c WHERE id_comanda=@id", "UPDATE comenzi SET total=5*@c WHERE id=@id" })
                {
                    var comanda = new FbCommand(sql, conexiune, tranzactie);
                    comanda.Parameters.AddWithValue("@c", cantitate);
                    comanda.Parameters.AddWithValue("@id", idBon);
                    comanda.ExecuteNonQuery();
                }
                tranzactie.Commit();
            }
        }

        [Fact]
        public void AReceiptChangedByAnotherTerminalIsReread()
        {
            BonNou();
            Cauta("5940000000011");
            int id = Bon.IdComanda;
            Assert.True(Asteapta(() => (int)Camp("localEvents") == 0)); // the screen's own sale came back as an event and is skipped
            AltTerminal(id, 3);
            // On a timeout the message lists the lines the screen holds.
            Assert.True(Asteapta(() => Linii().SequenceEqual(new[] { "Paine alba 3 15.00" })), string.Join(",", Linii()));
            // a screen opened anew (a new log-in) on that receipt: the first change from elsewhere shows too
            EcranNou();
            // The receipt is reopened from its strip button, found by its IDComanda.
            Dialog(((Control)Control("flowLayoutPanel_BonuriDeschise")).Controls.OfType<global::BaseLine.UserControls.VistaButtonBon>().Single(b => b.IDComanda == id).PerformClick);
            AltTerminal(id, 4);
            // Quantity 4 at 5 each gives 20.00.
            Assert.True(Asteapta(() => Linii().SequenceEqual(new[] { "Paine alba 4 20.00" })), string.Join(",", Linii()));
        }

        [Fact]
        public void SwitchesBetweenOpenReceiptsOnTheStripAndFromTheListOfAll()
        {
            BonNou();
            Cauta("5940000000011");
            int primul = Bon.IdComanda;
            BonNou();
            // The second receipt gets four lines: two by barcode, one by PLU "123" and one by code
            // "00012", the four names the popup check expects at the end.
            Cauta("5940000000028");
            Cauta("5940000000011");
            Cauta("123", "cod_plu");
            Cauta("00012", "cod");
            int alDoilea = Bon.IdComanda;
            // its last line clicked, then the receipt of one line
            var linii = (DataGridView)Control("extendedDataGridView_ArticoleVandute");
            // Row 3 is the last of four; the first receipt has a single line, and switching to it
            // must show no box.
            linii.CurrentCell = linii.Rows[3].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            var buton = ((Control)Control("flowLayoutPanel_BonuriDeschise")).Controls.OfType<global::BaseLine.UserControls.VistaButtonBon>().Single(b => b.IDComanda == primul);
            Assert.Empty(Dialog(() => Clic(buton)));
            Assert.Equal(new[] { "Paine alba 1 5.00" }, Linii());
            // the list of all open receipts, in a popup: a click on a row opens that receipt and closes the list
            Click("vistaButton_BonuriDeschise_Click");
            // The popup is found through ToolStripManager's private static list of weak references
            // to tool strips: exactly one live, visible drop-down whose type is named Popup.
            var popup = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                .Select(w => w.Target as ToolStripDropDown).Single(d => d != null && d.GetType().Name == "Popup" && d.Visible);
            var lista = ((ToolStripControlHost)popup.Items[0]).Control.Controls.OfType<DataGridView>().Single();
            // OnCellClick raises CellClick as a mouse click on a cell would.
            var clic = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The row is found by its bound id, not by position, so the list's order does not
            // matter.
            int rand = lista.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["id"].Equals(alDoilea)).Index;
            Assert.Empty(Dialog(() => clic.Invoke(lista, new object[] { new DataGridViewCellEventArgs(0, rand) })));
            Assert.False(popup.Visible);
            Assert.Equal(alDoilea, Bon.IdComanda);
            Assert.Equal(new[] { "Apa minerala 2L 1 6.00", "Paine alba 1 5.00", "Branza la kg 1 30.00", "Punga 1 0.50" }, Linii());
        }

        [Fact]
        public void OrderTicketShownThenPrinted()
        {
            BonNou();
            var bonComanda = (ToolStripItem)Control("toolStripMenuItemCustomText_TiparesteBonComanda");
            // With no line on the receipt, the ticket is refused with this message.
            Assert.Equal(new[] { "Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat." }, Dialog(bonComanda.PerformClick));
            Cauta("5940000000011", cantitate: "2");
            Assert.Empty(Dialog(bonComanda.PerformClick));
            Assert.True(((Control)Control("panel_Rapoarte")).Visible);
            // The report behind the first tab's preview control, read as plain text.
            var raport = ((global::BaseLine.UserControls.PrintPreviewControlEx)Camp<ControlLibrary2015.TabControls.CustomUserControl.TabControlCustom>("tabControlCustom_Rapoarte").TabPages[0].Controls[0]).Raport;
            Assert.Contains("Paine alba", raport.GetText());
            var tiparite = new System.IO.DirectoryInfo("/tmp/MarketLinePrinter");
            // Files are counted before printing; a count that grows proves a new print, and
            // Asteapta allows for it arriving later.
            int inainte = tiparite.Exists ? tiparite.GetFiles().Length : 0;
            Assert.Empty(Dialog(() => Apel("vistaButton_TiparesteDocument_Click", null, EventArgs.Empty)));
            Assert.True(Asteapta(() => tiparite.Exists && tiparite.GetFiles().Length > inainte));
        }

        [Fact]
        public void NoOrderTicketForAReceiptLeftWithADiscountOnly()
        {
            BonNou();
            Cauta("5940000000011");
            Discount("1", false, false);
            Linia(0);
            Dialog(() => Clic((Control)Control("vistaButton_StergeArticol")), SalesScreenFixture.LogIn("admin", "admin"));
            Assert.Equal(new[] { "Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat." }, Dialog(((ToolStripItem)Control("toolStripMenuItemCustomText_TiparesteBonComanda")).PerformClick));
        }

        [Fact]
        public void AtEightOpenReceiptsANewOneFreesThePaidFirst()
        {
            var banda = (Control)Control("flowLayoutPanel_BonuriDeschise");
            // Receipts are opened, each with one line, until the strip holds eight buttons.
            while (banda.Controls.Count < 8) { BonNou(); Cauta("5940000000011"); }
            // The limit applies only with BonuriNelimitate off; it is a global setting, turned
            // back on in finally.
            ConfigGlobal.BonuriNelimitate = false;
            try
            {
                // The first receipt is opened, sold again and paid in cash; its id is kept to
                // check that its button leaves the strip when a new receipt is asked for.
                Assert.Empty(Dialog(() => Clic(banda.Controls[0])));
                Cauta("5940000000011");
                int platit = IncaseazaNumerar();
                Assert.Empty(Dialog(() => Clic((Control)Control("vistaButton_BonNou"))));
                Assert.DoesNotContain(banda.Controls.OfType<global::BaseLine.UserControls.VistaButtonBon>(), b => b.IDComanda == platit);
            }
            finally { ConfigGlobal.BonuriNelimitate = true; }
        }

        /// <summary>Clicks as the mouse does: the left button pressed on the control (which takes the capture, as a press does), then released there.</summary>
        internal static void Clic(Control control)
        {
            // A press takes the mouse capture, so it is set before OnMouseDown and OnMouseUp run,
            // both with the left button at 5,5.
            control.Capture = true;
            foreach (var pas in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(pas, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        private List<Control> Butoane(string panou) => ((Control)Control(panou)).Controls.Cast<Control>().ToList();

        /// <summary>
        /// Only the first line of each button's text, trimmed, is compared.
        /// </summary>
        private string[] Texte(string panou) => Butoane(panou).Select(b => b.Text.Split('\n')[0].Trim()).ToArray();

        [Fact]
        public void BrowsesGroupsWarehousesPagesListAndTilesThenSellsFromATile()
        {
            // Tile size is global; it is restored, and the warehouse and article added here are
            // deleted, in finally.
            var marime = ConfigGlobal.SetariGeneraleArticol.Size;
            try
            {
                _f.Execute("INSERT INTO gestiuni_setari (cod_gestiune, denumire_gestiune) VALUES ('0002', 'Depozit')");
                // Faina sits in warehouse 0002 and group 01 at 4 with VAT, which later shows on
                // the receipt as "Faina 1 4.00".
                _f.Execute("INSERT INTO articole (cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret, pret_tva, cont_ven, stoc, cod_grupa) VALUES ('00013', '0002', 'Depozit', 'Faina', 'KG', 9, 3.6697, 4, '707', 10, '01')");
                ConfigGlobal.SetariGeneraleArticol.Size = new System.Drawing.Size(400, 200); // big tiles: a few on a page
                Apel("CitesteNomenclatoare"); // the screen reads the new warehouse and article
                Apel("CitesteArticoleFirebird", true);
                BonNou();
                Click("vistaButton_Cauta_Click"); // the empty search shows the tiles of every group and article
                Assert.Equal(new[] { "Bauturi", "Panificatie" }, Texte("flowLayoutPanel_GrupeGestiuni"));
                var pagini = Butoane("flowLayoutPanel_Pagini").OfType<VistaRadioButton>().ToList();
                // Tiles of 400×200 leave room for few on a page, so more than one page button is
                // expected; the message lists the tiles seen.
                Assert.True(pagini.Count > 1, string.Join(",", Texte("flowLayoutPanel_Articole")));
                var prima = Texte("flowLayoutPanel_Articole");
                pagini[1].PerformClick();
                // Page 2 shares no tile with page 1.
                Assert.Empty(prima.Intersect(Texte("flowLayoutPanel_Articole")));
                Action inainte = () => Butoane("flowLayoutPanel_Pagini").OfType<VistaButton>().Last().PerformClick(); // the chevron to the next page
                inainte();
                var ultima = Texte("flowLayoutPanel_Articole");
                inainte(); // past the last page it stays there
                Assert.Equal(ultima, Texte("flowLayoutPanel_Articole"));
                // back to the receipt, then a name that fits one page: its tiles on page 1
                Clic((Control)Control("vistaButton_ReturnArticole"));
                // No box is expected; "ain" matches both Faina and Paine alba, within one page.
                Assert.Empty(Cauta("ain", "denumire"));
                Assert.Equal(new[] { "Faina", "Paine alba" }, Texte("flowLayoutPanel_Articole"));
                ((Control)Control("txt_CautaArticol")).Text = "";
                ((VistaRadioButton)Butoane("flowLayoutPanel_GrupeGestiuni").Single(b => b.Text == "Panificatie")).PerformClick();
                Assert.Equal(new[] { "Branza la kg", "Faina" }, Texte("flowLayoutPanel_Articole"));
                // the warehouses: the one chosen keeps its articles of the group
                ((VistaRadioButton)Control("vistaRadioButton_ViewGestiune")).PerformClick();
                Assert.Equal(new[] { "Depozit", "Magazin" }, Texte("flowLayoutPanel_GrupeGestiuni"));
                ((VistaRadioButton)Butoane("flowLayoutPanel_GrupeGestiuni").Single(b => b.Text == "Depozit")).PerformClick();
                // Within the Depozit warehouse only Faina is left, and clicking its tile sells
                // one.
                Assert.Equal(new[] { "Faina" }, Texte("flowLayoutPanel_Articole"));
                Clic(Butoane("flowLayoutPanel_Articole").Single());
                Assert.Equal(new[] { "Faina 1 4.00" }, Linii());
                // back to the groups: the buttons the panel leaves are disposed
                var gestiune = Butoane("flowLayoutPanel_GrupeGestiuni").First();
                ((VistaRadioButton)Control("vistaRadioButton_ViewGrupa")).PerformClick();
                // The warehouse button, taken before the switch, must be disposed once it leaves
                // the panel.
                Assert.True(gestiune.IsDisposed);
                // the list: another group chosen in its combo, the article sold from the list
                Click("vistaButton_Cauta_Click");
                ((VistaButton)Control("vistaButton_ChangeViewArticole")).PerformClick();
                Assert.True(((Control)Control("panel_ArticoleListView")).Visible);
                var grupe = (ComboBox)Control("cbo_Grupe");
                grupe.SelectedValue = "02";
                // Setting SelectedValue in code does not raise SelectionChangeCommitted, so the
                // protected raiser is invoked as a user's choice would invoke it.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grupe, new object[] { EventArgs.Empty });
                var lista = Camp<BindingSource>("bs_Articole");
                // Sorted, so the check does not depend on the list's order.
                Assert.Equal(new[] { "Apa minerala 2L", "Punga", "Suc epuizat" }, lista.Cast<DataRowView>().Select(r => r["denumire"].ToString()).OrderBy(d => d));
                lista.Position = lista.Find("denumire", "Apa minerala 2L");
                Assert.Empty(Dialog(() => Apel("vistaButton_Vinde_Click", null, EventArgs.Empty)));
                // The list sells into the same receipt, after the Faina sold from the tile.
                Assert.Equal(new[] { "Faina 1 4.00", "Apa minerala 2L 1 6.00" }, Linii());
            }
            finally
            {
                ConfigGlobal.SetariGeneraleArticol.Size = marime;
                _f.Execute("DELETE FROM articole WHERE cod='00013'");
                _f.Execute("DELETE FROM gestiuni_setari WHERE cod_gestiune='0002'");
            }
        }

        [Fact]
        public void AGroupsSearchKeepsToTheGroupAndAnEmptyQuantitySellsNothing()
        {
            BonNou();
            Click("vistaButton_Cauta_Click");
            Clic(Butoane("flowLayoutPanel_GrupeGestiuni").Single(b => b.Text == "Bauturi"));
            ((Control)Control("txt_CautaArticol")).Text = "123"; // the PLU of a cheese of the other group
            // The search stays inside Bauturi, so the list is empty.
            Assert.Empty(Camp<BindingSource>("bs_Articole"));
            ((Control)Control("txt_CautaArticol")).Text = "apa";
            ((VistaButton)Control("vistaButton_ChangeViewArticole")).PerformClick();
            ((Control)Control("txt_Cantitate")).Text = "";
            // With the quantity box empty, Vinde shows no box and adds no line.
            Assert.Empty(Dialog(() => Clic((Control)Control("vistaButton_Vinde"))));
            Assert.Empty(Linii());
            ((VistaButton)Control("vistaButton_ChangeViewArticole")).PerformClick(); // a tile clicked with the box empty
            // The tile click with the empty quantity runs through Dialog so any box it raises is
            // handled.
            Dialog(() => Clic(Butoane("flowLayoutPanel_Articole").First()));
        }

        [Fact]
        public void SwitchesBetweenReceiptAndTilesKeepTheGridWidthAndTheTilesInSight()
        {
            BonNou();
            var grila = (Control)Control("extendedDataGridView_ArticoleVandute");
            var panou = (Control)Control("panel_MainArticole");
            var articole = (Control)Control("flowLayoutPanel_Articole");
            // The receipt grid's width before the switches; three rounds catch a width that drifts
            // a little each time.
            int latime = grila.Width;
            for (int i = 0; i < 3; i++)
            {
                Clic((Control)Control("vistaButton_CautaArticole"));
                // the rows of tiles are sized to the panel's display rectangle: it stays in sight
                Assert.True(panou.RectangleToScreen(panou.ClientRectangle).Contains(articole.RectangleToScreen(articole.DisplayRectangle)), articole.Width + " > " + panou.Width);
                Clic((Control)Control("vistaButton_ReturnArticole"));
                // Each return to the receipt must give the grid back its first width.
                Assert.Equal(latime, grila.Width);
            }
            Apel("Form_MarketSell_KeyDown", Ecran, new KeyEventArgs(Keys.F8)); // the history fills the screen's panel too
            // The history panel must be as wide as panel_MAIN's client area.
            Assert.Equal(((Control)Control("panel_MAIN")).ClientSize.Width, ((Control)Control("panel_IstoricVanzari")).Width);
        }

        [Fact]
        public void TheCustomerDisplayWindowShowsTheReceipt()
        {
            // Settings.Default is shared; finally turns the display off, closes its window and
            // clears the static reference so later tests start without one.
            var setari = global::BaseLine.Properties.Settings.Default;
            try
            {
                setari.ShowDisplayClient = true;
                BonNou();
                // 2 × 5.00 gives the 10.00 the display's total must show.
                Cauta("5940000000011", cantitate: "2");
                var afisaj = global::MarketLine.Classes.global.frmDisplayClient;
                Assert.True(afisaj.Visible);
                Assert.Equal(new[] { "Paine alba" }, afisaj.extendedDataGridView_ArticoleVandute.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["denumire_articol"].ToString()));
                Assert.Contains("10.00", afisaj.label_TotalPlata.Text);
                Click("vistaButton_Incasare_Click"); // the payment: the client sees what is paid and the change
                // The cash row is set on the data, not typed in the grid, so the sums are
                // recalculated by calling CalculeazaSumeIncasate; 20 paid on 10 leaves 10.00
                // change.
                Plata("NUMERAR")["valoare"] = 20m;
                Apel("CalculeazaSumeIncasate");
                Assert.True(afisaj.panel_Incasat.Visible);
                Assert.Equal("10.00", afisaj.lbl_Rest.Text);
            }
            finally
            {
                setari.ShowDisplayClient = false;
                global::MarketLine.Classes.global.frmDisplayClient?.Close();
                global::MarketLine.Classes.global.frmDisplayClient = null;
            }
        }
    }
}
