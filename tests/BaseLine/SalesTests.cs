/*
 * Checks the sales-side rules: weighed-goods barcodes, the SGR packaging line of an article, the
 * client's discount, and the groups and warehouses an operator may use. SalesTests works only on
 * rows of an in-memory DS_Data. SalesDatabaseTests shares a BaseLineDatabase fixture; its
 * constructor runs before each test and writes its rows with UPDATE OR INSERT ... MATCHING, so
 * repeated runs keep one copy of each row.
 */
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.DATABASES;
using System.Data;
using System.Linq;
using Xunit;

namespace MarketLine.Tests.BaseLine
{
    /// <summary>The rules the sales screens rest on: scale barcodes, the client's price, the SGR packaging.</summary>
    public class SalesTests
    {
        [Fact]
        public void ScaleBarcodeCarriesPluAndWeight()
        {
            // Worked example: 2100123012503 gives PLU 00123, and the quantity parses as 1250,
            // which divided by 1000 is 1.25.
            var cod = new BarCodeScales("2100123012503");
            Assert.Equal("00123", cod.PluCode);
            Assert.Equal(1.25m, decimal.Parse(cod.Cantitate) / 1000);

            // The same digits except the last one, which breaks the EAN-13 check digit (the valid
            // digit is 3), so the whole code is rejected and both parts come back empty.
            var gresit = new BarCodeScales("2100123012505");
            Assert.Equal("", gresit.BarCode);
            Assert.Equal("", gresit.PluCode);
        }

        [Fact]
        public void SgrPackagingIsTheLinkedLineOrTheArticleListsPackaging()
        {
            var ds = new DS_Data();
            var apa = ds.ARTICOLE.NewARTICOLERow();
            apa.COD = "A1"; apa.DENUMIRE = "Apa"; apa.COD_SGR = "SGR1"; apa.DEN_TIP = "Marfuri";
            var ambalaj = ds.ARTICOLE.NewARTICOLERow();
            ambalaj.COD = "SGR1"; ambalaj.DENUMIRE = "Garantie SGR"; ambalaj.DEN_TIP = "Ambalaje SGR"; ambalaj.PRET_TVA = 0.5m;
            ds.ARTICOLE.Rows.Add(apa);
            ds.ARTICOLE.Rows.Add(ambalaj);
            var linie = ds.COMENZI_DETALII.NewCOMENZI_DETALIIRow();
            // With id_sgr at -1 no packaging row is linked, so GetAmbalajSGR builds a new line
            // from the article whose code is A1's COD_SGR. That line keeps ID -1 and, being
            // packaging itself, has no packaging of its own.
            linie.ID = 1; linie.COD_ARTICOL = "A1"; linie.DENUMIRE_ARTICOL = "Apa"; linie.CANTITATE = 2; linie.id_sgr = -1;
            ds.COMENZI_DETALII.Rows.Add(linie);

            var nou = ArticolVandut.FromDataRow(linie, true).GetAmbalajSGR();
            Assert.Equal("SGR1", nou.Cod);
            Assert.Equal(-1, nou.ID);
            Assert.True(nou.IsAmbalajSGR);
            Assert.Null(nou.GetAmbalajSGR());

            var linieSgr = ds.COMENZI_DETALII.NewCOMENZI_DETALIIRow();
            linieSgr.ID = 5; linieSgr.COD_ARTICOL = "SGR1"; linieSgr.DENUMIRE_ARTICOL = "Garantie SGR"; linieSgr.DENUMIRE_TIP = "Ambalaje SGR"; linieSgr.CANTITATE = 2;
            ds.COMENZI_DETALII.Rows.Add(linieSgr);
            // Once id_sgr points at the ID of an existing line, that line is returned instead of a
            // new one.
            linie.id_sgr = 5;
            Assert.Equal(5, ArticolVandut.FromDataRow(linie, true).GetAmbalajSGR().ID);
        }
    }

    public class SalesDatabaseTests : IClassFixture<BaseLineDatabase>
    {
        public SalesDatabaseTests(BaseLineDatabase db)
        {
            global::BaseLine.Properties.Settings.Default.DatabasePath = db.Path;
            globalShare.FbServer = null;
            // Operator code 1 is the code the exclusion rows below name.
            globalShare.currentUser = new User(TipUser.Administrator) { Cod = "1" };
            db.Execute("UPDATE OR INSERT INTO clienti (cod, denumire, discount) VALUES ('C1', 'Client fidel', 10) MATCHING (cod)");
            db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES ('01', 'Bauturi') MATCHING (cod)");
            db.Execute("UPDATE OR INSERT INTO articole_grupe (cod, denumire) VALUES ('02', 'Tutun') MATCHING (cod)");
            // A row here takes group 02 away from operator 1's list, as the last test checks; the
            // row for warehouse G2 below does the same for warehouses.
            db.Execute("UPDATE OR INSERT INTO ospatari_grupe (cod_ospatar, cod_grupa) VALUES (1, '02') MATCHING (cod_ospatar, cod_grupa)");
            db.Execute("UPDATE OR INSERT INTO gestiuni_setari (cod_gestiune, denumire_gestiune) VALUES ('G1', 'Magazin') MATCHING (cod_gestiune)");
            db.Execute("UPDATE OR INSERT INTO gestiuni_setari (cod_gestiune, denumire_gestiune) VALUES ('G2', 'Depozit') MATCHING (cod_gestiune)");
            db.Execute("UPDATE OR INSERT INTO ospatari_gestiuni (cod_ospatar, cod_gestiune) VALUES (1, 'G2') MATCHING (cod_ospatar, cod_gestiune)");
        }

        [Fact]
        public void ReceiptClientsDiscountComesOffTheCataloguePrice()
        {
            var client = new Client { Cod = "C1" };
            client.GetData();
            var articol = new ArticolVandut("A1", "Apa") { Pret_TVA = 10m, Tva = 19 };
            articol.GetPret(client);
            // Worked example: 10 less client C1's 10% discount is 9 with VAT, and without VAT 9 /
            // 1.19 = 7.56302..., kept to four decimals as 7.5630.
            Assert.Equal(9m, articol.Pret_TVA);
            Assert.Equal(7.5630m, articol.Pret);

            var discount = new ArticolVandut("", "DISCOUNT") { Pret_TVA = 5m, Tva = 19 };
            discount.GetPret(client);
            // The line named DISCOUNT, which has no article code, keeps its price, so the client's
            // discount is not applied to it.
            Assert.Equal(5m, discount.Pret_TVA);
        }

        [Fact]
        public void OperatorSeesOnlyTheGroupsAndWarehousesNotExcluded()
        {
            var ds = new DS_Data();
            // Merge fills the typed tables with what the two reads return for the current user, so
            // the assertions see only that user's rows.
            ds.ARTICOLE_GRUPE.Merge(DATA.GetGrupeUserCurent());
            ds.GESTIUNI_SETARI.Merge(DATA.GetGestiuniUserCurent());
            Assert.Equal(new[] { "01" }, ds.ARTICOLE_GRUPE.Select(r => r.COD.Trim()));
            Assert.Equal(new[] { "G1" }, ds.GESTIUNI_SETARI.Select(r => r.COD_GESTIUNE.Trim()));
        }
    }
}
