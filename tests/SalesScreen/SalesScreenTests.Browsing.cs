using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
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

        [Fact]
        public void S2_SwitchesBetweenOpenReceiptsOnTheStripAndFromTheListOfAll()
        {
            BonNou();
            Cauta("5940000000011");
            int primul = Bon.IdComanda;
            BonNou();
            Cauta("5940000000028");
            int alDoilea = Bon.IdComanda;
            var buton = ((Control)Control("flowLayoutPanel_BonuriDeschise")).Controls.OfType<global::BaseLine.UserControls.VistaButtonBon>().Single(b => b.IDComanda == primul);
            Assert.Empty(Dialog(buton.PerformClick));
            Assert.Equal(new[] { "Paine alba 1 5.00" }, Linii());
            // the list of all open receipts, in a popup: a click on a row opens that receipt and closes the list
            Click("vistaButton_BonuriDeschise_Click");
            var popup = ((System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                .Select(w => w.Target as ToolStripDropDown).Single(d => d != null && d.GetType().Name == "Popup" && d.Visible);
            var lista = ((ToolStripControlHost)popup.Items[0]).Control.Controls.OfType<DataGridView>().Single();
            var clic = typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            int rand = lista.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["id"].Equals(alDoilea)).Index;
            Assert.Empty(Dialog(() => clic.Invoke(lista, new object[] { new DataGridViewCellEventArgs(0, rand) })));
            Assert.False(popup.Visible);
            Assert.Equal(alDoilea, Bon.IdComanda);
            Assert.Equal(new[] { "Apa minerala 2L 1 6.00" }, Linii());
        }

        [Fact]
        public void S11_OrderTicketShownThenPrinted()
        {
            BonNou();
            var bonComanda = (ToolStripItem)Control("toolStripMenuItemCustomText_TiparesteBonComanda");
            Assert.Equal(new[] { "Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat." }, Dialog(bonComanda.PerformClick));
            Cauta("5940000000011", cantitate: "2");
            Assert.Empty(Dialog(bonComanda.PerformClick));
            Assert.True(((Control)Control("panel_Rapoarte")).Visible);
            var raport = ((global::BaseLine.UserControls.PrintPreviewControlEx)Camp<ControlLibrary2015.TabControls.CustomUserControl.TabControlCustom>("tabControlCustom_Rapoarte").TabPages[0].Controls[0]).Raport;
            Assert.Contains("Paine alba", raport.GetText());
            var tiparite = new System.IO.DirectoryInfo("/tmp/MarketLinePrinter");
            int inainte = tiparite.Exists ? tiparite.GetFiles().Length : 0;
            Assert.Empty(Dialog(() => Apel("vistaButton_TiparesteDocument_Click", null, EventArgs.Empty)));
            Assert.True(Asteapta(() => tiparite.Exists && tiparite.GetFiles().Length > inainte));
        }
    }
}
