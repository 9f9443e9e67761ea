/*
 * Tests how the self-service screen pages through article tiles and groups. The global tile size
 * is enlarged so that a page holds one tile. Page buttons and group buttons then change which tile
 * is visible, and a tile click sells its article. A group with thirty subgroups is paged through
 * to its end. The other two cases check that an unknown code shows the tile panel when no group
 * exists, and that selling from the list with an empty quantity adds no line.
 */
using BaseLine.Classes;
using ControlLibrary2015.RadioButtons;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void BrowsesPagesAndGroupsOfTilesAndSellsATile()
        {
            // A2 is moved into its own group 02 so that group holds a single tile; the
            // constructor's UPDATE OR INSERT puts it back in group 01 for the next test.
            _db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES ('02', 'Lactate') MATCHING (cod)");
            _db.Execute("UPDATE articole SET cod_grupa='02' WHERE cod='A2'");
            // a group with more subgroups than a page holds
            _db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES ('03', 'Dulciuri') MATCHING (cod)");
            // Thirty codes from 03.01 to 03.30; the two-digit numbers make the sorted list of seen
            // codes come back in exactly this order.
            var subgrupe = Enumerable.Range(1, 30).Select(i => "03." + i.ToString("00")).ToList();
            foreach (var cod in subgrupe)
                _db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES (@p0, @p0) MATCHING (cod)", cod);
            // The tile size is global and shared with later tests, so it is saved here and put
            // back in finally.
            var marime = ConfigGlobal.SetariGeneraleArticol.Size;
            ConfigGlobal.SetariGeneraleArticol.Size = new Size(700, 400); // one tile a page
            try
            {
                PeEcran(f =>
                {
                    Apasa(f, "vistaButton_Articole_Click");
                    Control grupe = Camp<Control>(f, "flowLayoutPanel_Grupe"), articole = Camp<Control>(f, "flowLayoutPanel_Articole"), pagini = Camp<Control>(f, "flowLayoutPanel_Pagini");
                    // Reads the visible tiles as the first line of each tile's text, joined by |;
                    // with one tile a page this gives a single article name.
                    Func<string> tile = () => string.Join("|", articole.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Text.Split('\n')[0]));
                    Assert.Equal("Apa plata", tile());
                    // Page 1 of all articles shows A1 and page 2 shows A2.
                    Raspunde(() => pagini.Controls.OfType<VistaRadioButton>().Single(p => p.Text == "2").PerformClick());
                    Assert.Equal("Branza", tile());
                    // Group tags may carry padding, hence the Trim before comparing with 02.
                    Raspunde(() => grupe.Controls.OfType<VistaRadioButton>().Single(c => c.Tag.ToString().Trim() == "02").PerformClick());
                    Assert.Equal("Branza", tile());
                    Assert.DoesNotContain(pagini.Controls.Cast<Control>(), p => p.Text == "2"); // the group's one page
                    // Clicking the visible tile sells one unit into the open receipt; the LIST
                    // aggregate reads that receipt's lines as code and quantity.
                    Raspunde(() => SalesScreen.SalesScreenTests.Clic(articole.Controls.Cast<Control>().First(c => c.Visible)));
                    Assert.Equal("A2 1.000", Valoare("SELECT list(cod_articol||' '||cantitate) FROM comenzi_detalii WHERE id_comanda=(SELECT max(id_comanda) FROM comenzi_detalii)"));
                    // paged forward, each subgroup is shown once, and the buttons a page leaves are disposed
                    Raspunde(() => SalesScreen.SalesScreenTests.Clic(grupe.Controls.OfType<VistaRadioButton>().Single(c => c.Tag.ToString().Trim() == "03")));
                    var vazute = new List<string>();
                    Control primul = null;
                    // pagina holds the page seen before each click on the last button, which moves
                    // to the next page. The loop ends when a click leaves currentPageGrupe
                    // unchanged, on the last page. It needs a non-zero page once group 03 is open,
                    // or the body never runs and the assertion fails on an empty list.
                    for (int pagina = 0; pagina != Camp<int>(f, "currentPageGrupe");)
                    {
                        pagina = Camp<int>(f, "currentPageGrupe");
                        // The up button back to the parent group is left out of what was seen.
                        var butoane = grupe.Controls.OfType<VistaRadioButton>().Where(c => c.Tag.ToString() != "up").ToList();
                        // Only the first page's first button is kept, to check below that paging
                        // away disposed it.
                        primul = primul ?? butoane[0];
                        vazute.AddRange(butoane.Select(c => c.Tag.ToString().Trim()));
                        Raspunde(() => SalesScreen.SalesScreenTests.Clic(grupe.Controls[grupe.Controls.Count - 1]));
                    }
                    // Sorted, the seen codes must equal the thirty created ones exactly, so a
                    // subgroup shown twice or skipped fails the test.
                    Assert.Equal(subgrupe, vazute.OrderBy(c => c));
                    Assert.True(primul.IsDisposed);
                });
            }
            finally
            {
                // Puts the size back and removes group 03 with its subgroups, which the
                // constructor does not reset.
                ConfigGlobal.SetariGeneraleArticol.Size = marime;
                _db.Execute("DELETE FROM articole_grupe WHERE cod STARTING WITH '03'");
            }
        }

        [Fact]
        public void AnUnknownBarcodeShowsTheTilesWhileTheDatabaseHasNoGroups()
        {
            _db.Execute("DELETE FROM articole_grupe"); // a new installation: the articles synchronised from SAGA, no group, no receipt open
            // Open receipts are closed so the screen can open a new one; the constructor adds
            // group 01 back for later tests.
            _db.Execute("UPDATE comenzi SET stare_comanda='A' WHERE stare_comanda='D'");
            PeEcran(f =>
            {
                Scaneaza(f, "5940000000007");
                Assert.True(Camp<Control>(f, "panel_ArticoleButtonView").Visible);
            });
        }

        [Fact]
        public void SellingFromTheListWithAnEmptyQuantitySellsNothing()
        {
            PeEcran(f =>
            {
                Apasa(f, "vistaButton_Articole_Click");
                Raspunde(() => SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaButton_ListView")));
                // The line count is taken before selling, so the assertion compares with the
                // database as it stood.
                object linii = Valoare("SELECT count(*) FROM comenzi_detalii");
                Camp<Control>(f, "txt_Cantitate").Text = "";
                // With the quantity box emptied, the sell button must add no line.
                Raspunde(() => SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaButton_Vinde")));
                Assert.Equal(linii, Valoare("SELECT count(*) FROM comenzi_detalii"));
            });
        }
    }
}
