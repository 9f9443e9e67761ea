/*
 * Tests logging off from the screen with a receipt open. Another operator who lacks the screen's
 * right is logged in and sent to the administration, and the articles are reloaded. A second run
 * checks that the exit button, given RightAppClose, also returns to the administration.
 */
using BaseLine.Classes;
using System;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        [Fact]
        public void LogsOffToTheNextOperatorAndExitsToTheAdministrationWithTheRight()
        {
            // Operator 3 of type User; Raspunde answers the log-in with ion as both name and
            // password.
            _db.Execute("UPDATE OR INSERT INTO ospatari (cod, nume, username, parola, tip) VALUES (3, 'Ion', 'ion', 'ion', 'User') MATCHING (cod)");
            try
            {
                PeEcran(f =>
                {
                    Scaneaza(f, "5941234567890");
                    // The log-in that follows log-off is answered with ion instead of admin.
                    Raspunde(() => f.GetType().GetMethod("vistaButton_LogOff_Click", Toate).Invoke(f, new object[] { null, EventArgs.Empty }), "ion");
                    Assert.Equal("3", globalShare.currentUser.Cod); // an operator without the sales screen's right gets the administration
                    Assert.Empty(_main.MdiChildren);
                    Assert.True(_main.MainMenuStrip.Visible);
                    Assert.Equal(2, Camp<global::BaseLine.Datasets.DS_Data>(f, "ds_Data").ARTICOLE.Count); // the articles read again, once each
                });
                // The right is given to operator 1, the admin who opens the next screen.
                _db.Execute("INSERT INTO ospatari_drepturi (cod_ospatar, drept) VALUES (1, 'RightAppClose')");
                PeEcran(f =>
                {
                    Apasa(f, "vistaButton_Iesire_Click");
                    Assert.Empty(_main.MdiChildren);
                    Assert.True(_main.MainMenuStrip.Visible);
                });
            }
            finally { _db.Execute("DELETE FROM ospatari WHERE cod=3"); _db.Execute("DELETE FROM ospatari_drepturi WHERE drept='RightAppClose'"); }
        }
    }
}
