/*
 * Tests line-level actions on a receipt. Cancelling a line marks it anulat and lowers the total. A
 * barcode typed into the quantity box sells that article when the box is left. A receipt whose
 * only article is named DISCOUNT is refused an order ticket.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void RemovesALineFromTheReceipt()
        {
            PeEcran(f =>
            {
                Scaneaza(f, "5941234567890");
                // The scale-label line for A2 is the one just added, and it is the line the delete
                // below cancels.
                Scaneaza(f, "2100123012503");
                int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                decimal total = (decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id);
                Assert.Equal(new[] { "Sigur doriti sa anulati acest articol?" }, Apasa(f, "vistaButton_StergeArticol_Click"));
                // The line is marked anulat rather than removed, and the total drops by its 25,
                // that is 1.25 kg at 20 a kg.
                Assert.Equal(1, Convert.ToInt32(Valoare("SELECT anulat FROM comenzi_detalii WHERE cod_articol='A2' AND id_comanda=@p0", id)));
                Assert.Equal(total - 25m, Valoare("SELECT total FROM comenzi WHERE id=@p0", id));
            });
        }

        [Fact]
        public void SellsTheArticleWhoseBarcodeWasScannedIntoTheQuantityBox()
        {
            _db.Execute("UPDATE articole SET cod_bare=5941234567899 WHERE cod='A1'"); // a valid EAN-13
            _db.Execute("UPDATE comenzi SET stare_comanda='A' WHERE stare_comanda='D'"); // earlier tests' receipts closed: at most 8 may be open
            PeEcran(f =>
            {
                var cantitate = Camp<Control>(f, "txt_Cantitate");
                cantitate.Text = "5941234567899";
                // Leaving the box is simulated by invoking the protected Control.OnLeave; no
                // message may appear.
                Assert.Empty(Raspunde(() => typeof(Control).GetMethod("OnLeave", Toate).Invoke(cantitate, new object[] { EventArgs.Empty })));
                // Once the code in the box is sold as one unit, the box is reset to the default
                // quantity.
                Assert.Equal("1.000", cantitate.Text);
                Assert.Equal("A1 1.000", Valoare("SELECT list(cod_articol||' '||cantitate) FROM comenzi_detalii WHERE id_comanda=(SELECT max(id_comanda) FROM comenzi_detalii)"));
            });
        }

        [Fact]
        public void PrintsNoOrderTicketForAReceiptOfDiscountsOnly()
        {
            _db.Execute("UPDATE articole SET denumire='DISCOUNT' WHERE cod='A1'"); // the next test's set-up names it back
            _db.Execute("UPDATE comenzi SET stare_comanda='A' WHERE stare_comanda='D'"); // earlier tests' receipts closed: at most 8 may be open
            PeEcran(f =>
            {
                Scaneaza(f, "5941234567890");
                // With A1 named DISCOUNT the receipt counts as having no article, so the order
                // ticket is refused.
                Assert.Equal(new[] { "Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat." }, Apasa(f, "vistaButton_TiparesteBonComanda_Click"));
            });
        }
    }
}
