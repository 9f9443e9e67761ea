using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SalesScreen
{
    public partial class SalesScreenTests
    {
        /// <summary>Runs the action; gives the receipt files it leaves with the register, removed once read (S7_S8 counts its own).</summary>
        private string[] BonuriTiparite(Action actiune)
        {
            var inainte = Directory.GetFiles(_f.Casa + "/casa", "bon*");
            actiune();
            var noi = Directory.GetFiles(_f.Casa + "/casa", "bon*").Except(inainte).ToArray();
            var texte = noi.Select(File.ReadAllText).ToArray();
            foreach (var f in noi) File.Delete(f);
            return texte;
        }

        [Fact]
        public void S9_AdvancePaidOnTheOrderAndPrintedOnAReceiptOfItsOwn()
        {
            BonNou();
            Cauta("5940000000011", cantitate: "2");
            Assert.Equal(new[] { "Pentru incasa un avans este necesar sa asociati un client cu aceasta vanzare." }, Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty)));
            Client("00003", "C");
            int comanda = Bon.IdComanda;
            Click("vistaButton_Incasare_Click");
            Plata("NUMERAR")["valoare"] = 4m;
            Apel("CalculeazaSumeIncasate");
            // the negative line needs an authorisation: refused, nothing is paid nor printed
            Assert.Empty(BonuriTiparite(() => Assert.Equal(new[] { "Form_Autentificare" }, Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty), f => { f.Close(); return true; }))));
            Assert.Equal(0, Convert.ToInt32(Valoare("SELECT count(*) FROM comenzi_incasari WHERE id_comanda=@p0", comanda)));
            var bon = BonuriTiparite(() => Dialog(() => Apel("vistaButton_IncaseazaAvans_Click", null, EventArgs.Empty), SalesScreenFixture.LogIn("admin", "admin"))).Single();
            Assert.Contains("S^AVANS^400^1000", bon);
            Assert.Contains("P^0^400", bon);
            Assert.NotEqual(comanda, Bon.IdComanda);
            Assert.Equal(new[] { "AVANS 1 4.00" }, Linii());
            Assert.Equal("AVANS -1.000 6.00 NUMERAR 4.00", Valoare("SELECT TRIM(d.denumire_articol) || ' ' || d.cantitate || ' ' || c.total || ' ' || TRIM(i.mod_plata) || ' ' || i.valoare FROM comenzi c JOIN comenzi_detalii d ON d.id_comanda=c.id AND d.cantitate<0 JOIN comenzi_incasari i ON i.id_comanda=c.id WHERE c.id=@p0", comanda));
            Assert.Equal("4.00 1", Valoare("SELECT c.total || ' ' || d.b_tiparit FROM comenzi c JOIN comenzi_detalii d ON d.id_comanda=c.id WHERE c.id=@p0", Bon.IdComanda));
        }
    }
}
