using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SalesScreen
{
    public partial class SalesScreenTests
    {
        /// <summary>Pumps the screen's messages until the condition holds (at most five seconds).</summary>
        private static bool Asteapta(Func<bool> conditie)
        {
            for (int i = 0; i < 100 && !conditie(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            return conditie();
        }

        [Fact]
        public void S18_AReceiptChangedByAnotherTerminalIsReread()
        {
            BonNou();
            Cauta("5940000000011");
            Assert.True(Asteapta(() => (int)Camp("localEvents") == 0)); // the screen's own sale came back as an event and is skipped
            // another terminal changes the quantity of the line, as its sales screen does: the line, then the receipt's total
            using (var conexiune = globalShare.GetDataConnectionServer())
            using (var tranzactie = conexiune.BeginTransaction())
            {
                foreach (var sql in new[] { "UPDATE comenzi_detalii SET cantitate=3, valoare=12.61, valoare_tva=2.39, total=15 WHERE id_comanda=@id", "UPDATE comenzi SET valoare=12.61, valoare_tva=2.39, total=15 WHERE id=@id" })
                {
                    var comanda = new FbCommand(sql, conexiune, tranzactie);
                    comanda.Parameters.AddWithValue("@id", Bon.IdComanda);
                    comanda.ExecuteNonQuery();
                }
                tranzactie.Commit();
            }
            Assert.True(Asteapta(() => Linii().SequenceEqual(new[] { "Paine alba 3 15.00" })), string.Join(",", Linii()));
        }
    }
}
