using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void TheMenuItemAsksForTheSagaCompanyThenOpensTheScreen()
        {
            string firma = "/tmp/marketline_saga_" + Guid.NewGuid().ToString("N"), cale = Setari.CaleFirmaSaga;
            Porneste();
            try
            {
                Setari.CaleFirmaSaga = "";
                Assert.Equal(new[] { "Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul." }, Apasa(_main, "toolStripMenuItem_SelfService_Click"));
                Assert.Empty(_main.MdiChildren);
                Process.Start("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/SAGA/create_firma.sh " + firma).WaitForExit();
                Setari.CaleFirmaSaga = firma;
                Assert.Empty(Apasa(_main, "toolStripMenuItem_SelfService_Click"));
                _main.MdiChildren.OfType<Form_SelfService>().Single().Close();
            }
            finally
            {
                _main.Dispose();
                Setari.CaleFirmaSaga = cale; globalShare.firmaSaga = null;
                FbConnection.ClearAllPools();
                if (Directory.Exists(firma))
                {
                    FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true, firma + "/firma.fdb"));
                    Directory.Delete(firma, true);
                }
            }
        }
    }
}
