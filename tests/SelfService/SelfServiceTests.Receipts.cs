using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MarketLine.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        private static string[] Linii(Form_SelfService f) => Camp<BindingSource>(f, "bs_ComenziDetalii").Cast<DataRowView>().Select(r => r["denumire_articol"].ToString().Trim()).ToArray();

        [Fact]
        public void SwitchesBetweenOpenReceiptsAndReprintsAPrintedOneFromTheHistory()
        {
            PeCasa(cale => PeEcran(f =>
            {
                Scaneaza(f, "2100123012503");
                int x = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                Assert.Empty(Apasa(f, "vistaButton_BonNou_Click"));
                Assert.Empty(Apasa(f, "vistaButton_BonNou_Click")); // twice: the new receipt not yet written is taken again
                Scaneaza(f, "5941234567890");
                Scaneaza(f, "2100123012503");
                Assert.Equal(new[] { "Apa plata", "Branza" }, Linii(f));
                var linii = Camp<DataGridView>(f, "extendedDataGridView_ArticoleVandute"); // its last line clicked
                linii.CurrentCell = linii.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                var bonuri = Camp<ContextMenuStrip>(f, "contextMenuStrip_Bonuri");
                Apasa(f, "vistaButton_Bonuri_Click");
                Assert.True(bonuri.Visible);
                Raspunde(() => bonuri.Items.Cast<ToolStripItem>().Single(i => i.Tag.ToString() == x.ToString()).PerformClick());
                Assert.Equal(new[] { "Branza" }, Linii(f));

                Apasa(f, "vistaButton_Incasare_Click");
                Apasa(f, "vistaButton_AcceptIncasare_Click");
                Apasa(f, "vistaButton_TiparesteBon_Click");
                File.Delete(Path.Combine(cale, "bon.txt"));
                Apasa(f, "vistaButton_IstoricVanzari_Click");
                var istoric = Camp<DataGridView>(f, "extendedDataGridView_Istoric");
                istoric.ClearSelection();
                istoric.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(((DataRowView)r.DataBoundItem)["id"]) == x).Selected = true;
                Apasa(f, "vistaButton_DeschideBon_Click");
                Assert.Equal(new[] { "Bonul a fost deja tiparit.\nDoriti sa-l retipariti?" }, Apasa(f, "vistaButton_TiparesteBon_Click").Select(m => m.Replace("\r", "")));
                Assert.Contains("S^Branza^2000", File.ReadAllText(Path.Combine(cale, "bon.txt")));
            }));
        }
    }
}
