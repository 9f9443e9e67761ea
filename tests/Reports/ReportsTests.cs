/*
 * Checks the report settings held in SetariRapoarte, one entry per ReportType. It covers a
 * report's plain text built from detail rows and parameters, fields hidden by Supress, settings
 * saved to a folder and read back by a new SetariRapoarte, and the configuration form hiding a
 * field after a simulated mouse tick. The third test changes the static CustomReport.FolderSetari
 * and puts it back before it ends.
 */
using BaseLine.Classes;
using BaseLine.Classes.Rapoarte;
using BaseLine.CommonReports;
using BaseLine.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.Reports
{
    public class ReportsTests
    {
        /// <summary>
        /// Two detail rows whose totals, 7 and 6, add up to the 13 the order ticket test expects.
        /// </summary>
        private static DataTable DouaLinii()
        {
            var detalii = new DataTable("facturi_detalii");
            detalii.Columns.Add("denumire_articol");
            detalii.Columns.Add("cantitate", typeof(decimal));
            detalii.Columns.Add("pret_tva", typeof(decimal));
            detalii.Columns.Add("total", typeof(decimal));
            // 2 × 3.5 = 7, which the ticket's text must show as "Paine alba  2  x 3.5 = 7".
            detalii.Rows.Add("Paine alba", 2m, 3.5m, 7m);
            detalii.Rows.Add("Lapte 1L", 1m, 6m, 6m);
            return detalii;
        }

        [Fact]
        public void OrderTicketListsItsLinesAndLeavesOutHiddenFields()
        {
            var nota = new SetariRapoarte()[ReportType.NotaComanda];
            nota.Details = DouaLinii().Select().ToList();
            nota.Parameters["ospatar"] = "Ion";
            nota.Parameters["camera"] = "-1";
            // With this field suppressed and the camera parameter set, the text is expected to
            // hold no "camera" at all.
            nota.FieldSettings["camera_text"].Supress = true;

            var text = nota.GetText();

            Assert.Contains("ospatar: Ion", text);
            Assert.Contains("Paine alba  2  x 3.5 = 7", text);
            Assert.Contains("Total: 13", text);
            Assert.DoesNotContain("camera", text);
        }

        [Fact]
        public void SavedReportSettingsAreReadBackByTheScreens()
        {
            // A folder new to each run, so only what this test saves is read back.
            var folder = Path.Combine(Path.GetTempPath(), "rapoarte-" + Guid.NewGuid());
            var configurare = new SetariRapoarte();
            configurare[ReportType.NotaPlata].FieldSettings["ospatar"].Supress = true;
            ((CustomReportFactura)configurare[ReportType.FacturaCustom]).Sigla = new byte[] { 1, 2, 3 };
            foreach (var raport in configurare.Values)
                raport.SaveSettings(folder);

            var ecran = new SetariRapoarte();
            ecran[ReportType.BonComanda].LoadSettings(folder);
            // Only these two types are loaded, yet NotaPlata and FacturaCustom are checked, so the
            // test passes only if these loads also bring in what those types saved.
            ecran[ReportType.FacturaPersonalizata].LoadSettings(folder);
            ecran[ReportType.NotaPlata].Parameters["ospatar"] = "Ion";

            Assert.DoesNotContain("Ion", ecran[ReportType.NotaPlata].GetText());
            Assert.Equal(new byte[] { 1, 2, 3 }, ((CustomReportFactura)ecran[ReportType.FacturaCustom]).Sigla);
        }

        [Fact]
        public void ConfigurareRapoarteHidesAFieldAddedAndTickedWithTheMouse()
        {
            // FolderSetari is static; a temporary folder keeps the saved settings away from other
            // tests, and the finally block restores the old one.
            string folder = CustomReport.FolderSetari;
            CustomReport.FolderSetari = Path.Combine(Path.GetTempPath(), "rapoarte_" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var form = new Form_ConfigurareRapoarte())
                {
                    // Shown so the grid has a window handle for its editing control and for the
                    // mouse messages below.
                    form.Show();
                    var grila = form.Controls.OfType<DataGridView>().Single();
                    form.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Button>().Single(b => b.Text == "Adauga").PerformClick();
                    grila.BeginEdit(true);
                    grila.EditingControl.Text = "client";
                    // Column 1 of the new row; its centre is packed as the message's position,
                    // with y in the high 16 bits and x in the low ones.
                    var bifa = grila.GetCellDisplayRectangle(1, 0, false);
                    // the tick is the mouse's press and release on the cell, as the window gets them
                    foreach (int mesaj in new[] { 0x201, 0x202 })
                        typeof(DataGridView).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grila, new object[] {
                            Message.Create(grila.Handle, mesaj, (IntPtr)(mesaj == 0x201 ? 1 : 0), (IntPtr)((bifa.Y + bifa.Height / 2) << 16 | (bifa.X + bifa.Width / 2))) });
                    form.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Button>().Single(b => b.Text == "Salveaza").PerformClick();
                }
                var raport = new SetariRapoarte()[ReportType.Factura];
                // Called without a folder; the assertion expects it to find what Salveaza stored
                // under the temporary FolderSetari.
                raport.LoadSettings();
                Assert.True(raport.FieldSettings["client"].Supress);
            }
            finally
            {
                CustomReport.FolderSetari = folder;
            }
        }
    }
}
