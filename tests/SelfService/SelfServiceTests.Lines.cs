using System;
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
                Scaneaza(f, "2100123012503");
                int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                decimal total = (decimal)Valoare("SELECT total FROM comenzi WHERE id=@p0", id);
                Assert.Equal(new[] { "Sigur doriti sa anulati acest articol?" }, Apasa(f, "vistaButton_StergeArticol_Click"));
                Assert.Equal(1, Convert.ToInt32(Valoare("SELECT anulat FROM comenzi_detalii WHERE cod_articol='A2' AND id_comanda=@p0", id)));
                Assert.Equal(total - 25m, Valoare("SELECT total FROM comenzi WHERE id=@p0", id));
            });
        }
    }
}
