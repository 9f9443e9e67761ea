/*
 * Tests invoicing a paid receipt into an external accounting company. PeFirmaSaga builds a company
 * database in a temporary folder with a script, runs the job against it and drops it afterwards.
 * The test chooses a client and document type on the receipt, and checks that generating is
 * refused while the receipt is open. It then pays, generates, finds the invoice in the company's
 * iesiri table with the receipt's total, and prints it to a file.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarketLine.Tests.SelfService
{
    public partial class SelfServiceTests
    {
        /// <summary>Runs the job with a company of the SAGA stand-in, made for it and dropped after it; gives its folder.</summary>
        private static void PeFirmaSaga(Action<string> job)
        {
            // A new folder name per run keeps every company separate from earlier runs; the
            // current company path is saved for the finally block.
            string firma = "/tmp/marketline_saga_" + Guid.NewGuid().ToString("N"), cale = Setari.CaleFirmaSaga;
            // The script, four folders above the test binaries, creates firma.fdb in that folder;
            // WaitForExit makes the job start only after it has finished.
            Process.Start("bash", AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/SAGA/create_firma.sh " + firma).WaitForExit();
            try { job(firma); }
            finally
            {
                // Restoring the path and clearing globalShare.firmaSaga stops later tests from
                // using the company about to be dropped.
                Setari.CaleFirmaSaga = cale; globalShare.firmaSaga = null;
                // Pooled connections to firma.fdb are closed first, since Firebird cannot drop a
                // database that still has attachments.
                FbConnection.ClearAllPools();
                FbConnection.DropDatabase(globalShare.FbServer.GetConnectionString(true, firma + "/firma.fdb"));
                Directory.Delete(firma, true);
            }
        }

        [Fact]
        public void ChoosesTheClientAndGeneratesTheInvoiceIntoSaga()
        {
            // The invoice series is saved, then set to SS so the invoice can be looked up by it.
            string serie = Setari.SerieFacturi;
            _db.Execute("UPDATE OR INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00003', 'Firma Client SRL', 'RO18547290', '4111.00003') MATCHING (cod)");
            PeFirmaSaga(firma =>
            {
                Setari.CaleFirmaSaga = firma; Setari.SerieFacturi = "SS";
                // ConfigGlobal.Load has to succeed with the new company path before the screen
                // opens.
                Assert.True(ConfigGlobal.Load());
                PeEcran(f =>
                {
                    Scaneaza(f, "5941234567890");
                    int id = Convert.ToInt32(Valoare("SELECT max(id_comanda) FROM comenzi_detalii"));
                    Apasa(f, "vistaButton_Factura_Click");
                    var clienti = Camp<BindingSource>(f, "bs_Clienti");
                    // Moving the binding source position chooses client 00003, as a click in the
                    // client list would.
                    clienti.Position = clienti.Find("cod", "00003");
                    Camp<ComboBox>(f, "cbo_TipDocumentTransfer").SelectedValue = "C";
                    Apasa(f, "vistaButton_AcceptClient_Click");
                    Assert.Equal("00003 C", Valoare("SELECT cod_client||' '||tip_doc FROM comenzi WHERE id=@p0", id));
                    // Generating while the receipt is still open is refused with this single
                    // message.
                    Assert.Equal(new[] { "Pentru a genera factura trebuie sa inchideti bonul." }, Apasa(f, "vistaButton_GenereazaFactura_Click"));
                    Apasa(f, "vistaButton_Incasare_Click");
                    // Accepting the payment closes the receipt, which generating needs.
                    Apasa(f, "vistaButton_AcceptIncasare_Click");
                    Asteapta();
                    Apasa(f, "vistaButton_Factura_Click");
                    Assert.Empty(Apasa(f, "vistaButton_GenereazaFactura_Click"));
                    Asteapta(); // the invoice's own mark of the receipt does not read it again over the client panel
                    Assert.True(Camp<Control>(f, "panel_Clienti").Visible);
                    // The invoice number written back on the receipt links it to the company's
                    // invoice row.
                    string nr = Valoare("SELECT nr_factura FROM comenzi WHERE id=@p0", id).ToString().Trim();
                    using (var c = new FbConnection(globalShare.FbServer.GetConnectionString(true, firma + "/firma.fdb")))
                    {
                        c.Open();
                        // The company's row of series SS, type C, client 00003 and that number
                        // must carry the receipt's own total.
                        Assert.Equal(Valoare("SELECT total FROM comenzi WHERE id=@p0", id), new FbCommand("SELECT total FROM iesiri WHERE serie='SS' AND tip='C' AND cod_client='00003' AND nr=@nr", c) { Parameters = { new FbParameter("@nr", nr) } }.ExecuteScalar());
                    }
                    Apasa(f, "vistaButton_GenereazaFactura_Click"); // now it shows the invoice, then prints it
                    Assert.True(Camp<Control>(f, "panel_Rapoarte").Visible);
                    // Printing writes into the Printed folder under the test binaries; the newest
                    // file there is read as the printed invoice, with the client's name in a table
                    // cell.
                    var tiparite = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "/Printed");
                    Apasa(f, "vistaButton_TiparesteFactura_Click");
                    Assert.Contains("| Firma Client SRL |", File.ReadAllText(tiparite.GetFiles().OrderBy(x => x.LastWriteTime).Last().FullName));
                });
                Setari.SerieFacturi = serie;
            });
        }
    }
}
