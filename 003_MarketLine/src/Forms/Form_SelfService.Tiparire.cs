/*
 * Handles the self-service form's printing, scale-reading and payment-entry events. Reports sit in
 * the first page of customTabControl_Rapoarte, hosted either by a CrystalReportViewerEx or by a
 * PrintPreviewControlEx, and the type of that control decides how printing runs. After a Crystal
 * invoice prints, ClearReportCache closes and disposes every Crystal document and empties the tab
 * control. The weighed article is shared through articolCantar: scanning sets it, and both the
 * timer tick and the WeightChanged path write the current weight into it and into the labels.
 * Accepting the weight adds it to the order. In the payments grid, edits in non-cash rows
 * recompute the remainder stored in the first payment row.
 */
using System;
using System.Windows.Forms;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Drawing;

using CashRegisters.Classes.Case;
using ControlLibrary2015;

using ControlLibrary2015.Menus;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.UserControls;
using ControlLibrary2015.CrystalReports;
using ControlLibrary2015.DateTimePickers;
using ControlLibrary2015.TabControls;
using ControlLibrary2015.Forms;
using ControlLibrary2015.TextBoxes;
using ControlLibrary2015.RadioButtons;
using ControlLibrary2015.CheckBoxes;

using BaseLine;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using System.Data.SqlClient;
using System.Net.Sockets;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;





namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {                        
        #region formValidation



        private void TiparesteDocumentCrystal()
        {
            // This line runs before the try, so the first tab must already hold a
            // CrystalReportViewerEx whose ReportSource is a ReportDocument.
            ReportDocument rd = ((customTabControl_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).ReportSource as ReportDocument);
            
            try
            {
                // Arguments are one copy, not collated, and start and end pages 0, which in
                // Crystal means every page.
                rd.PrintToPrinter(1, false, 0, 0);
            }
            catch (Exception ex)
            {
                // The printer name goes on a second line of the message so the operator sees which
                // printer failed. The viewer's PrintReport then gives an interactive print as a
                // second attempt.
                Form_MessageBox.Show(ex.Message + Environment.NewLine+rd.PrintOptions.PrinterName , ESVGImage.Error);
                ((customTabControl_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx) as CrystalReportViewer).PrintReport();
            }
        }


        /// <summary>
        /// Pages holding other controls are only dropped by the Clear below and are not disposed
        /// here. An exception mid-loop skips the Clear and leaves the tabs in place, and the
        /// exception is only shown to the user.
        /// </summary>
        private void ClearReportCache()
        {
            try
            {
                foreach (TabPageEx tpe in customTabControl_Rapoarte.TabPages)
                {
                    // A tab with no controls makes Controls[0] throw, and the catch below handles
                    // it.
                    if ((tpe.Controls[0] as Control) is CrystalReportViewerEx)
                    {
                        ReportDocument rdTemp = ((tpe.Controls[0] as CrystalReportViewerEx).ReportSource as ReportDocument);
                        // The null-conditional calls skip a viewer whose ReportSource is unset or
                        // is not a ReportDocument.
                        rdTemp?.Close();
                        rdTemp?.Dispose();
                    }
                }
                // This runs only after the loop, so each document is closed before the viewer
                // showing it leaves the form.
                customTabControl_Rapoarte.TabPages.Clear();
                
            }
            catch (Exception ex)
            {
                Form_MessageBox.Show(ex.Message, ESVGImage.Error);
            }            
        }


        /// <summary>
        /// Does nothing when no report tab exists. Once a print path returns, the quantity goes
        /// back to 1.000 and the selection is cleared, whether or not a printer actually produced
        /// output.
        /// </summary>
        private void vistaButton_TiparesteFactura_Click(object sender, EventArgs e)
        {
            if (customTabControl_Rapoarte.TabPages.Count == 0)
                return;

            if ((customTabControl_Rapoarte.TabPages[0].Controls[0] as Control) is CrystalReportViewerEx)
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
        /// Prints two copies in a row, with id_exemplar set to 1 and then 2 so each copy can carry
        /// its own value. Unlike the Crystal path, this path has no try block and leaves the report
        /// tab open.
        /// </summary>
        private void TiparesteFacturaPrintDocument()
        {
            PrintPreviewControlEx ppc = (customTabControl_Rapoarte.TabPages[0].Controls[0] as PrintPreviewControlEx);
            ppc.Raport.Parameters["header_text"] = "";
            ppc.Raport.Parameters["footer_text"] = richTextBox_InformatiiSuplimentareFactura.Text;
            for (int i = 1; i < 3; i++)
            {
                ppc.Raport.Parameters["id_exemplar"] = i;
                ppc.Raport.PrintDocument.Print();
            }
        }

        /// <summary>
        /// Any failure is swallowed and replaced by the viewer's interactive PrintReport. In every
        /// case the report tabs are then cleared, so printing again needs the report rebuilt.
        /// </summary>
        private void TiparesteFacturaCrystal()
        {            
            ReportDocument rd = ((customTabControl_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx).ReportSource as ReportDocument);

            try
            {                                     
                // Contains is case-sensitive. Only a tab whose caption includes "Factura" gets the
                // header, footer and A5 parameters, and any other report prints with the values it
                // already has.
                if (customTabControl_Rapoarte.TabPages[0].Text.Contains("Factura"))
                {
                    rd.SetParameterValue("header_text", String.Empty);
                    rd.SetParameterValue("footer_text", richTextBox_InformatiiSuplimentareFactura.Text);
                    // A5 receives the radio button's bool, so an unchecked button sends false
                    // rather than leaving the parameter unset.
                    rd.SetParameterValue("A5", vistaRadioButton_FormatA5.Checked);
                }
                rd.PrintToPrinter(1, false, 0, 0);

            }
            catch
            {
                ((customTabControl_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx) as CrystalReportViewer).PrintReport();
            }

            // This runs after both the normal path and the fallback. The fallback print dialog has
            // therefore returned before the documents are disposed.
            ClearReportCache();
        }

        private void vistaButton_RefreshReport_Click(object sender, EventArgs e)
        {
            // Settings are saved before the Factura report settings are reloaded with
            // LoadSettings(null), then the report is rebuilt with the negation of HasFactura.
            Properties.Settings.Default.Save();
            globalShare.RapoarteSetari[ReportType.Factura].LoadSettings(null);
            AfiseazaFacturaComanda(ReportType.Factura, !HasFactura);
        }
         
        private void vistaRadioButton_FormatPersonalizat_Click(object sender, EventArgs e)
        {
            // Same reload-and-rebuild as the refresh button, but for FacturaFiscalaCrystal, and
            // nothing is saved first.
            globalShare.RapoarteSetari[ReportType.FacturaFiscalaCrystal].LoadSettings(null);
            AfiseazaFacturaComanda(ReportType.FacturaFiscalaCrystal, !HasFactura);
        }

        private void vistaButton_AfiseazaTotal_Click(object sender, EventArgs e)
        {
            // Sends "TOTAL" with two empty middle fields and the order total in N2 format, for
            // example 123.4 shown as "123.40".
            globalShare._customerDisplay.ShowText("TOTAL", "", "", TOTALPLATA().ToString("N2"));
        }

        private void vistaButton_SincronizeazaArticole_Click(object sender, EventArgs e)
        {
            // The sync must come before the Firebird read so the article list reflects the synced
            // data.
            globalShare.SincronizeazaDateSaga(true, false);
            CitesteArticoleFirebird();
        }

        #endregion

        #region Procedures and Fnctions

        #region Istoric
        private void complexDateTime_Istoric_ValueChanged(ValueChangedEventArgs e)
        {
            CitesteIstoric();
        }
        #endregion

        /// <summary>
        /// Polling path for the scale. An invalid configuration stops the timer, warns once and
        /// unticks continuous reading so later ticks do not repeat the message.
        /// </summary>
        private void timer_CitesteCantitateCantar_Tick(object sender, EventArgs e)
        {
            if (!globalShare.CantarElectronic.IsConfigValid)
            {
                timer_CitesteCantitateCantar.Stop();
                timer_CitesteCantitateCantar.Enabled = false;
                Form_MessageBox.Show("Configurati cantarul electronic.", ESVGImage.Error);
                vistaCheckBox_CitireContinuaCantar.Checked = false;
                return;
            }
            // The current quantity text is parsed and handed to ReadWeight. Text that does not
            // parse as a decimal throws before any label changes.
            decimal cantitate = globalShare.CantarElectronic.ReadWeight(decimal.Parse(txt_Cantitate.Text));
            txt_Cantitate.Text = cantitate.ToString("N3");
            lbl_CantitateCantar.Text = cantitate.ToString("N3");
            
            if (articolCantar == null)
                return;

            articolCantar.Cantitate = cantitate;
            lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
            // With an empty unit, this polling path shows " buc", while WeightChanged shows " kg".
            lbl_PretUnitarProdusCantar.Text =  (articolCantar.Pret_TVA).ToString("N2")+" / "+ (articolCantar.Um==String.Empty ?" buc":articolCantar.Um);
            // The total is rounded half away from zero to two places. For example, Pret_TVA 12.50
            // × Cantitate 0.347 = 4.3375, shown as "4.34 RON".
            lbl_TotalProdusCantar.Text = (Math.Round(articolCantar.Cantitate * articolCantar.Pret_TVA, 2, MidpointRounding.AwayFromZero)).ToString("N2") + " RON";

            // Focus goes back to searchControl so the next keyboard or scanner input lands there.
            searchControl.Focus();
        }

        /// <summary>
        /// Unticking drops the weighed article, stops the scale and resets the placeholder labels.
        /// Ticking starts continuous reading and shows the panel only if StartContinuousRead
        /// returns true. Both branches toggle the panel instead of setting it, so its visibility
        /// relies on the two branches alternating.
        /// </summary>
        private void vistaCheckBox_CitireContinua_CheckedChanged(object sender, EventArgs e)
        {
            if (!vistaCheckBox_CitireContinuaCantar.Checked)
            {                            
                //oprire citire continua daca operatiunea a esuat sau s-a anulat
                articolCantar = null;
                globalShare.CantarElectronic.StopContinuousRead();
                lbl_DenumireProdusCantar.Text = "scaneaza articol";
                lbl_PretUnitarProdusCantar.Text = "pret / kg";
                lbl_TotalProdusCantar.Text = "0.00 RON";
                ShowHidePanelCitireCantar();
            }
            else
            {
                //initializare citire continua
                globalShare.CantarElectronic.WeightChanged -= CantarElectronic_WeightChanged;
                // Removing the handler before adding it keeps exactly one subscription, even when
                // the box is ticked repeatedly.
                globalShare.CantarElectronic.WeightChanged += CantarElectronic_WeightChanged;
                
                //pornire citire continua
                if(globalShare.CantarElectronic.StartContinuousRead())
                    ShowHidePanelCitireCantar();                
            }
        }

        private void ShowHidePanelCitireCantar()
        {                                                        
            // This is a toggle, so a second call in the same direction hides a panel that should
            // be shown.
            panel_CitireCantitateCantar.Visible = !panel_CitireCantitateCantar.Visible;
            // The client-facing display form mirrors the panel only when it exists, and a null
            // frmDisplayClient is skipped.
            if (MarketLine.Classes.global.frmDisplayClient != null)
            {
                MarketLine.Classes.global.frmDisplayClient.panel_CitireCantitateCantar.Visible
                    = panel_CitireCantitateCantar.Visible;
            }
         
            searchControl.Focus();
        }


      

        /// <summary>
        /// The scale may raise its event off the UI thread. BeginInvoke queues WeightChanged on the
        /// form's thread without blocking the caller, and WeightChanged reads the scale itself, so
        /// no arguments are forwarded.
        /// </summary>
        void CantarElectronic_WeightChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(WeightChanged));
                return;
            }
            else
            {
                WeightChanged(null, null);
            }
        }

        void WeightChanged(object sender, EventArgs e)
        {            
            panel_CitireContinuaCantar.Visible = true;
            // The weight comes from CurrentWeight at the moment this runs on the UI thread, not
            // from the event, so queued calls all show the latest value.
            decimal cantitate = globalShare.CantarElectronic.CurrentWeight;
            txt_Cantitate.Text = cantitate.ToString("N3");
            lbl_CantitateCantar.Text = cantitate.ToString("N3")+" KG";
            
            // With no article scanned yet, only the weight is shown and the article labels keep
            // their placeholders.
            if (articolCantar == null)
            {
                lbl_DenumireProdusCantar.Text = "scaneaza articol";
                lbl_PretUnitarProdusCantar.Text = "pret / kg";
                lbl_TotalProdusCantar.Text = "0.00 RON";
                return;
            }

            articolCantar.Cantitate = cantitate;
            lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
            lbl_PretUnitarProdusCantar.Text = (articolCantar.Pret_TVA).ToString("N2") + " RON / " + (articolCantar.Um == string.Empty ? " kg" : articolCantar.Um);
            // Same rounding as the polling path: 0.5 kg at 9.99 gives 4.995, shown as "5.00 RON".
            lbl_TotalProdusCantar.Text = (Math.Round(articolCantar.Cantitate * articolCantar.Pret_TVA, 2, MidpointRounding.AwayFromZero)).ToString("N2") + " RON";

            searchControl.Focus();
        }

        /// <summary>
        /// Refuses to continue without a scanned article. Otherwise it stops reading, adds the
        /// article with its last weight to the order and hides the panel directly instead of
        /// toggling it.
        /// </summary>
        private void vistaButton_AcceptCitireCantar_Click(object sender, EventArgs e)
        {
            if (articolCantar == null)
            {
                Form_MessageBox.Show("Alegeti articolul.", ESVGImage.Error);
                return;
            }

            ArticolVandut articol = articolCantar; // unticking Citire continua forgets the article
            vistaCheckBox_CitireContinuaCantar.Checked = false;
            globalShare.CantarElectronic.StopContinuousRead();

            AdaugaArticolLaComanda(articol);
            articolCantar = null;
            // Setting Visible to false directly gives a known end state, whatever the checkbox
            // handler's toggle left behind.
            panel_CitireCantitateCantar.Visible = false;
        }

        /// <summary>
        /// Stops the scale before unticking, then forces the panel hidden. The article itself is
        /// cleared by the unticking handler.
        /// </summary>
        private void vistaButton_RenuntCitireCantar_Click(object sender, EventArgs e)
        {
            globalShare.CantarElectronic.StopContinuousRead();
            vistaCheckBox_CitireContinuaCantar.Checked = false; // unticking toggles the panel: hidden after it
            panel_CitireCantitateCantar.Visible = false;
        }

        #endregion

        #region Globals

        private void flowLayoutPanel_Grupe_Resize(object sender, EventArgs e)
        {            
            // Integer division gives how many whole group buttons fit in one column. For example,
            // height 500 minus padding 10 + 10 leaves 480, and with a button height of 80 that
            // allows 6.
            nrMaxGrupePeColoana = (flowLayoutPanel_Grupe.Height - flowLayoutPanel_Grupe.Padding.Top - flowLayoutPanel_Grupe.Padding.Bottom) / ConfigGlobal.SetariGeneraleGrupa.Size.Height;
        }
        #endregion      

        #region Events

        #region Clienti

        private void clientiBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            
        }

        #endregion

        #region Cautare

        /// <summary>
        /// Clicking again while the menu is open closes it. Otherwise the menu opens just under the
        /// button, offset by the button's height.
        /// </summary>
        private void vistaButton_CampCautare_Click(object sender, EventArgs e)
        {
            if (contextMenuStrip_CampuriCautare.Visible)            
                contextMenuStrip_CampuriCautare.Hide();
            else
                contextMenuStrip_CampuriCautare.Show(vistaButton_CampCautare, 0, vistaButton_CampCautare.Height);
        }

        /// <summary>
        /// Each menu item's Tag holds the field name to search on. The previous default is kept in
        /// oldSearchField before it is replaced. The menu check mark and placeholder change only
        /// when the description differs, and a non-empty search box is searched again at once with
        /// the new field.
        /// </summary>
        private void toolStripMenuItemCustomText2_Click(object sender, EventArgs e)
        {            
            ToolStripItem tsi = sender as ToolStripItem;
                
            string nameField= tsi.Tag.ToString();

            if (ConfigGlobal.default_search_field != oldSearchField)
            {   
                oldSearchField = ConfigGlobal.default_search_field;
            }

            ConfigGlobal.default_search_field = nameField;
            if (txt_CautaArticol.PlaceHolder != ConfigGlobal.DefaultSearchFieldDescription)
            {
                CheckSearchFieldMenuItem();
                txt_CautaArticol.PlaceHolder = ConfigGlobal.DefaultSearchFieldDescription;                 
            }
            
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
                vistaButton_Cauta.PerformClick();                                                                                                   
        }
            
        #endregion

        #region IncasareComanda
        
        /// <summary>
        /// Replaces any recorded payments for the order with one ALTE_MODALITATI row for the full
        /// total. A user without the INCASARE right must get another user with that right to sign
        /// in, and the dialog is disposed on every path.
        /// </summary>
        private void vistaButton_AlteMijloaceDeIncasare_Click(object sender, EventArgs e)
        {
            flowLayoutPanel_FastCash.Visible = false;
            if (!globalShare.currentUser.ActionRights[EActionRights.INCASARE])
            {
                Form_Autentificare frmAuth = new Form_Autentificare(true, "Alte mij. de incasare, bon " + _bon.NrComanda.ToString());
                if (frmAuth.ShowDialog(this) == DialogResult.OK)
                {

                    if (!frmAuth.SelectedUser.ActionRights[EActionRights.INCASARE])
                    {
                        frmAuth.Dispose();
                        Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Error);
                        return;
                    }
                    frmAuth.Dispose();
                }
                else
                {
                    frmAuth.Dispose();                    
                    return;
                }
            }

            //sterg datele din tabela incasari
            ds_Tables.incasari.Clear();
          
            // Deleting the stored rows before adding the new local row keeps the database from
            // holding payments that no longer match the grid.
            FbCommand cmdIncasariDelete = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
            cmdIncasariDelete.CommandText = "DELETE FROM comenzi_incasari WHERE id_comanda=@id_comanda";
            cmdIncasariDelete.Parameters.Add(new FbParameter("@id_comanda", _bon.IdComanda));
            ControlLibrary2015.Functions.OpenConnection(cmdIncasariDelete.Connection);
            cmdIncasariDelete.ExecuteNonQuery();
            ControlLibrary2015.Functions.CloseConnection(cmdIncasariDelete.Connection);
            // The user's Cod must parse as an int. TOTALPLATA() is passed as both amounts of the
            // single row.
            ds_Tables.incasari.AddincasariRow(-1,_bon.IdComanda,DateTime.Now, int.Parse(globalShare.currentUser.Cod),_bon.CodMasa, "ALTE_MODALITATI", TOTALPLATA(), "", TOTALPLATA(), false);
            // The incasari table was just cleared, so the added row is expected to be grid row 0,
            // and its first two cells are locked.
            extendedDataGridView_Incasari.Rows[0].Cells[0].ReadOnly = true;
            extendedDataGridView_Incasari.Rows[0].Cells[1].ReadOnly = true;
            CalculeazaSumeIncasate();
        }

        /// <summary>
        /// Performs the same reset that follows invoice printing, and also refreshes the button
        /// states.
        /// </summary>
        private void vistaButton_Return_Click(object sender, EventArgs e)
        {
            txt_Cantitate.Text = "1.000";
            SelectedArticol = null;
            ShowMainArticolePanel(panel_ArticoleVandute);
            SetButtonStates();
        }

        private void vistaRadioButton_FiltruGrupa_CheckedChanged(object sender, EventArgs e)
        {
            
        }
        void linkLabel_CodFiscal_Click(object sender, EventArgs e)
        {
            
        }
        #endregion
        private void panel_Client_VisibleChanged(object sender, EventArgs e)
        {
            
        }

    
        private void vistaButton_Bonuri_Click(object sender, EventArgs e)
        {
            if (contextMenuStrip_Bonuri.Visible)
                contextMenuStrip_Bonuri.Hide();
            else
                contextMenuStrip_Bonuri.Show(vistaButton_Bonuri, 0, vistaButton_Bonuri.Height);
        }


        #endregion    

        private void txt_CautaArticol_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is marked handled so the text box does no default processing, and it starts
            // the search like clicking the button.
            if (e.KeyChar == (char)13)
            {
                e.Handled = true;
                vistaButton_Cauta.PerformClick();
            }
                
        }            

        private void btn_AnuleazaIncasare_Click(object sender, EventArgs e)
        {            
            // Only when the cancellation succeeds is the order reopened and the payment screen
            // started again.
            if (globalShare.currentUser.AnuleazaIncasare(_bon.IdComanda, _bon.NrComanda, _bon.DataComanda, TOTALPLATA(), false, false))
            {
                DeschideBon(_bon.IdComanda);
                vistaButton_Incasare.PerformClick();
            }
        }

        private void extendedDataGridView_Incasari_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control across cells, so the KeyUp handler is removed
            // first to avoid stacking duplicates.
            e.Control.KeyUp -= Control_TextChanged;
            DataGridViewEx dgv = sender as DataGridViewEx;

            if (dgv.CurrentCell.OwningColumn == Column_Valoare)
            {                
                Form_VirtualKeyboard.ShowKeyboard(e.Control, Form_VirtualKeyboard.KeyboardFormat.Numeric);
                // Recalculation is wired only for non-cash rows. Cash-row edits do not change the
                // remainder.
                if ((dgv.CurrentRow.Cells[Column_ModPlata.Index].Value.ToString() != ModalitatiPlata.NUMERAR.ToString()))                
                    e.Control.KeyUp += new KeyEventHandler(Control_TextChanged); 
            }
        }
        /// <summary>
        /// The typed value plus every other non-cash row is subtracted from the total, and the
        /// result, floored at zero, goes into the first payment item. For example, with a total of
        /// 100, card typed 60 and a voucher row of 25, that item becomes 15. If the sum exceeds
        /// 100, it becomes 0.
        /// </summary>
        private void Control_TextChanged(object sender, EventArgs e)
        {
            try
            {
                decimal valoare = decimal.Parse((sender as TextBox).Text);
                foreach (DataGridViewRow row in extendedDataGridView_Incasari.Rows)
                {
                    // The current row is skipped because its new value is still only in the
                    // editing text box.
                    if (row.Index != (extendedDataGridView_Incasari.CurrentRow.Index) && (row.Cells[Column_ModPlata.Index].Value.ToString() != ModalitatiPlata.NUMERAR.ToString()))
                        valoare += decimal.Parse(row.Cells[Column_Valoare.Index].Value.ToString());
                }
                decimal diferenta = TOTALPLATA() - valoare;

                (bs_Incasari[0] as DataRowView)["valoare"] = diferenta > 0 ? diferenta : 0;

                // Any parse error on partial input is silently ignored, so the first row keeps its
                // previous value.
                bs_Incasari.EndEdit();
            }
            catch (Exception)
            { 
                
            }
        }

        private void bs_ComenziDetalii_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // The range becomes 0 to count − 1, clamped at 0 for an empty list. The scroll
            // position returns to the top on every list change.
            vScrollBar1.Maximum = Math.Max(0, bs_ComenziDetalii.Count - 1);
            vScrollBar1.SmallChange = 1;
            vScrollBar1.Value = 0;
        }

        private void extendedDataGridView_ArticoleVandute_Scroll(object sender, ScrollEventArgs e)
        {
            
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            if (extendedDataGridView_ArticoleVandute.Rows.Count > 0)
            {
                if (e.NewValue == 0)
                {
                    extendedDataGridView_ArticoleVandute.FirstDisplayedScrollingRowIndex = 0;
                }
                else if (e.NewValue == vScrollBar1.Maximum - vScrollBar1.LargeChange + 1)
                {
                    extendedDataGridView_ArticoleVandute.FirstDisplayedScrollingRowIndex = vScrollBar1.Maximum;
                }
                else
                {
                    extendedDataGridView_ArticoleVandute.FirstDisplayedScrollingRowIndex = e.NewValue;
                }
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal, not from a
            // finalizer. The base class then releases the form's controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
