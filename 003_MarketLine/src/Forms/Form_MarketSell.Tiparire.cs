/*
 * Handles the point-of-sale form's events: selling value-priced articles, printing documents and
 * invoices, reading an electronic scale, editing payment rows, attaching a client by fiscal code
 * and taking advances. Every print path uses the control in
 * `tabControlCustom_Rapoarte.TabPages[0].Controls[0]`. If that control is a
 * `CrystalReportViewerEx`, the Crystal path runs; otherwise it is cast to `PrintPreviewControlEx`.
 * `txt_Cantitate` is shared: manual selling parses it, and both scale paths overwrite it with the
 * weight. `articolCantar`, `_bon` and the `bs_*` binding sources carry state between handlers, so
 * handlers that null or reset them must run in the order the UI drives.
 */
#region Using Directives

using BaseLine;
using BaseLine.Classes;
using BaseLine.Forms;
using BaseLine.UserControls;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.CrystalReports;
using ControlLibrary2015.DateTimePickers;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.UserControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Properties;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

#endregion Using Directives

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        #region Generale

        /// <summary>
        /// Clears the combo's text every time its dropdown closes, whether or not an article was
        /// sold from it.
        /// </summary>
        private void multiColumnComboboxEx_ArticoleGlobalValoric_DropDownClosed(object sender, EventArgs e)
        {
            multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
        }

        /// <summary>
        /// Only clicks in `Column_Vinde` sell. `VindeGlobalValoric` reads
        /// `bs_ArticoleGlobalValoric.Current`, not `e.RowIndex`, so it relies on the binding source
        /// having moved to the clicked row.
        /// </summary>
        private void extendedDataGridView5_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == Column_Vinde.Index)
            {
                VindeGlobalValoric();
            }
        }

        /// <summary>
        /// Sells the current value-priced row: name, unit, prices and VAT come from the row, and
        /// the quantity comes from `txt_Cantitate`. Parsing uses the current culture. A quantity or
        /// price that does not parse throws, and nothing here catches it.
        /// </summary>
        private void VindeGlobalValoric()
        {
            var drv = bs_ArticoleGlobalValoric.Current as DataRowView;
            if (drv != null)
            {
                // Every article sold this way gets an empty first constructor argument and the
                // same fixed type name and account values. Only the fields read from `drv` differ
                // between articles.
                var articol = new ArticolVandut("", drv["denumire_articol"].ToString())
                {
                    Um = drv["um"].ToString(),
                    Cantitate = decimal.Parse(txt_Cantitate.Text),
                    Pret = decimal.Parse(drv["pret"].ToString()),
                    Pret_TVA = decimal.Parse(drv["pret_tva"].ToString()),
                    Tva = int.Parse(drv["tva"].ToString()),
                    DenumireTip = "Nedefinit",
                    ContVenituri = "707",
                    ContCheltuieli = "607"
                };
                AdaugaArticolLaComanda(articol);
                multiColumnComboboxEx_ArticoleGlobalValoric.ClosePopup();
            }
            multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
        }

        /// <summary>
        /// Passes grid key presses to the form's `OnKeyDown`, so the form's own `KeyDown` handling
        /// also runs while this grid has focus.
        /// </summary>
        private void extendedDataGridView5_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// The type of the hosted control picks the print path. Any control that is not a
        /// `CrystalReportViewerEx` is treated as a `PrintPreviewControlEx`.
        /// </summary>
        private void vistaButton_TiparesteDocument_Click(object sender, EventArgs e)
        {
            if (tabControlCustom_Rapoarte.TabPages[0].Controls[0] is CrystalReportViewerEx crptV)
            {
                TiparesteDocumentCrystal();
            }
            else
            {
                TiparestePrintDocument();
            }
        }

        /// <summary>
        /// Assumes the hosted control is a `PrintPreviewControlEx` and prints through that
        /// control's own `Print`, unlike `TiparestePrintDocument`, which goes straight to the
        /// report's `PrintDocument`.
        /// </summary>
        private void vistaButton_AlegeImprimantaRaportGeneric_Click(object sender, EventArgs e)
        {
            (tabControlCustom_Rapoarte.TabPages[0].Controls[0] as PrintPreviewControlEx).Print();
        }

        /// <summary>
        /// Sends the report's `PrintDocument` to print without the preview control's `Print` call,
        /// and sets no report parameters first.
        /// </summary>
        private void TiparestePrintDocument()
        {
            (tabControlCustom_Rapoarte.TabPages[0].Controls[0] as PrintPreviewControlEx).Raport.PrintDocument.Print();
        }

        /// <summary>
        /// `PrintToPrinter(1, false, 0, 0)` asks Crystal for one uncollated copy with start and end
        /// page 0, which means the whole report. If that throws, the error text and the configured
        /// printer name are shown, and then the viewer's own `PrintReport` is used instead.
        /// </summary>
        private void TiparesteDocumentCrystal()
        {
            var rprDoc = ((tabControlCustom_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).ReportSource as ReportDocument);
            try
            {
                rprDoc.PrintToPrinter(1, false, 0, 0);
            }
            catch (Exception ex)
            {
                Form_MessageBox.Show(ex.Message + Environment.NewLine + rprDoc.PrintOptions.PrinterName, ESVGImage.error_icon);
                (tabControlCustom_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).PrintReport();
            }
        }

        private void ClearReportCache()
        {
        }

        /// <summary>
        /// Returns at once when `TabContainer` holds no controls. After either print path, the
        /// screen goes back to its default selling state: quantity "1.000", no selected article,
        /// sold-articles panel shown.
        /// </summary>
        private void vistaButton_TiparesteFactura_Click(object sender, EventArgs e)
        {
            if (tabControlCustom_Rapoarte.TabContainer.Controls.Count == 0)
            {
                return;
            }

            if (tabControlCustom_Rapoarte.TabPages[0].Controls[0] is CrystalReportViewerEx crptV)
            {
                TiparesteFacturaCrystal();
            }
            else
            {
                TiparesteFacturaPrintDocument();
            }

            txt_Cantitate.Text = "1.000";
            SelectedArticol = null;
            ShowMainArticolePanel(panel_ArticoleVandute);
        }

        /// <summary>
        /// Prints two copies. `footer_text` is set once. `id_exemplar` is set to 1 and then to 2
        /// (`i` runs from 1 while `i &lt; 3`) before each `Print`, so each copy carries its own
        /// number.
        /// </summary>
        private void TiparesteFacturaPrintDocument()
        {
            var prvFactura = tabControlCustom_Rapoarte.TabPages[0].Controls[0] as PrintPreviewControlEx;
            prvFactura.Raport.Parameters["footer_text"] = richTextBox_InformatiiSuplimentareFactura.Text;
            for (int i = 1; i < 3; i++)
            {
                prvFactura.Raport.Parameters["id_exemplar"] = i;
                prvFactura.Raport.PrintDocument.Print();
            }
        }

        /// <summary>
        /// `footer_text` and `A5` are set only when the first tab's title contains "Factura"
        /// (case-sensitive). Any other report prints with the parameters it already has. A failure
        /// in any step, including `SetParameterValue`, falls back silently to the viewer's
        /// `PrintReport`, with no message, unlike `TiparesteDocumentCrystal`.
        /// </summary>
        private void TiparesteFacturaCrystal()
        {
            var rprDoc = ((tabControlCustom_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).ReportSource as ReportDocument);
            try
            {
                if (tabControlCustom_Rapoarte.TabPages[0].Text.Contains("Factura"))
                {
                    rprDoc.SetParameterValue("footer_text", richTextBox_InformatiiSuplimentareFactura.Text);
                    rprDoc.SetParameterValue("A5", vistaRadioButton_FormatA5.Checked);
                }

                rprDoc.PrintToPrinter(1, false, 0, 0);
            }
            catch
            {
                (tabControlCustom_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).PrintReport();
            }
            ClearReportCache();
        }

        /// <summary>
        /// Order matters: settings are saved, then the Factura report settings are reloaded, then
        /// the invoice is redrawn with the negation of `HasFactura` as its second argument.
        /// </summary>
        private void vistaButton_RefreshReport_Click(object sender, EventArgs e)
        {
            Settings.Default.Save();
            globalShare.RapoarteSetari[ReportType.Factura].LoadSettings();
            AfiseazaFacturaComanda(ReportType.Factura, !HasFactura);
        }

        /// <summary>
        /// Same as the refresh button, but for `FacturaPersonalizata`, and without saving
        /// `Settings.Default` first.
        /// </summary>
        private void vistaRadioButton_FormatPersonalizat_Click(object sender, EventArgs e)
        {
            globalShare.RapoarteSetari[ReportType.FacturaPersonalizata].LoadSettings();
            AfiseazaFacturaComanda(ReportType.FacturaPersonalizata, !HasFactura);
        }

        #endregion Generale

        #region Panel Articole
        

        /// <summary>
        /// Synchronisation runs first, with `true`. The article reload, also with `true`, comes
        /// after the lookup reload.
        /// </summary>
        private void vistaButton_SincronizeazaArticole_Click(object sender, EventArgs e)
        {
            globalShare.SincronizeazaDateSaga(true);
            CitesteNomenclatoare(); // the warehouses read at the screen's opening were those before the synchronisation
            CitesteArticoleFirebird(true);
        }

        #endregion Panel Articole

        #region Istoric
        /// <summary>
        /// Any change of the history date range rereads the history.
        /// </summary>
        private void complexDateTime_Istoric_ValueChanged(ValueChangedEventArgs e)
        {
            CitesteIstoric();
        }
        #endregion Istoric

        #region Cantar
        /// <summary>
        /// Timer-driven scale read. When the scale config is invalid, the timer is stopped and the
        /// continuous-read box is unticked. If it was ticked, unticking runs
        /// `vistaCheckBox_CitireContinua_CheckedChanged`'s reset path.
        /// </summary>
        private void timer_CitesteCantitateCantar_Tick(object sender, EventArgs e)
        {
            if (!globalShare.CantarElectronic.IsConfigValid)
            {
                timer_CitesteCantitateCantar.Stop();
                timer_CitesteCantitateCantar.Enabled = false;
                Form_MessageBox.Show("Configurati cantarul electronic.", ESVGImage.error_icon);
                vistaCheckBox_CitireContinuaCantar.Checked = false;
                return;
            }

            // `ReadWeight` receives the value currently in `txt_Cantitate`. If that text does not
            // parse, this tick throws before anything is shown.
            var weight = globalShare.CantarElectronic.ReadWeight(decimal.Parse(txt_Cantitate.Text));
            // `N3` keeps three decimals, e.g. 0.75 becomes "0.750". The same text goes into the
            // quantity box, so a later sale uses the weighed quantity.
            txt_Cantitate.Text = weight.ToString("N3");
            lbl_CantitateCantar.Text = weight.ToString("N3");

            if (articolCantar == null)
            {
                return;
            }

            articolCantar.Cantitate = weight;
            lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
            // An empty `Um` shows " buc". The continuous path in `WeightChanged` uses " kg" and
            // adds " RON" instead.
            lbl_PretUnitarProdusCantar.Text = articolCantar.Pret_TVA.ToString("N2") + " / " + (articolCantar.Um == string.Empty ? " buc" : articolCantar.Um);
            // The total is rounded away from zero: 0.5 × 4.49 = 2.245 shows "2.25", where banker's
            // rounding would give 2.24.
            lbl_TotalProdusCantar.Text = Math.Round(articolCantar.Cantitate * articolCantar.Pret_TVA, 2, MidpointRounding.AwayFromZero).ToString("N2") + " RON";
            // Focus goes back to the search control, so the next typed or scanned input lands
            // there.
            searchControl.Focus();
        }

        /// <summary>
        /// Unticking forgets `articolCantar`, stops continuous reading, restores the placeholder
        /// labels and toggles the panel. Ticking removes and then re-adds the `WeightChanged`
        /// handler, so repeated ticks never attach it twice. The panel is toggled only if
        /// `StartContinuousRead` returns true.
        /// </summary>
        private void vistaCheckBox_CitireContinua_CheckedChanged(object sender, EventArgs e)
        {
            if (!vistaCheckBox_CitireContinuaCantar.Checked)
            {
                articolCantar = null;
                globalShare.CantarElectronic.StopContinuousRead();
                lbl_DenumireProdusCantar.Text = "scaneaza articol";
                lbl_PretUnitarProdusCantar.Text = "pret / kg";
                lbl_TotalProdusCantar.Text = "0.00 RON";
                ShowHidePanelCitireCantar();
                return;
            }

            globalShare.CantarElectronic.WeightChanged -= CantarElectronic_WeightChanged;
            globalShare.CantarElectronic.WeightChanged += CantarElectronic_WeightChanged;
            if (globalShare.CantarElectronic.StartContinuousRead())
            {
                ShowHidePanelCitireCantar();
            }
        }

        /// <summary>
        /// Toggles rather than sets visibility, so the panel's state depends on tick and untick
        /// alternating. The customer display form, when it exists, mirrors the new state.
        /// </summary>
        private void ShowHidePanelCitireCantar()
        {
            panel_CitireCantitateCantar.Visible = !panel_CitireCantitateCantar.Visible;
            if (Classes.global.frmDisplayClient != null)
            {
                Classes.global.frmDisplayClient.panel_CitireCantitateCantar.Visible = panel_CitireCantitateCantar.Visible;
            }

            searchControl.Focus();
        }

        /// <summary>
        /// Weight events may arrive off the UI thread. `BeginInvoke` queues `WeightChanged` on the
        /// UI thread without waiting; on the UI thread it is called directly with null arguments,
        /// which it ignores.
        /// </summary>
        private void CantarElectronic_WeightChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(WeightChanged));
                return;
            }
            WeightChanged(null, null);
        }

        /// <summary>
        /// Reads `CurrentWeight` from the scale instead of the event arguments, and shows the
        /// continuous-read panel on every change. With no article chosen, only the weight is shown
        /// and the labels return to their placeholders.
        /// </summary>
        private void WeightChanged(object sender, EventArgs e)
        {
            panel_CitireContinuaCantar.Visible = true;
            var weight = globalShare.CantarElectronic.CurrentWeight;
            txt_Cantitate.Text = weight.ToString("N3");
            lbl_CantitateCantar.Text = weight.ToString("N3") + " KG";
            if (articolCantar == null)
            {
                lbl_DenumireProdusCantar.Text = "scaneaza articol";
                lbl_PretUnitarProdusCantar.Text = "pret / kg";
                lbl_TotalProdusCantar.Text = "0.00 RON";
                return;
            }

            // Each reading overwrites the article's quantity. The article is added to the order
            // only when the accept button is pressed.
            articolCantar.Cantitate = weight;
            lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
            lbl_PretUnitarProdusCantar.Text = articolCantar.Pret_TVA.ToString("N2") + " RON / " + (articolCantar.Um == string.Empty ? " kg" : articolCantar.Um);
            lbl_TotalProdusCantar.Text = Math.Round(articolCantar.Cantitate * articolCantar.Pret_TVA, 2, MidpointRounding.AwayFromZero).ToString("N2") + " RON";
            searchControl.Focus();
        }

        /// <summary>
        /// Needs a chosen article. The local copy survives the untick on the next line, which nulls
        /// `articolCantar`. The article is added only after reading has stopped. Finally the panel
        /// is forced hidden, whatever the toggle left.
        /// </summary>
        private void vistaButton_AcceptCitireCantar_Click(object sender, EventArgs e)
        {
            if (articolCantar == null)
            {
                Form_MessageBox.Show("Alegeti articolul.", ESVGImage.error_icon);
                return;
            }
            ArticolVandut articol = articolCantar; // unticking Citire continua forgets the article
            vistaCheckBox_CitireContinuaCantar.Checked = false;
            globalShare.CantarElectronic.StopContinuousRead();
            AdaugaArticolLaComanda(articol);
            articolCantar = null;
            panel_CitireCantitateCantar.Visible = false;
        }

        /// <summary>
        /// Stops reading and refocuses search before unticking. The explicit hide after the untick
        /// also covers the case where the box was already unticked and nothing toggled.
        /// </summary>
        private void vistaButton_RenuntCitireCantar_Click(object sender, EventArgs e)
        {
            globalShare.CantarElectronic.StopContinuousRead();
            searchControl.Focus();
            vistaCheckBox_CitireContinuaCantar.Checked = false; // unticking toggles the panel: hidden after it
            panel_CitireCantitateCantar.Visible = false;
        }

        #endregion Cantar

        #region Grupe / Gestiuni

        /// <summary>
        /// Number of group buttons that fit in one column: padded inner height, integer-divided by
        /// the configured group button height. Example: height 500 with 10 + 10 padding gives 480 /
        /// 60 = 8.
        /// </summary>
        private void flowLayoutPanel_Grupe_Resize(object sender, EventArgs e)
        {
            nrMaxGrupePeColoana = (flowLayoutPanel_GrupeGestiuni.Height - flowLayoutPanel_GrupeGestiuni.Padding.Top - flowLayoutPanel_GrupeGestiuni.Padding.Bottom) / ConfigGlobal.SetariGeneraleGrupa.Size.Height;
        }

        /// <summary>
        /// Whenever the current client changes while the amount to pay is negative, the transfer
        /// document type is cleared to an empty value.
        /// </summary>
        private void clientiBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            if (TOTALPLATA() < 0)
            {
                cbo_TipDocumentTransfer.SelectedValue = "";
            }
        }

        #endregion

        #region Panel cautare articole

        /// <summary>
        /// Acts as a toggle: a second press hides the menu, otherwise the menu opens just below the
        /// button.
        /// </summary>
        private void vistaButton_CampCautare_Click(object sender, EventArgs e)
        {
            if (contextMenuStrip_CampuriCautare.Visible)
            {
                contextMenuStrip_CampuriCautare.Hide();
                return;
            }

            contextMenuStrip_CampuriCautare.Show(vistaButton_CampCautare, 0, vistaButton_CampCautare.Height);
        }

        /// <summary>
        /// The chosen item's `Tag` becomes the new default search field. Before that, the previous
        /// default is kept in `oldSearchField` if it differs. The placeholder and menu checks are
        /// refreshed only when the description actually changes. An active search is rerun with the
        /// new field.
        /// </summary>
        private void toolStripMenuItemCustomText2_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItemCustomText;
            string newSearchField = item.Tag.ToString();
            if (ConfigGlobal.default_search_field != oldSearchField)
            {
                oldSearchField = ConfigGlobal.default_search_field;
            }
            ConfigGlobal.default_search_field = newSearchField;

            if (txt_CautaArticol.PlaceHolder != ConfigGlobal.DefaultSearchFieldDescription)
            {
                CheckSearchFieldMenuItem();
                txt_CautaArticol.PlaceHolder = ConfigGlobal.DefaultSearchFieldDescription;
            }

            if (!Functions.IsNullOrEmpty(txt_CautaArticol.Text))
            {
                vistaButton_CautaArticole.PerformClick();
            }
        }

        #endregion

        #region Pret modificat la client

        /// <summary>
        /// Needs the `incasare_bon` right. Without it, another user must log in, and that user must
        /// hold the right. Every path disposes the login form. The order's payments are then
        /// replaced by one row, cleared both locally and in `comenzi_incasari`.
        /// </summary>
        private void vistaButton_AlteMijloaceDeIncasare_Click(object sender, EventArgs e)
        {
            flowLayoutPanel_FastCash.Visible = false;

            if (!globalShare.currentUser.ActionRights[EActionRights.incasare_bon])
            {
                Form_Autentificare formAutentificare = new Form_Autentificare(true, "Alte mij. de incasare, bon " + _bon.NrComanda, null);
                if (formAutentificare.ShowDialog(this) == DialogResult.OK)
                {
                    if (!formAutentificare.SelectedUser.ActionRights[EActionRights.incasare_bon])
                    {
                        formAutentificare.Dispose();
                        Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.error_icon);
                        return;
                    }
                    formAutentificare.Dispose();
                }
                else
                {
                    formAutentificare.Dispose();
                    return;
                }
            }

            ds_Tables.incasari.Clear();
            // Deletes every stored payment row of this order, so the single row added below is the
            // only one left.
            FbCommand cmdDelete = new FbCommand("", globalShare.GetDataConnectionServer()) { CommandText = "DELETE FROM comenzi_incasari WHERE id_comanda=@id_comanda" };
            cmdDelete.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;
            Functions.OpenConnection(cmdDelete.Connection);
            cmdDelete.ExecuteNonQuery();
            Functions.CloseConnection(cmdDelete.Connection);

            // The same `TOTALPLATA()` value fills both amount arguments, so the one
            // "ALTE_MODALITATI" row covers the whole total.
            ds_Tables.incasari.AddincasariRow(-1, _bon.IdComanda, DateTime.Now, int.Parse(globalShare.currentUser.Cod), _bon.CodMasa, "ALTE_MODALITATI", TOTALPLATA(), "", TOTALPLATA(), false);
            // The table was just cleared, so row 0 is the row just added. Its first two cells are
            // locked against editing.
            extendedDataGridView_Incasari.Rows[0].Cells[0].ReadOnly = true;
            extendedDataGridView_Incasari.Rows[0].Cells[1].ReadOnly = true;
            CalculeazaSumeIncasate();
        }

        #endregion Pret modificat la client

        #region Panel Alimentare

        /// <summary>
        /// Returns to the default selling state (quantity "1.000", no selection, sold-articles
        /// panel) and recomputes button states.
        /// </summary>
        private void vistaButton_Return_Click(object sender, EventArgs e)
        {
            txt_Cantitate.Text = "1.000";
            SelectedArticol = null;
            ShowMainArticolePanel(panel_ArticoleVandute);
            SetButtonStates();
        }

        /// <summary>
        /// Enter is marked handled so the text box does not process it, and it starts a search only
        /// when there is text. Other keys pass through unchanged.
        /// </summary>
        private void txt_CautaArticol_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                if (txt_CautaArticol.Text != string.Empty)
                {
                    vistaButton_CautaArticole.PerformClick();
                }
                return;
            }
        }

        #endregion Panel Alimentare

        #region Panel Incasare

        #region Anulare incasare

        /// <summary>
        /// `AnuleazaIncasare` returns whether the payment was cancelled. Only then is the order
        /// reopened with `true`, and the payment panel shown with whether `bonCurent.Total` is
        /// positive.
        /// </summary>
        private void btn_AnuleazaIncasare_Click(object sender, EventArgs e)
        {
            if (globalShare.currentUser.AnuleazaIncasare(_bon.IdComanda, _bon.NrComanda, _bon.DataComanda, TOTALPLATA(), false, false))
            {
                DeschideBon(_bon.IdComanda, true);
                AfiseazaIncasare(bonCurent.Total > 0);
            }
        }

        #endregion Anulare incasare

        #region Schimbare mod plata

        /// <summary>
        /// The virtual keyboard opens only for the amount column. The grid reuses editing controls,
        /// so `KeyUp` is removed before it is added, to keep one handler per control.
        /// </summary>
        private void extendedDataGridView_Incasari_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if ((sender as DataGridViewEx).CurrentCell.OwningColumn == Column_Valoare)
            {
                ControlLibrary2015.Forms.Form_VirtualKeyboard.ShowKeyboard(e.Control
                    , ControlLibrary2015.Forms.Form_VirtualKeyboard.KeyboardFormat.AlphaNumericalCentered
                    , ControlLibrary2015.Forms.Form_VirtualKeyboard.KeyboardPreferredPosition.centered);
            }

            e.Control.KeyUp -= Control_KeyUp;
            e.Control.KeyUp += Control_KeyUp;
        }

        /// <summary>
        /// Ctrl+Enter is forwarded to the form's key handler. Editing the amount of a non-NUMERAR
        /// row recomputes the first row of `bs_Incasari` as `TOTALPLATA()` minus all non-NUMERAR
        /// amounts, never below 0. Example: total 100, this row 30, other non-cash rows 20: the
        /// first row gets 50.
        /// </summary>
        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Return)
                {
                    Form_MarketSell_KeyDown(this, e);
                    return;
                }
                if (extendedDataGridView_Incasari.CurrentRow.Cells[Column_ModPlata.Index].Value.ToString() == "NUMERAR")
                {
                    return;
                }

                if (extendedDataGridView_Incasari.CurrentCell.OwningColumn != Column_Valoare)
                {
                    return;
                }

                // Parses the live editor text, so the remainder follows each key release. Partial
                // text that does not parse, like an empty box, throws, and the empty catch leaves
                // the previous value.
                decimal valoareCurenta = decimal.Parse((sender as TextBox).Text);
                decimal incasatCurent = 0;

                for (int i = 0; i < extendedDataGridView_Incasari.Rows.Count; i++)
                {
                    if (i != extendedDataGridView_Incasari.CurrentRow.Index && extendedDataGridView_Incasari.Rows[i].Cells[Column_ModPlata.Index].Value.ToString() != "NUMERAR")
                    {
                        valoareCurenta += decimal.Parse(extendedDataGridView_Incasari.Rows[i].Cells[Column_Valoare.Index].Value.ToString());
                    }
                }

                incasatCurent = TOTALPLATA() - valoareCurenta;
                (bs_Incasari[0] as DataRowView)["valoare"] = incasatCurent > 0 ? incasatCurent : 0;
                bs_Incasari.EndEdit();
            }
            catch (Exception)
            {
            }
        }

        #endregion Schimbare mod plata

        #region DIN PDV

        /// <summary>
        /// Checked each time the menu opens, so the internal-note print item follows the rights of
        /// the current user.
        /// </summary>
        private void contextMenuStrip_OperatiiSpeciale_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            toolStripMenuItemCustomText_TiparesteBonComanda.Visible = globalShare.currentUser.ActionRights[EActionRights.tiparire_nota_interna];
        }

        /// <summary>
        /// Hover styling: leaving restores black and entering sets white, on both `ForeColor` and
        /// `TextCustom.ForeColor`.
        /// </summary>
        private void vistaButton_Incasare_MouseLeave(object sender, EventArgs e)
        {
            vistaButton_Incasare.ForeColor = Color.Black;
            vistaButton_Incasare.TextCustom.ForeColor = Color.Black;
        }

        private void vistaButton_Incasare_MouseEnter(object sender, EventArgs e)
        {
            vistaButton_Incasare.ForeColor = Color.White;
            vistaButton_Incasare.TextCustom.ForeColor = Color.White;
        }

        #endregion DIN PDV

        #endregion Panel Incasare

        #region Panel Grupe / Gestiuni

        private void vistaRadioButton_Grupa_Click(object sender, EventArgs e)
        {
            AfiseazaGrupe();
        }

        private void vistaRadioButton_Gestiune_Click(object sender, EventArgs e)
        {
            AfiseazaGestiuni();
        }

        private void vistaRadioButton_Articole_Click(object sender, EventArgs e)
        {
        }

        #region Factura

        /// <summary>
        /// Does nothing without a current order row, or when the order has no invoice. Otherwise it
        /// loads the Factura settings, prepares the report with `false` and displays it.
        /// </summary>
        private void vistaButton_VizualizeazaFactura_Click(object sender, EventArgs e)
        {
            DataRowView drv = bs_Comenzi.Current as DataRowView;

            if (drv == null)
            {
                return;
            }

            if (HasFactura)
            {
                globalShare.RapoarteSetari[ReportType.Factura].LoadSettings();
                PrepareRaportFactura(false);
                AfiseazaFacturaComanda(ReportType.Factura, false);
            }
        }
        #endregion Factura

        #region Grupe

        /// <summary>
        /// Paging is routed by the current view mode. Any other mode ignores the button.
        /// </summary>
        private void btn_BackGrupeGestiuni_Click(object sender, EventArgs e)
        {
            switch (_currentGrupeGestiuniViewMode)
            {
                case GrupeGestiuniViewMode.Grupe:
                    GoBackOnePageGrupe();
                    break;

                case GrupeGestiuniViewMode.Gestiuni:
                    GoBackOnePageGestiuni();
                    break;

                default:
                    break;
            }
        }

        private void btn_ForwardGrupeGestiuni_Click(object sender, EventArgs e)
        {
            switch (_currentGrupeGestiuniViewMode)
            {
                case GrupeGestiuniViewMode.Grupe:
                    GoForwardOnePageGrupe();
                    break;

                case GrupeGestiuniViewMode.Gestiuni:
                    GoForwardOnePageGestiuni();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The payment panel is shown with `true` after the fiscal-code dialog, whatever the
        /// dialog's outcome.
        /// </summary>
        private void vistaButton_CUIPeBon_Click(object sender, EventArgs e)
        {
            AfiseazaFormCuiPeBon();
            AfiseazaIncasare(true);
        }

        /// <summary>
        /// The dialog starts from the client's fiscal code passed through `GetCFWithoutRO`. Its
        /// result and `DRVClient` are read before `Dispose`. Only a Yes with a chosen client
        /// changes anything.
        /// </summary>
        private void AfiseazaFormCuiPeBon()
        {
            Form_CUIPeBon formCUIPeBon = new Form_CUIPeBon(_bon.ClientBon.CodFiscal.GetCFWithoutRO());
            var dlgt = formCUIPeBon.ShowDialog(this);
            var drvClient = formCUIPeBon.DRVClient;
            formCUIPeBon.Dispose();

            if (dlgt == DialogResult.Yes && drvClient != null)
            {
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                // The order row gets "C" and the chosen client's fields. The address is trimmed
                // and cut with `LEFT(100)`.
                drv["tip_doc"] = "C";
                drv["cod_client"] = drvClient["cod"].ToString().Trim();
                drv["denumire_client"] = drvClient["denumire"].ToString().Trim();
                drv["cont_client"] = drvClient["analitic"].ToString().Trim();
                drv["adresa"] = drvClient["adresa"].ToString().Trim().LEFT(100);
                drv.EndEdit();

                // `_bon`'s client is rebuilt from the code alone, and `GetData` fills in the rest.
                _bon.ClientBon = new Client() { Cod = drvClient["cod"].ToString().Trim() };
                _bon.ClientBon.GetData();
                _bon.TipDocumentTransfer = drv["tip_doc"].ToString().Trim();

                var cmd = new FbCommand("", globalShare.GetDataConnectionServer());

                // Both flags are set before the `UPDATE` is sent.
                modificareLocala = true;
                localEvents++;

                cmd.CommandText = "UPDATE comenzi SET cod_client=@cod_client,denumire_client=@denumire_client,cont_client=@cont_client,adresa=@adresa,tip_doc=@tip_doc WHERE id=@id";
                cmd.Parameters.Add("@cod_client", FbDbType.VarChar).Value = drv["cod_client"];
                cmd.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = drv["denumire_client"];
                cmd.Parameters.Add("@cont_client", FbDbType.VarChar).Value = drv["cont_client"];
                cmd.Parameters.Add("@adresa", FbDbType.VarChar).Value = drv["adresa"];
                cmd.Parameters.Add("@tip_doc", FbDbType.VarChar).Value = drv["tip_doc"];
                cmd.Parameters.Add("@id", FbDbType.Integer).Value = drv["id"];

                // The connection is closed and the command disposed even when the `UPDATE` throws.
                // The exception then propagates, and `RefreshInformatiiComanda` is skipped.
                try
                {
                    Functions.OpenConnection(cmd);
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    Functions.CloseConnection(cmd);
                    cmd.Dispose();
                }

                RefreshInformatiiComanda();
            }
        }

        private void vistaButton_IncaseazaAvans_Click(object sender, EventArgs e)
        {
            // The advance is the payments recorded so far, capped at the amount due. Example:
            // payments 150 against a total of 120 give 120.
            decimal sumaAvansInregistrata = Math.Min(ds_Tables.incasari.Select(incasare => incasare.valoare).Sum(), TOTALPLATA());
            // Quantity -1 makes it a negative line at that price. VAT is `tvaMare` only for a
            // VAT-paying firm, otherwise 0.
            var articolAvansare = new ArticolVandut("", "AVANS")
            {
                Um = "BUC",
                DenumireTip = "Nedefinit",
                Nestocat = true,
                Tva = globalShare.firmaSaga.IsPlatitorTVA ? globalShare.tvaMare : 0,
                Pret_TVA = sumaAvansInregistrata,
                Cantitate = -1,
                IDComandaAvans = _bon.IdComanda
            };

            // An advance needs a client on the sale. Otherwise the clients panel opens, and
            // transfer-type editing is allowed only while `NrFactura` is empty.
            if (Functions.IsNullOrEmpty(_bon.ClientBon.Cod))
            {
                Form_MessageBox.Show("Pentru incasa un avans este necesar sa asociati un client cu aceasta vanzare.", ESVGImage.error_icon);
                ShowMainPanel(panel_Clienti);
                panel_TipDocumentTransfer.Enabled = _bon.NrFactura == string.Empty;
                CitesteClienti();
                return;
            }

            // The fiscal receipt for the advance is printed only when the sale was recorded
            // successfully.
            if (IncaseazaVanzareBon(articolAvansare))
            {
                TiparesteBonFiscal(false, articolAvansare);
            }
        }

        /// <summary>
        /// Only detail rows with a positive `IDComandaAvans` open the payment dialog. If that
        /// dialog reports the payment cancelled, `StergeArticol` is called after the form is
        /// disposed.
        /// </summary>
        private void btn_DetaliiAvans_Click(object sender, EventArgs e)
        {
            DataRowView drv = bs_ComenziDetalii.Current as DataRowView;

            if (drv == null)
            {
                return;
            }

            ArticolVandut articolAvans = ArticolVandut.FromDataRow(drv.Row);
            if (articolAvans.IDComandaAvans > 0)
            {
                Form_AfiseazaIncasare formAfiseazaIncasare = new Form_AfiseazaIncasare(articolAvans.IDComandaAvans, _bon.NrComanda, articolAvans.DataAdaugare);
                formAfiseazaIncasare.ShowDialog(this);
                bool incasareAnulata = formAfiseazaIncasare.IncasareAnulata;
                formAfiseazaIncasare.Dispose();
                if (incasareAnulata)
                {
                    StergeArticol();
                }
            }
        }

        #endregion

        private void toolStripMenuItemCustomText_AfiseazaTastatura_Click(object sender, EventArgs e)
        {
            globalShare.ShowVirtualKeyboard();
        }

        private void cbo_TipDocumentTransfer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            RefreshButonGenereazaFactura();
        }

        /// <summary>
        /// "B" disables invoice generation, and any other value enables it. The cast makes this set
        /// `Control.Enabled`, not any same-named member the button type declares.
        /// </summary>
        private void RefreshButonGenereazaFactura()
        {
            (vistaButton_GenereazaFactura as Control).Enabled = cbo_TipDocumentTransfer.SelectedValue.ToString() != "B";
        }

        /// <summary>
        /// Filters live only while the list or button article view is visible. Otherwise, searching
        /// waits for Enter or the search button.
        /// </summary>
        private void txt_CautaArticol_TextChanged(object sender, EventArgs e)
        {
            if (panel_ArticoleListView.Visible || panel_ArticoleButtonView.Visible)
            {
                FiltreazaArticole();
            }
        }

        
        #endregion
    }
}
