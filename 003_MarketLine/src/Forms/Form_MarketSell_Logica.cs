/*
 * Handles the client and invoice side of a sales form. It filters and navigates a client list from
 * a search box, writes the chosen client onto the current receipt and into the Firebird `comenzi`
 * table, and builds an invoice from a closed receipt and its payments through FacturaSAGA. It
 * renders the invoice either as a Crystal report or as a custom print-preview report. Shared state
 * runs through `_bon`, the `bs_Comenzi` and `bs_Clienti` binding sources and the `dtFacturi*`
 * report tables. PrepareRaportFactura must run before AfiseazaFacturaComanda, because both
 * renderers read the tables and the footer text it fills.
 */
using BaseLine;
using BaseLine.Classes;
using BaseLine.Classes.Rapoarte;
using BaseLine.Classes.SAGA;
using BaseLine.CommonReports;
using BaseLine.Datasets;
using BaseLine.DATABASES;
using ControlLibrary2015;
using ControlLibrary2015.CrystalReports;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Forms;
using ControlLibrary2015.TabControls;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using BaseLine.UserControls;
using static System.Double;
using Newtonsoft.Json.Serialization;
using CrystalDecisions.Shared;
using ControlLibrary2015.TabControls.CustomUserControl;
using BaseLine.Forms;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell
    {
        /// <summary>
        /// Up and Down move the client list's current row while focus stays in the search box,
        /// wrapping at both ends. With 5 rows, Up at position 0 goes to 4, and Down at position 4
        /// goes to 0.
        /// </summary>
        private void richTextBox_CautaClient_KeyDown(object sender, KeyEventArgs e)
        {
            if (extendedDataGridView_Clienti.Enabled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        bs_Clienti.Position = bs_Clienti.Position <= 0 ? bs_Clienti.Count - 1 : bs_Clienti.Position - 1;
                        // Suppressing the key stops the caret from moving inside the text box and
                        // keeps the key from reaching it.
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        break;

                    case Keys.Down:
                        bs_Clienti.Position = bs_Clienti.Position == bs_Clienti.Count - 1 ? 0 : bs_Clienti.Position + 1;
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        break;

                }
            }
        }

        /// <summary>
        /// Arrow keys return early because KeyDown already handles them. Re-filtering on their
        /// release would rebuild the list under the row just selected.
        /// </summary>
        private void richTextBox_CautaClient_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return;
                default:
                    break;
            }

            if (extendedDataGridView_Clienti.Enabled)
            {
                var txt = sender as TextBoxBase;
                // The text "Cauta client" is treated the same as an empty box, so it never becomes
                // a filter.
                if (txt.Text.Trim() != string.Empty && txt.Text.Trim() != "Cauta client")
                {
                    // The formatted text is matched as a substring against name, account, fiscal
                    // code, code and phone, and exactly against the card number converted to
                    // string. Typing "ion" keeps rows whose name or code contains "ion".
                    var formattedFilter = globalShare.GetFormatedFilter(txt.Text.Trim());
                    bs_Clienti.Filter =
                        $@"denumire like '%{formattedFilter}%' OR analitic like '%{formattedFilter}%' OR cod_fiscal like '%{formattedFilter}%' OR cod like '%{formattedFilter}%' OR telefon like '%{formattedFilter}%' OR Convert(cb_card, 'System.String') = '{formattedFilter}'";
                    // Rewriting the filter can disturb the caret, so it is put back at the end of
                    // the typed text.
                    txt.SelectionStart = txt.Text.Length;
                }
                else
                {
                    // With no search text, the full list comes back and the position returns to
                    // the client already on the receipt. Find returns -1 when that code is absent,
                    // and the position is then left as it is.
                    bs_Clienti.RemoveFilter();
                    var pos = bs_Clienti.Find("cod", _bon.ClientBon.Cod);
                    if (pos > -1)
                    {
                        bs_Clienti.Position = pos;
                    }
                }

            }

            // Growing and shrinking the width by one pixel makes the grid lay itself out again
            // after its row count changed. The scrollbar helper column is then shown or hidden to
            // match.
            extendedDataGridView_Clienti.Width += 1;
            extendedDataGridView_Clienti.Width -= 1;
            extendedDataGridView_Clienti.ShowHideScrollBarHelperColumn();
        }

        private void richTextBox_CautaClient_Enter(object sender, EventArgs e)
        {
        }

        private void richTextBox_CautaClient_MouseClick(object sender, MouseEventArgs e)
        {
            richTextBox_CautaClient_Enter(richTextBox_CautaClient, new EventArgs());
        }

        private void richTextBox_CautaClient_Leave(object sender, EventArgs e)
        {
        }

        private void vistaButton_GenereazaFactura_Click(object sender, EventArgs e)
        {
            GenereazaFactura();
        }

        /// <summary>
        /// Generating needs a closed receipt that has an order row. If an invoice already exists,
        /// the method only shows it again. Otherwise it copies the chosen client onto the order,
        /// issues the invoice with grouped payments and, on success, records the invoice number and
        /// shows it.
        /// </summary>
        private void GenereazaFactura()
        {
            if (_bon.StareBon == StareComanda.Deschisa)
            {
                Form_MessageBox.Show("Pentru a genera factura trebuie sa inchideti bonul.", ESVGImage.status_warning);
                return;
            }

            if (bs_Comenzi.Count == 0)
            {
                Form_MessageBox.Show("Bonul nu contine inregistrari.", ESVGImage.status_warning_gray);
                return;
            }

            DataRowView drComanda = bs_Comenzi.Current as DataRowView;

            // An already invoiced receipt skips generation, so a second invoice is never issued
            // for it from here.
            if (HasFactura)
            {
                globalShare.RapoarteSetari[ReportType.FacturaComanda].LoadSettings();
                PrepareRaportFactura(false);
                AfiseazaFacturaComanda(ReportType.FacturaComanda, false);
                return;
            }

            DataRowView rowClient = bs_Clienti.Current as DataRowView;
            // A client row with an empty code counts as no client, and generation stops.
            if (rowClient != null && rowClient["cod"].ToString() != string.Empty)
            {
                drComanda["cod_client"] = rowClient["cod"].ToString().Trim();
                drComanda["denumire_client"] = rowClient["denumire"].ToString().Trim();
                drComanda["cont_client"] = rowClient["analitic"].ToString().Trim();
                drComanda["tip_doc"] = cbo_TipDocumentTransfer.SelectedValue;
            }
            else
            {
                Form_MessageBox.Show("Trebuie sa alegeti un client pentru a genera factura.", ESVGImage.status_warning_gray);
                return;
            }
            // EndEdit commits the client fields into the DataRow so that FacturaSAGA sees them
            // when it reads the order table.
            drComanda.EndEdit();

            // The invoice is built from the first row of the order table and every detail row of
            // the dataset, not from the binding source's current item.
            var factura = new FacturaSAGA(ds_Data.COMENZI.Rows[0], ds_Data.COMENZI_DETALII)
            {
                ProvenientaFactura =
                    FacturaSAGA.TipFactura.IesireComanda
            };
            factura.Tip = "";
            factura.SerieFactura = ConfigGlobal.serieFacturi;
            factura.Incasari = new List<Incasare>();
            // Zero-value payments are dropped, and the rest are grouped by payment method and
            // calendar day, each group keeping its rows and summed value. Cash 30 and cash 20 on
            // one day plus card 50 give two entries: cash 50 with two rows, and card 50.
            factura.Incasari = ds_Tables.incasari
                .Where(incasare => incasare.valoare != 0)
                .GroupBy(incasare => new { ModalitatePlata = incasare.mod_plata, Data = incasare.data.Date })
                .Select(g => new Incasare() { Incasari = g.Select(a => (DataRow)a).ToList(), ModalitatePlata = g.Key.ModalitatePlata, Valoare = g.Sum(x => x.valoare), Data = g.Key.Data }).ToList();

            if (factura.GenereazaFactura(globalShare.firmaSaga))
            {
                // After a successful issue, the edited order row is marked unchanged and the bound
                // controls are refreshed before the buttons are updated.
                ds_Data.COMENZI.AcceptChanges();
                bs_Comenzi.ResetCurrentItem();
                SetButtonStates();

                vistaButton_GenereazaFactura.Visible = false;
                vistaButton_VizualizeazaFactura.Visible = true;

                _bon.NrFactura = factura.NrIesire;

                // The invoice is shown right after issue using the same three steps as the
                // already-invoiced path.
                globalShare.RapoarteSetari[ReportType.FacturaComanda].LoadSettings();
                PrepareRaportFactura(false);
                AfiseazaFacturaComanda(ReportType.FacturaComanda, false);

                // A timestamp is written to a text file named after the product, one folder above
                // the SAGA company folder. Any failure is swallowed so it cannot block the
                // invoice. The "hh" format is 12-hour, so 14:05:09 is written as 02.05.09.
                try
                {
                    File.WriteAllText(globalShare.firmaSaga.CaleFirmaSaga + @"\..\" + globalShare.ProductName + ".txt", DateTime.Now.ToString("dd.MM.yyyy hh.mm.ss"));
                }
                catch
                {
                }
            }
            else
            {
                Form_MessageBox.Show("A aparut o problema la generarea facturii.", ESVGImage.status_warning_gray);
            }
        }

        /// <summary>
        /// Clears the three report tables and reopens the receipt by id, so the datasets hold its
        /// stored rows. It then builds the footer text and fills the header, group and detail
        /// tables. A proforma uses the order id as its number and leaves out the payment-method
        /// line.
        /// </summary>
        private void PrepareRaportFactura(bool isProforma)
        {
            dtFacturi.Clear();
            dtFacturiGrupuri.Clear();
            dtFacturiDetalii.Clear();

            DeschideBon(bonCurent.IDComanda, false);

            List<string> footerText = new List<string>();

            if (!isProforma && ConfigGlobal.include_metoda_incasare)
            {
                // Each payment row adds its method in lower case, duplicates included. Payments
                // "Numerar" and "Card" give "numerar, card".
                var metodeIncasare = string.Join(", ", ds_Tables.incasari.Select(incasare => incasare.mod_plata.ToLower()).ToList());
                if (metodeIncasare != "")
                {
                    footerText.Add("Factura a fost incasata prin " + metodeIncasare);
                }
            }

            if (ConfigGlobal.text_supl_factura != "")
            {
                footerText.Add(ConfigGlobal.text_supl_factura);
            }

            // Both renderers read the footer from this text box rather than from the list.
            richTextBox_InformatiiSuplimentareFactura.Text = string.Join(Environment.NewLine, footerText);

            // Two group rows, keyed 1 and 2, both point at the same order. The Crystal report
            // receives this table as `facturi_grupuri`.
            dtFacturiGrupuri.Rows.Add(new object[] { 1, _bon.IdComanda });
            dtFacturiGrupuri.Rows.Add(new object[] { 2, _bon.IdComanda });
            var drComanda = bs_Comenzi.Current as DataRowView;

            // For a real invoice the number comes from the order row, so that row must already
            // carry `nr_factura`.
            var nrFact = drComanda["nr_factura"].ToString();

            if (isProforma)
            {
                nrFact = _bon.IdComanda.ToString();
            }

            // Values are parsed from their string forms in the current culture. The invoice date
            // fills both date columns, and a null date or amount makes the parse throw.
            dtFacturi.AddfacturiRow(int.Parse(drComanda["id"].ToString()), nrFact,
                drComanda["cod_client"].ToString(), drComanda["denumire_client"].ToString(),
                DateTime.Parse(drComanda["data_factura"].ToString()), DateTime.Parse(drComanda["data_factura"].ToString()),
                decimal.Parse(drComanda["valoare"].ToString()), decimal.Parse(drComanda["valoare_tva"].ToString()),
                decimal.Parse(drComanda["total"].ToString()), short.Parse(drComanda["tvai"].ToString()));

            foreach (DataRow dr in ds_Data.COMENZI_DETALII.Rows)
            {
                // Cancelled lines are skipped. The quantity test compares text, so it only
                // excludes values whose string form is exactly "0".
                if (ControlLibrary2015.Functions.ParseBoolObject(dr["anulat"]) == false && dr["cantitate"].ToString() != "0")
                {
                    dtFacturiDetalii.Addfacturi_detaliiRow(int.Parse(dr["id"].ToString()), int.Parse(dr["id_comanda"].ToString()),
                        dr["cod_articol"].ToString(), dr["denumire_articol"].ToString(), dr["denumire_tip"].ToString(), dr["cod_gestiune"].ToString(), dr["denumire_gestiune"].ToString(),
                        int.Parse(dr["tva"].ToString()), dr["um"].ToString(), decimal.Parse(dr["cantitate"].ToString()), decimal.Parse(dr["pret"].ToString()), decimal.Parse(dr["pret_tva"].ToString()),
                        decimal.Parse(dr["valoare"].ToString()), decimal.Parse(dr["valoare_tva"].ToString()), decimal.Parse(dr["total"].ToString()),
                        "", dr["cont_ven"].ToString());
                }
            }
        }

        /// <summary>
        /// Only the two invoice report types render anything. For any other type the report panel
        /// is still brought forward, with no new content.
        /// </summary>
        private void AfiseazaFacturaComanda(ReportType reportType, bool isProforma)
        {
            switch (reportType)
            {
                case ReportType.FacturaComanda:
                    AfiseazaFactura(isProforma);
                    break;
                case ReportType.FacturaCustom:
                    AfiseazaFacturaCustom(isProforma);
                    break;
            }
            ShowMainPanel(panel_Rapoarte);
            panel_Rapoarte.BringToFront();
            panel_RaportGeneric.Visible = false;
            panel_RaportFactura.Visible = true;
        }

        /// <summary>
        /// Builds the custom invoice report from the FacturaCustom settings, the header table, the
        /// current client, the details sorted by id, company and current-user fields, and the
        /// configured printer. It replaces any existing report tabs with a single preview tab.
        /// </summary>
        private void AfiseazaFacturaCustom(bool isProforma)
        {
            var customReport = new CustomReportFactura();
            customReport.DtSetari = globalShare.RapoarteSetari[ReportType.FacturaCustom].DtSetari;
            customReport.DataSources["facturi"] = dtFacturi;
            DS_Data.CLIENTIDataTable dtTemp = new DS_Data.CLIENTIDataTable();
            // The current client row is copied into a fresh one-row table so that the report sees
            // only that client. If no client is current, the cast yields null and `.Row` throws
            // NullReferenceException.
            dtTemp.ImportRow((bs_Clienti.Current as DataRowView).Row);
            customReport.DataSources["clienti"] = dtTemp;
            customReport.Details = dtFacturiDetalii.Select("", "id asc").ToList();
            customReport.denumire_firma = globalShare.firmaSaga.Denumire;
            customReport.cod_fiscal = globalShare.firmaSaga.CodFiscal;
            customReport.reg_com = globalShare.firmaSaga.RegistruComert;
            customReport.cap_soc = globalShare.firmaSaga.CapitalSocial;
            customReport.adresa_firma = globalShare.firmaSaga.Adresa.ToString();
            customReport.A5 = vistaRadioButton_FormatA5.Checked;
            customReport.banca = globalShare.firmaSaga.Banca;
            customReport.iban = globalShare.firmaSaga.IBAN;
            var tabName = "Factura comanda";
            if (isProforma)
            {
                tabName = "Factura proforma comanda";
                customReport.nume_factura = "FACTURA PROFORMA";
            }
            else
            {
                tabName = "Factura comanda";
                customReport.nume_factura = "FACTURA";
            }
            customReport.footer_text = richTextBox_InformatiiSuplimentareFactura.Text.Trim();
            customReport.predator_nume = globalShare.currentUser.Denumire;
            customReport.predator_bi = globalShare.currentUser.Buletin;
            customReport.predator_cnp = globalShare.currentUser.CNP;

            // This report is printed to the printer configured for custom invoices, not to the
            // system default.
            customReport.PrinterName = ConfigGlobal.ImprimantaImplicitaFacturaCustom;

            // Existing tabs are cleared first so that only the new invoice is shown, and the
            // header is hidden because there is a single tab.
            tabControlCustom_Rapoarte.ClearTabTages();

            var crManager = new PrintPreviewControlEx();
            crManager.HeaderVisible = false;
            crManager.Raport = customReport;
            crManager.Dock = DockStyle.Fill;

            var ctab = new TabPagePanel(tabName);
            ctab.Controls.Add(crManager);
            tabControlCustom_Rapoarte.AddTabPage(ctab);
            tabControlCustom_Rapoarte.TabHeaderVisible = false;
        }

        /// <summary>
        /// Builds the Crystal invoice from the same prepared tables. The logo is taken from the
        /// custom-invoice settings and placed in the Image table the report reads.
        /// </summary>
        private void AfiseazaFactura(bool isProforma)
        {
            var tabName = "Factura comanda";
            var reportTitle = "";
            if (isProforma)
            {
                tabName = "Factura proforma comanda";
                reportTitle = "FACTURA PROFORMA";
            }
            else
            {
                tabName = "Factura comanda";
                reportTitle = "FACTURA";
            }
            CitesteClienti(true);
            globalShare.RapoarteSetari[ReportType.FacturaCustom].LoadSettings();
            ds_Tables.Image.Clear();
            // The cast assumes that the settings entry for FacturaCustom is a CustomReportFactura.
            // Any other type throws InvalidCastException.
            ds_Tables.Image.AddImageRow(((CustomReportFactura)globalShare.RapoarteSetari[ReportType.FacturaCustom]).Sigla);
            ds_Tables.Image.AcceptChanges();

            ReportClass temp = new Raport_Factura();
            temp.Database.Tables["facturi_grupuri"].SetDataSource(dtFacturiGrupuri);
            temp.Database.Tables["facturi"].SetDataSource(dtFacturi);
            // Select with an empty filter returns every detail row sorted by id. CopyToDataTable
            // throws InvalidOperationException when there are no rows.
            temp.Database.Tables["facturi_detalii"].SetDataSource(dtFacturiDetalii.Select("", "id asc").CopyToDataTable());
            temp.Database.Tables["Image"].SetDataSource(ds_Tables.Image);
            DS_Data.CLIENTIDataTable dtTemp = new DS_Data.CLIENTIDataTable();
            dtTemp.ImportRow((bs_Clienti.Current as DataRowView).Row);
            temp.Database.Tables["CLIENTI"].SetDataSource(dtTemp);
            // The county table is supplied as its own report source, next to the client row.
            temp.Database.Tables["JUDETE"].SetDataSource(FREETAB.GetJudete());
            temp.SetParameterValue("denumire_firma", globalShare.firmaSaga.Denumire);
            temp.SetParameterValue("cod_fiscal", globalShare.firmaSaga.CodFiscal);
            temp.SetParameterValue("reg_com", globalShare.firmaSaga.RegistruComert);
            temp.SetParameterValue("cap_soc", globalShare.firmaSaga.CapitalSocial);
            temp.SetParameterValue("adresa_firma", globalShare.firmaSaga.Adresa.ToString());
            temp.SetParameterValue("A5", vistaRadioButton_FormatA5.Checked);
            temp.SetParameterValue("banca", globalShare.firmaSaga.Banca);
            temp.SetParameterValue("iban", globalShare.firmaSaga.IBAN);
            temp.SetParameterValue("nume_factura", reportTitle);
            temp.SetParameterValue("header_text", "");
            temp.SetParameterValue("footer_text", richTextBox_InformatiiSuplimentareFactura.Text.Trim());
            temp.SetParameterValue("predator_nume", globalShare.currentUser.Denumire);
            temp.SetParameterValue("predator_bi", globalShare.currentUser.Buletin);
            temp.SetParameterValue("predator_cnp", globalShare.currentUser.CNP);


            ClearReportCache();

            tabControlCustom_Rapoarte.ClearTabTages();

            var crManager = new CrystalReportViewerEx();
            crManager.Dock = DockStyle.Fill;
            crManager.ShowPrintButton = false;
            var ctab = new TabPagePanel(tabName);
            // The viewer hides its print button and does not assign a printer when it loads.
            crManager.SetPrinterAtLoad = false;
            crManager.ReportSource = temp;
            crManager.Zoom(100);
            ctab.Controls.Add(crManager);
            tabControlCustom_Rapoarte.AddTabPage(ctab);
            tabControlCustom_Rapoarte.TabHeaderVisible = false;
        }

        /// <summary>
        /// A document type other than "NA" requires a real client. With "NA" an empty client is
        /// accepted, and with no current row the check is skipped. If no receipt exists yet, one is
        /// opened before the client is written, and the view then returns to the sold-articles
        /// panel.
        /// </summary>
        private void vistaButton_AcceptClient_Click(object sender, EventArgs e)
        {
            DataRowView r = bs_Clienti.Current as DataRowView;
            if (r != null && cbo_TipDocumentTransfer.SelectedValue.ToString() != "NA" && r["cod"].ToString() == string.Empty)
            {
                Form_MessageBox.Show("Daca ati ales un tip de document trebuie sa alegeti si clientul.", ESVGImage.status_warning_gray);
                return;
            }

            if (_bon.IdComanda == 0)
            {
                DeschideBonNou();
            }

            UpdateClientBon();

            RefreshInformatiiComanda();

            txt_Cantitate.Text = "1.000";
            SelectedArticol = null;

            ShowMainArticolePanel(panel_ArticoleVandute);
            SetButtonStates();
        }

        /// <summary>
        /// Does nothing until a receipt exists. It copies the document type and the current client
        /// onto the order row and `_bon`, then saves those fields with a parameterised UPDATE.
        /// </summary>
        private void UpdateClientBon()
        {
            if (_bon.IdComanda == 0)
                return;

            DataRowView drComanda = bs_Comenzi.Current as DataRowView;
            DataRowView r = bs_Clienti.Current as DataRowView;

            _bon.TipDocumentTransfer = cbo_TipDocumentTransfer.SelectedValue.ToString().Trim();
            drComanda["tip_doc"] = _bon.TipDocumentTransfer;

            // With no current client row, only the document type changes and the client fields
            // keep their earlier values.
            if (r != null)
            {
                drComanda["cod_client"] = r["cod"].ToString().Trim();
                drComanda["denumire_client"] = r["denumire"].ToString().Trim();
                drComanda["cont_client"] = r["analitic"].ToString().Trim();
                // The address is trimmed and cut to its first 100 characters by LEFT.
                drComanda["adresa"] = r["adresa"].ToString().Trim().LEFT(100);
                // `_bon.ClientBon` is replaced by a new Client holding only the code, and GetData
                // loads the rest of its details.
                _bon.ClientBon = new Client() { Cod = r["cod"].ToString().Trim() };
                _bon.ClientBon.GetData();
            }

            drComanda.EndEdit();

            FbCommand deleteCommand = new FbCommand("", globalShare.GetDataConnectionServer());
            modificareLocala = true;
            ++localEvents;

            // The UPDATE writes the five fields just set on the order row, selected by its id. The
            // values are passed as parameters, not joined into the SQL text.
            deleteCommand.CommandText = "UPDATE comenzi SET cod_client=@cod_client,denumire_client=@denumire_client,cont_client=@cont_client,adresa=@adresa,tip_doc=@tip_doc WHERE id=@id";
            deleteCommand.Parameters.Add("@cod_client", FbDbType.VarChar).Value = drComanda["cod_client"];
            deleteCommand.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = drComanda["denumire_client"];
            deleteCommand.Parameters.Add("@cont_client", FbDbType.VarChar).Value = drComanda["cont_client"];
            deleteCommand.Parameters.Add("@adresa", FbDbType.VarChar).Value = drComanda["adresa"];
            deleteCommand.Parameters.Add("@tip_doc", FbDbType.VarChar).Value = drComanda["tip_doc"];
            deleteCommand.Parameters.Add("@id", FbDbType.Integer).Value = drComanda["id"];
            // The finally block closes the connection and disposes the command even when
            // ExecuteNonQuery throws, and the exception still reaches the caller.
            try
            {
                ControlLibrary2015.Functions.OpenConnection(deleteCommand.Connection);
                deleteCommand.ExecuteNonQuery();
            }
            finally
            {
                ControlLibrary2015.Functions.CloseConnection(deleteCommand.Connection);
                deleteCommand.Dispose();
            }
        }

        /// <summary>
        /// Leaves the client panel without writing anything. The receipt keeps its previous client,
        /// and the list's current row stays where it was.
        /// </summary>
        private void vistaButton_RenuntClient_Click(object sender, EventArgs e)
        {
            txt_Cantitate.Text = "1.000";
            SelectedArticol = null;
            ShowMainArticolePanel(panel_ArticoleVandute);

            SetButtonStates();
        }

        private void extendedDataGridView_Clienti_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed in the client grid are passed to the form's own key handling, so
            // form-level keys still work while the grid has focus.
            OnKeyDown(e);
        }

        private void extendedDataGridView_IstoricMasa_RequestCustomColor(CustomColorEventArgs e)
        {
            // Orders in state "I" that are not marked as printed are drawn pink, selected rows
            // included.
            if (ControlLibrary2015.Functions.ParseBoolObject(e.RowView["b_tiparit"]) == false
                && e.RowView["stare_comanda"].ToString() == "I")
            {
                e.DrawMode = DrawingMode.DrawAll;
                e.SelectionColor = Color.Pink;
                e.CurrentCellSelectionColor = e.SelectionColor;
                e.DrawColor = Color.MistyRose;
            }
        }

        /// <summary>
        /// Opens the order selected in the history grid. If its button already sits among the open
        /// receipts, that button is clicked. Otherwise a button is created from the row's id, date,
        /// number and total, then clicked.
        /// </summary>
        private void vistaButton_DeschideBon_Click(object sender, EventArgs e)
        {
            if (extendedDataGridView_Istoric.Rows.Count == 0)
                return;

            DataRowView drComenzi = extendedDataGridView_Istoric.SelectedRows[0].DataBoundItem as DataRowView;
            ShowMainArticolePanel(panel_ArticoleVandute);

            // Every control in this panel is cast to VistaButtonBon. A control of any other type
            // there throws InvalidCastException.
            foreach (VistaButtonBon c in flowLayoutPanel_BonuriDeschise.Controls)
            {
                if (c.IDComanda.ToString() == drComenzi["id"].ToString())
                {
                    c.PerformClick();
                    return;
                }
            }

            AdaugaButonComanda(int.Parse(drComenzi["id"].ToString()),
                DateTime.Parse(drComenzi["data_comanda"].ToString()),
                drComenzi["nr_comanda"].ToString(),
                Decimal.Parse(drComenzi["total"].ToString())).PerformClick();
        }

        /// <summary>
        /// Enter with some text adds a free article by that name. A template line seeds an edit
        /// dialog, and only an OK result adds the article to the order and to the list of global
        /// articles. The combo text is cleared whatever the result.
        /// </summary>
        private void multiColumnComboboxEx_ArticoleGlobalValoric_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && multiColumnComboboxEx_ArticoleGlobalValoric.Text != string.Empty)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;

                // The new row follows the detail table's schema but is never added to it. It only
                // seeds the dialog and supplies the type and expense account.
                DataRow dr = ds_Data.COMENZI_DETALII.NewCOMENZI_DETALIIRow();
                dr["id"] = -1;
                dr["cod_articol"] = "";
                dr["denumire_articol"] = multiColumnComboboxEx_ArticoleGlobalValoric.Text;
                dr["denumire_tip"] = "Nedefinit";
                dr["um"] = "buc";
                // The VAT rate is the company's higher rate when it pays VAT, and 0 otherwise.
                dr["tva"] = globalShare.firmaSaga.IsPlatitorTVA ? globalShare.tvaMare : 0;
                dr["pret"] = 0;
                dr["pret_tva"] = 0;
                dr["cantitate"] = txt_Cantitate.Text;
                dr["cod_gestiune"] = "";
                dr["denumire_gestiune"] = "";
                dr["cont_ven"] = "707";
                dr["cont_che"] = "607";
                dr["id_leg"] = -1;
                dr["valoare"] = 0;
                dr["valoare_tva"] = 0;
                dr["total"] = 0;
                dr["data_adaugare"] = DateTime.Now;
                multiColumnComboboxEx_ArticoleGlobalValoric.ClosePopup();

                var modificaArticol = new Form_ModificaArticol(ArticolVandut.FromDataRow(dr, true), "");
                var result = modificaArticol.ShowDialog();

                // The article is read from the dialog before Dispose, and it is built even when
                // the dialog is cancelled.
                ArticolVandut articolVandutNou = new ArticolVandut("", modificaArticol.DenumireArticol);
                articolVandutNou.DenumireTip = dr["denumire_tip"].ToString();
                articolVandutNou.Um = modificaArticol.UM;
                articolVandutNou.Tva = (decimal)modificaArticol.TVA;
                articolVandutNou.Pret = modificaArticol.Pret;
                articolVandutNou.Pret_TVA = modificaArticol.PretTVA;
                articolVandutNou.Cantitate = modificaArticol.Cantitate;
                articolVandutNou.CodGestiune = "";
                articolVandutNou.DenumireGestiune = "";
                articolVandutNou.ContVenituri = modificaArticol.ContVenituri;
                articolVandutNou.ContCheltuieli = dr["cont_che"].ToString();
                modificaArticol.Dispose();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    AdaugaArticolLaComanda(articolVandutNou);
                    // The values follow the column order of the global articles table: name, unit,
                    // VAT, price, price with VAT, revenue account.
                    this.dtArticoleGlobalValoric.Rows.Add(new object[] { articolVandutNou.Denumire, articolVandutNou.Um, articolVandutNou.Tva, articolVandutNou.Pret, articolVandutNou.Pret_TVA, articolVandutNou.ContVenituri });
                }
                multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
            }
        }

    }
}
