/*
 * Tests switching between two open receipts through the receipts menu, and reprinting from the
 * sales history. Linii reads the displayed lines, Totaluri reads each menu entry's total, and
 * Alege opens the menu and clicks an entry with simulated mouse events. After one receipt is paid
 * by Ctrl+F6 and the other is paid and printed, the latter is reopened from the history and
 * printed again after a confirmation.
 */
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
        /// <summary>
        /// Article names of the current receipt's lines, trimmed, in binding order.
        /// </summary>
        private static string[] Linii(Form_SelfService f) => Camp<BindingSource>(f, "bs_ComenziDetalii").Cast<DataRowView>().Select(r => r["denumire_articol"].ToString().Trim()).ToArray();

        /// <summary>
        /// For each receipt id, the total text of the menu entry whose Tag is that id; Single fails
        /// if an id has no entry or more than one.
        /// </summary>
        private static string[] Totaluri(Form_SelfService f, params int[] bonuri) => bonuri.Select(id => Camp<ContextMenuStrip>(f, "contextMenuStrip_Bonuri").Items.OfType<ControlLibrary2015.Menus.ToolStripMenuItemCustomText>().Single(i => i.Tag.ToString() == id.ToString()).TextCustom.Text).ToArray();

        /// <summary>The receipts list opened by its button, and the receipt's entry clicked, as the operator does.</summary>
        private static void Alege(Form_SelfService f, int id)
        {
            SalesScreen.SalesScreenTests.Clic(Camp<Control>(f, "vistaButton_Bonuri"));
            var bonuri = Camp<ContextMenuStrip>(f, "contextMenuStrip_Bonuri");
            Assert.True(bonuri.Visible);
            var bon = bonuri.Items.Cast<ToolStripItem>().Single(i => i.Tag.ToString() == id.ToString());
            // A point five pixels inside the item's bounds, so the events land on that entry.
            var mouse = new MouseEventArgs(MouseButtons.Left, 1, bon.Bounds.X + 5, bon.Bounds.Y + 5, 0);
            // The protected ToolStrip handlers are called in the order a real click produces, with
            // Raspunde answering any dialog.
            Raspunde(() => { foreach (var pas in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" }) typeof(ToolStrip).GetMethod(pas, Toate).Invoke(bonuri, new object[] { mouse }); });
        }

        [Fact]
        public void SwitchesBetweenOpenReceiptsAndReprintsAPrintedOneFromTheHistory()
        {
            PeCasa(cale => PeEcran(f =>
            {
                // Receipt x starts with the scale-label line for A2, 1.250 kg at 20, so 25.00.
                Scaneaza(f, "2100123012503");
                int x = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                Assert.Empty(Apasa(f, "vistaButton_BonNou_Click"));
                Assert.Empty(Apasa(f, "vistaButton_BonNou_Click")); // twice: the new receipt not yet written is taken again
                Scaneaza(f, "5941234567890");
                Scaneaza(f, "2100123012503");
                Assert.Equal(new[] { "Apa plata", "Branza" }, Linii(f));
                int y = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                var linii = Camp<DataGridView>(f, "extendedDataGridView_ArticoleVandute"); // its last line clicked
                // The current cell is set to the first visible cell of the second line.
                linii.CurrentCell = linii.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Alege(f, x);
                Assert.Equal(new[] { "Branza" }, Linii(f));
                Assert.Equal(new[] { "25.00 RON", "30.00 RON" }, Totaluri(f, x, y)); // each entry its own receipt's total, both ways
                Alege(f, y);
                Assert.Equal(new[] { "25.00 RON", "30.00 RON" }, Totaluri(f, x, y));

                // a sale paid and printed (Ctrl+F6), then the other open receipt chosen
                CtrlF6(f);
                // The wait lets the paid receipt's change events arrive before the menu is opened.
                Asteapta();
                Alege(f, x);
                Assert.Equal(new[] { "Branza" }, Linii(f));

                Apasa(f, "vistaButton_Incasare_Click");
                Apasa(f, "vistaButton_AcceptIncasare_Click");
                Apasa(f, "vistaButton_TiparesteBon_Click");
                // The earlier bon.txt is deleted so the assertion below can only read the reprint.
                File.Delete(Path.Combine(cale, "bon.txt"));
                Apasa(f, "vistaButton_IstoricVanzari_Click");
                var istoric = Camp<DataGridView>(f, "extendedDataGridView_Istoric");
                istoric.ClearSelection();
                // Only receipt x's history row is selected, so opening takes that receipt.
                istoric.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(((DataRowView)r.DataBoundItem)["id"]) == x).Selected = true;
                Apasa(f, "vistaButton_DeschideBon_Click");
                // Carriage returns are stripped so the message compares on \n alone.
                Assert.Equal(new[] { "Bonul a fost deja tiparit.\nDoriti sa-l retipariti?" }, Apasa(f, "vistaButton_TiparesteBon_Click").Select(m => m.Replace("\r", "")));
                Assert.Contains("S^Branza^2000", File.ReadAllText(Path.Combine(cale, "bon.txt")));
            }));
        }
    }
}
