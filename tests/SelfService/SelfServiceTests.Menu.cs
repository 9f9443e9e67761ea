/*
 * Checks that the main menu item refuses to open the screen while no company path is set, and
 * opens exactly one self-service window once a real company folder is given.
 */
using MarketLine.Forms;
using System.Linq;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void TheMenuItemAsksForTheSagaCompanyThenOpensTheScreen()
        {
            PeFirmaSaga(firma =>
            {
                Porneste();
                try
                {
                    // An empty company path must show this message and leave no child window.
                    Setari.CaleFirmaSaga = "";
                    Assert.Equal(new[] { "Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul." }, Apasa(_main, "toolStripMenuItem_SelfService_Click"));
                    Assert.Empty(_main.MdiChildren);
                    Setari.CaleFirmaSaga = firma;
                    Assert.Empty(Apasa(_main, "toolStripMenuItem_SelfService_Click"));
                    _main.MdiChildren.OfType<Form_SelfService>().Single().Close();
                }
                finally { _main.Dispose(); }
            });
        }
    }
}
