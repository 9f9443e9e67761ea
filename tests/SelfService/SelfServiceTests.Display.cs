/*
 * Checks that, with the customer display setting on, scanning one article shows it on the customer
 * display window with its 5.00 RON total. The change panel appears only once payment starts, and
 * global.frmDisplayClient is null after the screen closes.
 */
using MarketLine.Classes;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void ShowsTheReceiptOnTheCustomerDisplayWindowUntilTheScreenCloses()
        {
            // The setting is global, so finally turns it off again for the other tests.
            Setari.ShowDisplayClient = true;
            try
            {
                PeEcran(f =>
                {
                    Scaneaza(f, "5941234567890");
                    var d = global.frmDisplayClient;
                    Assert.True(d.Visible);
                    Assert.Equal(1, d.extendedDataGridView_ArticoleVandute.Rows.Count);
                    Assert.Equal("5.00 RON", d.label_TotalPlata.Text);
                    Assert.False(d.panel_Rest.Visible);
                    Apasa(f, "vistaButton_Incasare_Click");
                    Assert.True(d.panel_Rest.Visible); // the change due shows while the payment is taken
                });
                Assert.Null(global.frmDisplayClient);
            }
            finally { Setari.ShowDisplayClient = false; }
        }
    }
}
