/*
 * This part of the self-service sales form holds the receipt totals and the toolbar button
 * handlers. The totals are LINQ sums over the order-detail rows of ds_Data that are not cancelled.
 * Most handlers switch the main area between the sold-items panel and the payment, client, history
 * or article-browsing panels, and several end by calling SetButtonStates. DeschideBonNou keeps the
 * context menu of open receipts within its limit before it starts a new receipt. CitesteIstoric
 * loads orders from the Firebird server for the chosen date range and shows them in the history
 * grid.
 */
using BaseLine;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.UserControls;
using CashRegisters;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.TabControls;
using ControlLibrary2015.UserControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using BaseLine.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        #region Methods

        /// <summary>
        /// Sums VALOARE over lines with ANULAT == 0; DefaultIfEmpty gives 0 when there are no lines
        /// or every line is cancelled. For example, lines of 10 and 5 with the 5 cancelled give 10.
        /// </summary>
        private decimal VALOARE()
        {
            return (from articol in ds_Data.COMENZI_DETALII
                    where articol.ANULAT == 0
                    select articol.VALOARE).DefaultIfEmpty(decimal.Zero).Sum();
        }

        /// <summary>
        /// Uses the same filter as VALOARE but sums the VAT column.
        /// </summary>
        private decimal TVA()
        {
            return (from articol in ds_Data.COMENZI_DETALII
                    where articol.ANULAT == 0
                    select articol.VALOARE_TVA).DefaultIfEmpty(decimal.Zero).Sum();
        }

        /// <summary>
        /// Uses the same filter and sums TOTAL, the amount the customer pays.
        /// </summary>
        private decimal TOTALPLATA()
        {
            return (from articol in ds_Data.COMENZI_DETALII
                    where articol.ANULAT == 0
                    select articol.TOTAL).DefaultIfEmpty(decimal.Zero).Sum();
        }

        /// <summary>
        /// Like TOTALPLATA, but it also drops lines whose name starts with "DISCOUNT CLIENT". If
        /// the items total 100 and such a line has a total of -10, this returns 100 while
        /// TOTALPLATA returns 90.
        /// </summary>
        private decimal TOTALPLATA_FARA_DISCOUNT_CLIENT()
        {
            return (from articol in ds_Data.COMENZI_DETALII
                    where (articol.ANULAT == 0) && (articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT") == false)
                    select articol.TOTAL).DefaultIfEmpty(decimal.Zero).Sum();
        }

        #region Events

        private void vistaButton_Tastatura_Click(object sender, EventArgs e)
        {
            globalShare.ShowVirtualKeyboard();
        }

        private void vistaButton_LogOff_Click(object sender, EventArgs e)
        {
            // The user is captured before log-off so it can be compared with whoever logs in
            // afterwards.
            User user = globalShare.currentUser;
            globalShare.LogOff(allowApplicationExit: true);

            modificareLocala = true;
            // The receipt, lookup tables and articles are reloaded only when a different user
            // logged in or no order has been saved yet (IdComanda 0).
            if ((user.Cod != globalShare.currentUser.Cod) || (_bon.IdComanda == 0))
            {
                //deschidem bonul inregistrat
                DeschideBon();

                //recitim nomenclatoarele
                CitesteNomenclatoare();

                //recitim articolele din Firebird
                CitesteArticoleFirebird();

                //aratam view-ul de grupe-gestiuni
                if (_viewMode == ArticoleViewMode.ButtonView)
                {
                    // The group tree is cleared so the button view starts again from the top-level
                    // groups; groups and warehouses are drawn before the articles and their page
                    // buttons.
                    arboreGrupe.Clear();
                    AfiseazaGrupe();
                    AfiseazaGestiuni();
                    AfiseazaArticole();
                    AfiseazaPaginiArticole();
                }
            }
        }

        private void vistaButton_Iesire_Click(object sender, EventArgs e)
        {
            // Settings are saved before either exit path runs.
            Settings.Default.Save();

            // A user with the close right, or any manager, goes to the admin side instead of
            // leaving the application.
            if (globalShare.currentUser.ActionRights[EActionRights.RightAppClose] || (globalShare.currentUser.Tip == TipUser.Manager))
                globalShare.StartAdmin();
            else
                globalShare.currentUser.ExitApplication();
        }

        private void vistaButton_TiparesteBonComanda_Click(object sender, EventArgs e)
        {
            // The report cache is cleared and the order-slip settings are reloaded before the
            // payment note is shown, so the settings read are the current ones.
            ClearReportCache();
            globalShare.RapoarteSetari[ReportType.BonComanda].LoadSettings(null);

            CitesteClienti(false);
            AfiseazaNotaPlata();

            vistaButton_Articole.Image = Properties.Resources.undo;
        }

        private void vistaButton_BonNou_Click(object sender, EventArgs e)
        {
            DeschideBonNou();
        }

        private void DeschideBonNou()
        {
            // Nine or more menu entries means eight receipts are already open, the limit given in
            // the message below.
            if (contextMenuStrip_Bonuri.Items.Count >= 9)
            {
                // The loop walks backwards so removing an entry does not shift the ones not yet
                // visited. It stops before index 0, so the first entry is never removed here.
                for (int i = contextMenuStrip_Bonuri.Items.Count - 1; i > 0; i--)
                {
                    ToolStripMenuItemCustomText bon = contextMenuStrip_Bonuri.Items[i] as ToolStripMenuItemCustomText;

                    // The entry tagged "latime" is not a receipt and is skipped. Receipts listed
                    // in _bonuriIncasate are removed from both the menu and that list.
                    if ((bon != null) && (bon.Tag.ToString() != "latime"))
                    {
                        if (_bonuriIncasate.Contains(bon.Tag.ToString()) == true)
                        {
                            contextMenuStrip_Bonuri.Items.Remove(bon);
                            _bonuriIncasate.Remove(bon.Tag.ToString());
                        }
                    }
                }

                // If collected receipts could not free a slot, the user is told and no receipt is
                // opened.
                if (contextMenuStrip_Bonuri.Items.Count >= 9)
                {
                    Form_MessageBox.Show($"Puteti deschide maxim 8 bonuri simultan.", ESVGImage.ARROW_BLUE);

                    return;
                }
            }

            // With exactly two entries and the current receipt not open, the menu is emptied so
            // the new receipt starts a fresh list.
            if (contextMenuStrip_Bonuri.Items.Count == 2)
            {
                if (_bon.StareBon != StareComanda.Deschisa)
                {
                    contextMenuStrip_Bonuri.Items.Clear();
                }
            }

            foreach (ToolStripMenuItemCustomText menu in contextMenuStrip_Bonuri.Items.OfType<ToolStripMenuItemCustomText>())
            {
                // An entry tagged "0" is a receipt with no saved order yet. Clicking it reuses
                // that receipt, so a second unsaved one is never added.
                if (menu.Tag.ToString() == "0")
                {
                    menu.PerformClick();

                    return;
                }
            }

            ResetBon();
            RefreshInformatiiComanda();

            SetButtonStates();

            // The new receipt gets tag "0", the current time and a zero amount until it is saved.
            AdaugaButonBon("0", DateTime.Now, string.Empty, 0.00M);

            // The receipts button appears only once the menu holds more than two entries.
            if (contextMenuStrip_Bonuri.Items.Count > 2)
            {
                vistaButton_Bonuri.Visible = true;
                vistaButton_OperatiiSpeciale.LookAndFeel.BorderStyle = BorderStyles.Raised3D;
            }
        }

        private void vistaButton_RA_Click(object sender, EventArgs e)
        {
            if (panel_ArticoleVandute.Visible == false)
            {
                txt_Cantitate.Text = "1.000";
                SelectedArticol = null;

                ShowMainArticolePanel(panel_ArticoleVandute);
            }

            panel_MainCautare.Visible = false;
            panel_OperatiiBonComanda.Visible = false;
        }

        private void vistaButton_Incasare_Click(object sender, EventArgs e)
        {
            // A second click on the payment button returns to the sold items.
            if (panel_Incasare.Visible)
            {
                ShowMainArticolePanel(panel_ArticoleVandute);
            }
            else
            {
                ShowMainPanel(panel_Incasare);
                flowLayoutPanel_FastCash.Visible = true;

                // Collections are read first, then the amount already collected, then the amounts
                // that can still be collected, which depend on the previous step.
                CitesteIncasare();
                CalculeazaSumeIncasate();
                CalculeazaSumePosibileIncasare();

                extendedDataGridView_Incasari.Focus();
                if (extendedDataGridView_Incasari.Rows.Count > 0)
                {
                    // Places the cursor in column 1 of the first payment row so an amount can be
                    // typed straight away.
                    extendedDataGridView_Incasari.CurrentCell = extendedDataGridView_Incasari[1, 0];
                }
            }

            SetButtonStates();

            // The customer display shows its change panel only while the payment panel is visible.
            if (MarketLine.Classes.global.frmDisplayClient != null)
                MarketLine.Classes.global.frmDisplayClient.panel_Rest.Visible = panel_Incasare.Visible;
        }

        private void vistaButton_TiparesteBon_Click(object sender, EventArgs e)
        {
            TiparesteBonFiscal(true);
        }

        private void vistaButton_Articole_Click(object sender, EventArgs e)
        {
            // Paging and the group path are reset each time, so browsing starts from the first
            // page and the top-level groups.
            currentPageGrupe = 1;
            currentPageGestiuni = 1;
            arboreGrupe.Clear();

            // If the sold items are not showing, this click shows them and stops. Only the next
            // click opens the browsing view.
            if (panel_ArticoleVandute.Visible == false)
            {
                txt_Cantitate.Text = "1.000";
                SelectedArticol = null;

                ShowMainArticolePanel(panel_ArticoleVandute);

                return;
            }
            else
            {
                // An empty search box clears any article filter left from an earlier search.
                if (txt_CautaArticol.Text.Trim() == "")
                    RemoveArticoleFilter();

                switch (_viewMode)
                {
                    case ArticoleViewMode.ButtonView:
                        ShowMainArticolePanel(panel_ArticoleButtonView);

                        // Each flow panel is filled only when it is empty, so returning to the
                        // view does not rebuild its buttons.
                        if (flowLayoutPanel_Grupe.Controls.Count == 0)
                        {
                            this.AfiseazaGrupe();
                        }

                        if (flowLayoutPanel_Gestiuni.Controls.Count == 0)
                        {
                            this.AfiseazaGestiuni();
                        }

                        if (flowLayoutPanel_Articole.Controls.Count == 0)
                        {
                            // Display details are calculated before the page buttons and article
                            // buttons that use them are drawn.
                            this.CalculeazaDetaliiAfisare();
                            this.AfiseazaPaginiArticole();
                            this.AfiseazaArticole();
                        }

                        break;
                    case ArticoleViewMode.ListView:
                        ShowMainArticolePanel(panel_ArticoleListView);

                        // The list-view combo boxes are set to the group and warehouse currently
                        // chosen in the button view.
                        cbo_Grupe.SelectedValue = this.codGrupa;
                        cbo_Gestiuni.SelectedValue = this.codGestiune;

                        break;
                }
            }

            if (customTabControl_GrupeGestiuni.Contains(customTabPage_Grupe))
            {
                customTabControl_GrupeGestiuni.SelectedTab = customTabPage_Grupe;
            }

            ShowHideLabelNothingToShow();
        }

        private async void vistaButton_Factura_Click(object sender, EventArgs e)
        {
            if (panel_Clienti.Visible)
            {
                ShowMainArticolePanel(panel_ArticoleVandute);
            }
            else
            {
                ShowMainPanel(panel_Clienti);
                // The transfer document type can be changed only while the receipt has no invoice
                // number.
                panel_TipDocumentTransfer.Enabled = (_bon.NrFactura == string.Empty);
                CitesteClienti(false);
            }
        }

        private void vistaButton_IstoricVanzari_Click(object sender, EventArgs e)
        {
            // Shows the sold items if the history is open, otherwise loads the history.
            ToogleIstoricVanzari();
        }

        private void ToogleIstoricVanzari()
        {
            if (panel_IstoricVanzari.Visible)
            {
                ShowMainArticolePanel(panel_ArticoleVandute);
            }
            else
                CitesteIstoric();
        }

        private void vistaButton_OperatiiSpeciale_Click(object sender, EventArgs e)
        {
            // toogle contextMeniOperatiiSpeciale
            if (contextMenuStrip_OperatiiSpeciale.Visible)
                ((Control)contextMenuStrip_OperatiiSpeciale).Hide();
            else
                contextMenuStrip_OperatiiSpeciale.Show(vistaButton_OperatiiSpeciale, 0, vistaButton_OperatiiSpeciale.Height);
        }

        #endregion Events

        private void CitesteIstoric()
        {
            ShowMainPanel(panel_IstoricVanzari);

            // citim bonurile
            FbCommand com = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
            com.CommandText = "SELECT * FROM comenzi";
            com.CommandText += " WHERE data_comanda between @data_comanda_start and @data_comanda_end";
            com.Parameters.Add("@data_comanda_start", FbDbType.TimeStamp).Value = complexDateTime_Istoric.DataInceput.Date;
            // The end of the range is midnight after the end date minus 1 ms, so the whole last
            // day is included; an end date of the 10th covers up to 23:59:59.999 on the 10th.
            com.Parameters.Add("@data_comanda_end", FbDbType.TimeStamp).Value = complexDateTime_Istoric.DataSfarsit.Date.AddDays(1).AddMilliseconds(-1);
            // Users without the right to see all sales only get orders whose cod_ospatar matches
            // the current receipt's waiter.
            if (globalShare.currentUser.ActionRights[EActionRights.RightViewThisUserSalesFilter] == false)
            {
                com.CommandText += " AND cod_ospatar=@cod_ospatar";
                com.Parameters.AddWithValue("@cod_ospatar", _bon.CodOspatar);
            }
            // Sorting by id puts the highest id in the last grid row.
            com.CommandText += " ORDER BY id";

            DataTable bonuri = new DataTable();
            // The finally block closes the connection and disposes the command even when the query
            // throws.
            try
            {
                ControlLibrary2015.Functions.OpenConnection(com.Connection);
                using (FbDataReader reader = com.ExecuteReader())
                    bonuri.Load(reader);
            }
            finally
            {
                ControlLibrary2015.Functions.CloseConnection(com.Connection);
                com.Dispose();
            }

            extendedDataGridView_Istoric.DataSource = bonuri;

            // Clears the default first-row selection, scrolls to the last row and selects it.
            if (bonuri.Rows.Count > 0)
            {
                extendedDataGridView_Istoric.Rows[0].Selected = false;
                extendedDataGridView_Istoric.FirstDisplayedScrollingRowIndex = extendedDataGridView_Istoric.Rows.Count - 1;
                extendedDataGridView_Istoric.Rows[extendedDataGridView_Istoric.Rows.Count - 1].Selected = true;
            }

            panel_IstoricVanzari.Focus();

            extendedDataGridView_Istoric.Focus();
            extendedDataGridView_Istoric.ShowHideScrollBarHelperColumn();
        }

        #endregion Methods
    }
}
