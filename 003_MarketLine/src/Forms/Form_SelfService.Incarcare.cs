/*
 * Drives a self-service sales screen: it maps keyboard shortcuts, handles resize and close, and
 * reads lookup lists, articles, clients and payments from the Firebird server into the form's
 * datasets and binding sources. Keys pressed anywhere on the form become clicks on the form's
 * buttons or direct calls, and Ctrl+F6 can also arrive through ProcessCmdKey and WndProc. A remote
 * Firebird event named after the open receipt reloads that receipt when it changes elsewhere, and
 * the modificareLocala flag swallows the echo of this station's own change. CitesteNomenclatoare
 * fills GESTIUNI_GV, which PoateVindeDinGlobalValoric reads, so it must run before that check.
 */
using BaseLine.Classes;
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLine.Datasets;
using ControlLibrary2015.Firebird;
using FirebirdSql.Data.FirebirdClient;
using ControlLibrary2015.UserControls;
using System.Net.Sockets;
using System.Media;
using CashRegisters.Classes.Case;
using CashRegisters.Classes;
using System.Drawing.Printing;
using CashRegisters.Forms;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        #region MarketSellEvents
        private void Form_MarketSell_Shown(object sender, EventArgs e)
        {
            searchControl.Focus();

            // The history range starts at midnight of the previous day and ends at midnight today.
            complexDateTime_Istoric.DataInceput = DateTime.Now.Date.AddDays(-1);
            complexDateTime_Istoric.DataSfarsit = DateTime.Now.Date;

            cbo_TipDocumentTransfer.DataGridViewComboBox.AutoGenerateColumns = false;
            cbo_TipDocumentTransfer.DataSource = new BindingSource(globalShare.dtTipDocumente, "");
            // "NA" is the default document type, and it only holds when there is no current order;
            // otherwise the order's own tip_doc replaces it below.
            cbo_TipDocumentTransfer.SelectedValue = "NA";

            if (bs_Comenzi.Count > 0)
            {
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                cbo_TipDocumentTransfer.SelectedValue = drv["tip_doc"].ToString();
            }

            CheckSearchFieldMenuItem();
        }

        /// <summary>
        /// Returns true only if CitesteNomenclatoare has already loaded at least one GESTIUNI_GV
        /// row; on an empty table it returns false.
        /// </summary>
        private bool PoateVindeDinGlobalValoric()
        {
            return ds_Data.GESTIUNI_GV.Count > 0;
        }

        /// <summary>
        /// Embedded servers get no listener. Otherwise the previous listener is cancelled and
        /// disposed before a new one is made, so only one subscription per screen stays open.
        /// </summary>
        private void StartMonitorizare()
        {
            if (FirebirdServerBaseLine.FirebirdConnectionMode == FbServerType.Embedded)
            {
                return;
            }

            if (fbEvent != null)
            {
                fbEvent.CancelEvents();
                fbEvent.Dispose();
            }

            // Pooling is turned off on a copy of the server connection string, so the event
            // connection is a dedicated one.
            var fbCsb = new FbConnectionStringBuilder(globalShare.GetDataConnectionServer().ConnectionString)
            {
                Pooling = false
            };
            fbEvent = new FbRemoteEvent(fbCsb.ConnectionString);
            fbEvent.RemoteEventCounts += FbEvent_RemoteEventCounts;
            fbEvent.Open();
            // The event name carries the receipt id; for IdComanda 57 the listener waits for
            // "refresh_bon_57".
            fbEvent.QueueEvents(new string[] { "refresh_bon_" + _bon.IdComanda });
        }

        void FbEvent_RemoteEventCounts(object sender, FbRemoteEventCountsEventArgs e)
        {
            // A notification that reports more than one post of the event in the same batch is
            // ignored entirely.
            if (e.Counts > 1)
                return;

            // The first notification after a change made on this screen is consumed and resets the
            // flag, so the receipt is not reloaded on top of its own edit.
            if (modificareLocala)
            {
                modificareLocala = false;
                return;
            }

            DeschideBon(_bon.IdComanda);
        }

        /// <summary>
        /// Exactly the items whose Tag text equals the configured default search field are shown
        /// bold with the search icon; every other item is reset to regular with no image.
        /// </summary>
        private void CheckSearchFieldMenuItem()
        {
            foreach (var item in contextMenuStrip_CampuriCautare.Items.OfType<ControlLibrary2015.Menus.ToolStripMenuItemCustomText>())
            {
                if (item.Tag.ToString() == ConfigGlobal.default_search_field)
                {
                    item.Font = new Font("Arial", 15f, FontStyle.Bold);
                    item.Image = Properties.Resources.search;
                }
                else
                {
                    item.Font = new Font("Arial", 15f, FontStyle.Regular);
                    item.Image = null;
                }
            }
        }

        private void Form_MarketSell_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+Add is checked before the unmodified keys, so opening a new receipt wins
            // over the Ctrl+Add quantity shortcut further down.
            if (e.Control && e.Shift && e.KeyCode == Keys.Add)
            {
                e.SuppressKeyPress = true;
                DeschideBonNou();
                return;
            }
            if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    // F4 with no modifier is deliberately caught and does nothing; the later
                    // Alt+F4 check is what closes the screen.
                    case Keys.F4:
                        {
                            break;
                        }
                    case Keys.F2:
                        {
                            vistaButton_LogOff.PerformClick();
                            e.SuppressKeyPress = true;
                            break;
                        }
                    case Keys.F3:
                        {
                            vistaButton_Articole.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.F5:
                        vistaButton_Incasare.PerformClick();
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.F6:
                        vistaButton_TiparesteBon.PerformClick();
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.F7:
                        vistaButton_Client.PerformClick();
                        e.SuppressKeyPress = true;
                        return;
                    // ist.doc
                    case Keys.F8:
                        ToogleIstoricVanzari();
                        e.SuppressKeyPress = true;
                        return;
                    // stergere cmd
                    case Keys.F9:
                        toolStripMenuItemCustom_AnuleazaVanzare.PerformClick();
                        e.SuppressKeyPress = true;
                        return;
                    // vanzare/modif articol
                    case Keys.F10:
                        // When the dropdown of global-value articles is open, F10 sells the
                        // highlighted entry from it instead of the normal sell button.
                        if (multiColumnComboboxEx_ArticoleGlobalValoric.DroppedDown)
                        {
                            VindeGlobalValoric();
                        }
                        else
                        {
                            vistaButton_Vinde.PerformClick();
                        }
                        e.SuppressKeyPress = true;
                        return;
                    // adaug cant
                    case Keys.F11:
                        {
                            // Nothing happens unless the receipt is open and has at least one
                            // line.
                            if (_bon.StareBon != StareComanda.Deschisa || bs_ComenziDetalii.Count == 0)
                            {
                                return;
                            }

                            DataRowView drv = (DataRowView)bs_ComenziDetalii.Current;
                            // Re-sends the current line with its stored VAT, price, unit, store
                            // and account, changing only the quantity: a line with cantitate 3
                            // becomes 4.
                            ActualizeazaCantitate(drv.Row, int.Parse(drv["tva"].ToString()), decimal.Parse(drv["pret_tva"].ToString()), decimal.Parse(drv["cantitate"].ToString()) + 1, drv["denumire_articol"].ToString(), drv["um"].ToString(), drv["cod_gestiune"].ToString(), drv["denumire_gestiune"].ToString(), drv["cont_ven"].ToString(), drv["categorie"].ToString());
                            e.SuppressKeyPress = true;
                            break;
                        }
                    // scad cant
                    case Keys.F12:
                        {
                            if (_bon.StareBon != StareComanda.Deschisa || bs_ComenziDetalii.Count == 0)
                            {
                                return;
                            }

                            DataRowView drv = (DataRowView)bs_ComenziDetalii.Current;
                            // Same as F11 but one unit lower: cantitate 3 becomes 2.
                            ActualizeazaCantitate(drv.Row, int.Parse(drv["tva"].ToString()), decimal.Parse(drv["pret_tva"].ToString()), decimal.Parse(drv["cantitate"].ToString()) - 1, drv["denumire_articol"].ToString(), drv["um"].ToString(), drv["cod_gestiune"].ToString(), drv["denumire_gestiune"].ToString(), drv["cont_ven"].ToString(), drv["categorie"].ToString());
                            e.SuppressKeyPress = true;
                            break;
                        }
                    case Keys.Escape:
                        {
                            ShowMainArticolePanel(panel_ArticoleVandute);
                            e.SuppressKeyPress = true;
                            return;
                        }
                }
            }
            // Alt+F4 is routed to the exit button and suppressed, so closing the form takes the
            // same path as that button.
            if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.F4)
            {
                vistaButton_Iesire.PerformClick();
                e.SuppressKeyPress = true;
                return;
            }
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            vistaButton_LogOff.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.Insert:
                        {
                            vistaButton_ModificaArticol.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.Add:
                        {
                            vistaButton_AdaugaCantitate.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.Subtract:
                        {
                            vistaButton_ScadeCantitate.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.Delete:
                        {
                            vistaButton_StergeArticol.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.G:
                        {
                            vistaButton_GenereazaFactura.PerformClick();
                            e.SuppressKeyPress = true;
                            return;
                        }
                    case Keys.F6:
                        {
                            // Inside the payment panel Ctrl+F6 accepts the payment and prints the
                            // receipt; anywhere else it runs quick payment.
                            if (panel_Incasare.Visible)
                            {
                                vistaButton_AcceptIncasareTiparireBon.PerformClick();
                            }
                            else
                            {
                                IncasareRapida();
                            }
                            e.SuppressKeyPress = true;
                            return;
                        }
                }
            }
            // e.Control is true for any combination that includes Ctrl. The panels are tried in
            // order (payment, sales history, clients), and only the first visible one gets its
            // accept button clicked.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                if (panel_Incasare.Visible)
                {
                    vistaButton_AcceptIncasare.PerformClick();
                    e.SuppressKeyPress = true;
                    return;
                }
                if (panel_IstoricVanzari.Visible)
                {
                    vistaButton_DeschideBon.PerformClick();
                    e.SuppressKeyPress = true;
                    return;
                }
                if (panel_Clienti.Visible)
                {
                    vistaButton_AcceptClient.PerformClick();
                    e.SuppressKeyPress = true;
                    return;
                }
            }
        }

        private void Form_MarketSell_Resize(object sender, EventArgs e)
        {
            // Resizes raised while the form is still loading are ignored.
            if (_loading)
            {
                return;
            }
            formHasResized = true;

            // Groups, stores and article pages are recomputed for the new size before the article
            // buttons are cleared and rebuilt, so the buttons fit the new page layout.
            if (panel_ArticoleDeVanzare.Visible)
            {
                AfiseazaGrupe();
                AfiseazaGestiuni();


                AfiseazaPaginiArticole();
                flowLayoutPanel_Articole.Controls.Clear();
                AfiseazaArticole();
            }
        }

        private void Form_MarketSell_FormClosed(object sender, FormClosedEventArgs e)
        {
            MarketLine.Classes.@global._ecranVanzareVisible = false;
            fbEvent?.Dispose(); // the receipt's listener ends with the screen: one left open could hang the next screen's
            if (_timer != null)
            {
                _timer.Stop();
            }
            // Both customer displays are cleared, so no total from this screen remains shown after
            // it closes.
            globalShare._customerDisplay.ClearScreen();
            HideDisplayClient();

        }

        #region WndProc

        /// <summary>
        /// Every system command other than maximize is handed to OnKeyDown as Ctrl+F6 and skips
        /// default processing; maximize and all non-system messages go to the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // the maximizing that opens the screen is no key of its own
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt32() & 0xFFF0) != SC_MAXIMIZE)
            {
                OnKeyDown(new KeyEventArgs(Keys.F6 | Keys.Control));
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        // Mono's Form takes an MDI child's Ctrl+F6 as "next window" in ProcessCmdKey: no system command reaches WndProc
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.F6 | Keys.Control))
            {
                // Returning true marks the key as handled, so the base class never sees this
                // Ctrl+F6.
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #endregion

        #region timer
        /// <summary>
        /// One-shot: the amount due from TOTALPLATA is shown on the customer display, formatted as
        /// a number with two decimals in the current culture, and the timer stops itself.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            globalShare._customerDisplay.ShowText("TOTAL", "", "", TOTALPLATA().ToString("N2"));
            _timer.Stop();
        }
        #endregion
        #region Databases

        /// <summary>
        /// Loads the groups and stores available to the current user, every store's settings and
        /// the global-value stores, then hides selectors that would offer only a single choice.
        /// </summary>
        private void CitesteNomenclatoare()
        {
            FbCommand comanda = new FbCommand();
            comanda.CommandText = "";
            comanda.Connection = BaseLine.Classes.globalShare.GetDataConnectionServer();

            ds_Data.ARTICOLE_GRUPE.Clear();
            ds_Data.ARTICOLE_GRUPE.Merge(BaseLine.DATABASES.DATA.GetGrupeUserCurent());

            // daca exista numai o singura grupa
            if (ds_Data.ARTICOLE_GRUPE.Rows.Count == 1)
            {
                dataGridViewMultiColumnComboboxEx_CodGrupa.Visible = false;
                // When only one group exists its selector is hidden and the store selector moves
                // into its place.
                cbo_Gestiuni.Location = cbo_Grupe.Location;

                cbo_Grupe.Visible = false;
            }

            dtToateGestiunile.Clear();

            comanda.CommandText = @"SELECT * from gestiuni_setari gs";
            Functions.OpenConnection(comanda.Connection);
            // dtToateGestiunile holds the settings of every store, while GESTIUNI_SETARI below
            // holds only those of the current user.
            dtToateGestiunile.Load(comanda.ExecuteReader());

            ds_Data.GESTIUNI_SETARI.Clear();
            ds_Data.GESTIUNI_SETARI.Merge(BaseLine.DATABASES.DATA.GetGestiuniUserCurent());

            ds_Data.GESTIUNI_GV.Clear();
            comanda.CommandText = @"SELECT gv.* from gestiuni_gv gv";
            Functions.OpenConnection(comanda.Connection);
            // PreserveChanges keeps any pending edits on rows that are already present while
            // loading the rest.
            ds_Data.GESTIUNI_GV.Load(comanda.ExecuteReader(), LoadOption.PreserveChanges);
            Functions.CloseConnection(comanda.Connection);

            if (ds_Data.GESTIUNI_SETARI.Rows.Count == 1)
            {
                cbo_Gestiuni.Visible = false;
            }

            // With one group and one store the tab header is hidden and the tab control shrinks to
            // the header height. Otherwise the height is the larger of the saved panel height and
            // the configured group-button height, plus the tab header, the group panel's top and
            // bottom padding, and 8.
            if (ds_Data.ARTICOLE_GRUPE.Count == 1 && ds_Data.GESTIUNI_SETARI.Count == 1)
            {
                customTabControl_GrupeGestiuni.LookAndFeel.HideTabHeader = true;
                customTabControl_GrupeGestiuni.Height = ((int)customTabControl_GrupeGestiuni.ItemSize.Height);
            }
            else
            {
                customTabControl_GrupeGestiuni.LookAndFeel.HideTabHeader = false;
                customTabControl_GrupeGestiuni.Height = Math.Max(BaseLine.Properties.Settings.Default.PanelGrupe_Height, ConfigGlobal.SetariGeneraleGrupa.Size.Height) + customTabControl_GrupeGestiuni.ItemSize.Height + flowLayoutPanel_Grupe.Padding.Top + flowLayoutPanel_Grupe.Padding.Bottom + 8;
                customTabControl_GrupeGestiuni.Visible = true;
            }
        }

        /// <summary>
        /// Reads the sellable articles for the selected group and store into ARTICOLE, then applies
        /// the same selection as a binding-source filter and resets paging to the first page.
        /// </summary>
        private void CitesteArticoleFirebird()
        {
            SelectedArticol = null;
            string extralocatie = "";
            // A group code also matches its subgroups: codGrupa "10" selects "10" and anything
            // starting with "10.".
            extralocatie = codGrupa != String.Empty ? " AND (a.cod_grupa=@cod_grupa or a.cod_grupa like @cod_grupa_like)" : "";
            extralocatie += codGestiune != String.Empty ? " AND a.cod_gestiune=@cod_gestiune" : "";
            // Combined with the LEFT JOINs on the current user in ospatari_gestiuni and
            // ospatari_grupe, these null tests drop articles whose store or group is linked to
            // that user.
            extralocatie += " AND (og.cod_gestiune is null)";
            extralocatie += " AND (ogr.cod_grupa is null)";
            // When negative stock is hidden, an article stays only if it is non-stocked or its
            // stock minus the temporary stock (null counted as 0) is above zero.
            extralocatie += ConfigGlobal.show_negative_stock ? "" : " AND (a.nestocat=1 OR (a.stoc-coalesce(a.stoc_tmp,0))>0)";

            if (extralocatie != String.Empty)
            {
                extralocatie = extralocatie.Substring(4);
                extralocatie = " WHERE " + extralocatie + " ";
            }

            FbCommand comanda = BaseLine.Classes.globalShare.GetDataConnectionServer().CreateCommand();
            // In popularity order, prioritate counts the article's non-cancelled detail lines from
            // the last 30 days and sorts highest first, then by name. Alphabetical mode uses a
            // constant 0. The optional join keeps, for each article code, the row with the latest
            // data_last or a null one.
            comanda.CommandText = @"SELECT a.cod,TRIM(a.denumire) as denumire,a.um,a.tva,a.pret,a.pret_tva,a.tip,a.den_tip,a.cont_ven,a.cont_che, a.cod_gestiune, a.denumire_gestiune, (a.stoc-coalesce(a.stoc_tmp,0)) as stoc, 0000000001.000 as cantitate,a.cod_grupa as cod_grupa,a.cod_bare as cod_bare,a.aprovizionabil as aprovizionabil,a.produs as produs,a.nestocat as nestocat,a.brut as brut,a.cod_plu,a.categorie,coalesce(ag.buttoncolor,'') as buttoncolor,coalesce(ag.bordercolor,'') as bordercolor,coalesce(ag.forecolor,'') as forecolor,a.stoc_tmp,art_set.imagine" + (ConfigGlobal.mod_sortare_articole == ModSortareArticole.AlfabeticDupaDenumire ? "" + ",0 as prioritate" : ",(select count(*) from comenzi_detalii cd where cd.ANULAT = 0 and cd.COD_ARTICOL = a.COD and cd.DATA_ADAUGARE >= current_date - 30) as prioritate") + @" FROM articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=@cod_ospatar" +
                                                                                                @" LEFT JOIN ospatari_grupe ogr on a.cod_grupa = ogr.cod_grupa AND ogr.cod_ospatar=@cod_ospatar" +
                                                                                                " LEFT JOIN articole_grupe ag on ag.cod=a.cod_grupa " +
                                                                                                " LEFT JOIN articole_setari art_set on art_set.cod_articol=a.cod" +
                                                                                                (ConfigGlobal.afiseaza_doar_ultima_gestiune ? " join (select max(data_last) as data_last,cod from articole a group by cod) a1 on a.cod=a1.cod and (a.DATA_LAST=a1.data_last or a.DATA_LAST is null)" : "") +
                                                                                                extralocatie + (ConfigGlobal.mod_sortare_articole == ModSortareArticole.AlfabeticDupaDenumire ? " ORDER BY a.denumire" : " ORDER BY prioritate desc, a.denumire");
            if (codGrupa != String.Empty)
            {
                comanda.Parameters.AddWithValue("@cod_grupa", codGrupa);
                comanda.Parameters.AddWithValue("@cod_grupa_like", codGrupa + ".%");
            }
            if (codGestiune != String.Empty)
            {
                comanda.Parameters.AddWithValue("@cod_gestiune", codGestiune);
            }
            comanda.Parameters.AddWithValue("@cod_ospatar", globalShare.currentUser.Cod);

            try
            {
                Functions.OpenConnection(comanda.Connection);

                // Binding is suspended during the reload so the grid does not react to each row as
                // it is loaded.
                bs_Articole.SuspendBinding();
                ds_Data.ARTICOLE.Clear(); // read again (log-off, group or stock change): the table has no key to merge on
                ds_Data.ARTICOLE.Load(comanda.ExecuteReader());
                bs_Articole.ResumeBinding();
                if (codGrupa == string.Empty && codGestiune == string.Empty)
                {
                    bs_Articole.RemoveFilter();
                }
                else
                {
                    string condFiltru = string.Empty;

                    if (codGrupa != string.Empty)
                    {
                        // The binding-source filter repeats the group and store conditions of the
                        // query, group with subgroups first and store joined with "and".
                        condFiltru = "(cod_grupa='" + codGrupa + "' or cod_grupa like '" + codGrupa + ".%')";
                    }

                    if (codGestiune != string.Empty)
                    {
                        if (condFiltru != string.Empty)
                        {
                            condFiltru = condFiltru + " and cod_gestiune='" + codGestiune + "'";
                        }
                        else
                        {
                            condFiltru = "cod_gestiune='" + codGestiune + "'";
                        }
                    }
                    bs_Articole.Filter = condFiltru;
                }
                firstPage = 1;
                currentPageArticole = 1;


                // The PLU and barcode columns are hidden when no loaded article has a positive
                // value in them.
                if (!ds_Data.ARTICOLE.Where(a => a.COD_PLU > 0).Any())
                {
                    dataGridViewTextBoxColumn_COD_PLU.Visible = false;
                }

                if (!ds_Data.ARTICOLE.Where(a => a.COD_BARE > 0).Any())
                {
                    dataGridViewTextBoxColumn_COD_BARE.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // On failure the whole dataset's pending changes are rejected, the shared server
                // reference is cleared and the error text is shown.
                ds_Data.RejectChanges();
                globalShare.FbServer = null;
                ControlLibrary2015.Forms.Form_MessageBox.Show(ex.Message, ControlLibrary2015.Forms.ESVGImage.Error);
            }
            finally
            {
                Functions.CloseConnection(comanda.Connection);
            }
        }

        /// <summary>
        /// Fills the global-value article list from distinct name, unit, VAT, price and account
        /// combinations found in order details with a positive quantity, then binds it to the
        /// searchable dropdown.
        /// </summary>
        private void CitesteArticoleGlobalValoric()
        {
            FbCommand comanda = new FbCommand();
            comanda.CommandText = @"SELECT DISTINCT denumire_articol,um,tva,pret,pret_tva,cont_ven from comenzi_detalii WHERE cod_articol='' and cantitate>0";
            // When the current year is 2017 or later, rows with tva equal to 20 are left out.
            if (DateTime.Now.Year >= 2017)
            {
                comanda.CommandText += " and tva!=20";
            }

            comanda.CommandText += " GROUP BY denumire_articol,um,tva,pret,pret_tva,cont_ven";
            dtArticoleGlobalValoric.Clear();
            // Case-insensitive, so searches and filters on the article name ignore letter case.
            dtArticoleGlobalValoric.CaseSensitive = false;
            comanda.Connection = BaseLine.Classes.globalShare.GetDataConnectionServer();
            Functions.OpenConnection(comanda.Connection);
            try
            {
                dtArticoleGlobalValoric.Load(comanda.ExecuteReader());
            }
            finally
            {
                Functions.CloseConnection(comanda.Connection);
            }
            bs_ArticoleGlobalValoric.DataSource = dtArticoleGlobalValoric;

            multiColumnComboboxEx_ArticoleGlobalValoric.SelectItemOnMouseClick = false;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox.AutoGenerateColumns = false;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataSource = bs_ArticoleGlobalValoric;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox.Settings.SearchSettings.SearchColumns.Add("denumire_articol");
        }

        /// <summary>
        /// Loads clients only when the table is empty, then positions the client list on the
        /// receipt's client and refreshes the invoice button text and document type.
        /// </summary>
        private void CitesteClienti(bool onlyCurrentClient = false)
        {
            // The flag stays true until the end of the method, while the client position and
            // document type below are being set.
            dontSetTipDoc = true;
            // The filter is removed first so the later Find searches every client, not just a
            // filtered subset.
            bs_Clienti.RemoveFilter();

            if (ds_Data.CLIENTI.Rows.Count == 0)
            {
                bs_Clienti.SuspendBinding();
                bs_Clienti.RaiseListChangedEvents = false;
                // A row of blank and zero values is added before the load, so the table is no
                // longer empty and later calls skip the reload. As a result, a first call with
                // onlyCurrentClient leaves only that client (plus the blank row) until the table
                // is cleared.
                ds_Data.CLIENTI.AddCLIENTIRow("", "", "", "", "", 0, 0, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", 0, 0, DateTime.MinValue, 0, "", false, "", "");
                FbCommand comandaClient = BaseLine.Classes.globalShare.GetDataConnectionServer().CreateCommand();
                comandaClient.CommandText = @"select clienti.cod,denumire,cod_fiscal,reg_com,analitic,zs,discount,adresa,judet,banca,cont_banca,filiala,delegat,bi_serie,bi_numar,bi_pol,masina,clienti.inf_supl,cod_agent,denumire_agent,tip_tert,tara,telefon,email,is_tva,blocat,data_v_tva,coalesce(cb_card,0) as cb_card,grupa FROM clienti";
                if (onlyCurrentClient)
                {
                    string codClient = _bon.ClientBon.Cod;
                    if (codClient != "")
                    {
                        comandaClient.CommandText += " WHERE clienti.cod=@cod";
                        comandaClient.Parameters.Add("@cod", FbDbType.VarChar).Value = codClient;
                    }
                }
                Functions.OpenConnection(comandaClient.Connection);
                ds_Data.CLIENTI.Load(comandaClient.ExecuteReader());
                Functions.CloseConnection(comandaClient.Connection);
                bs_Clienti.RaiseListChangedEvents = true;
                bs_Clienti.ResumeBinding();
            }


            // Receipts in the offline-open state keep the current position; otherwise the
            // receipt's client is selected if it is found.
            if (_bon != null && _bon.StareBon != StareComanda.DeschisaOffLine)
            {
                int index = bs_Clienti.Find("cod", _bon.ClientBon.Cod);
                if (index > -1)
                {
                    bs_Clienti.Position = index;
                }
            }

            bs_Clienti.ResetBindings(false);
            extendedDataGridView_Clienti.ShowHideScrollBarHelperColumn();

            // The button text depends on whether an invoice already exists.
            vistaButton_GenereazaFactura.Text = HasFactura ? "Tipareste factura" : "Genereaza factura";

            if (bs_Comenzi.Count > 0)
            {
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                cbo_TipDocumentTransfer.SelectedValue = drv["tip_doc"].ToString();
            }

            dontSetTipDoc = false;
        }

        /// <summary>
        /// Rebuilds the payment list for the current receipt from its stored payments. If the
        /// receipt is open and underpaid, it adds one entry per payment method of the cash
        /// register, and the cash entry is pre-filled with the rest due.
        /// </summary>
        private void CitesteIncasare()
        {
            ds_Tables.incasari.Clear();
            FbCommand comanda;
            comanda = new FbCommand(@"SELECT id,id_comanda as id_doc,data,cod_ospatar,cod_masa as cod_unitate,mod_plata,valoare,explicatie,incasat FROM comenzi_incasari WHERE id_comanda=" + _bon.IdComanda, globalShare.GetDataConnectionServer());
            Functions.OpenConnection(comanda.Connection);
            DataTable dt = new DataTable();
            try
            {
                dt.Load(comanda.ExecuteReader());
            }
            finally
            {
                Functions.CloseConnection(comanda.Connection);
            }

            List<string> modalitatiPlataExistente = new List<string>();
            foreach (DataRow drIncasare in dt.Rows)
            {
                // Stored cash payments with a positive collected amount show that collected amount
                // as their value. The match is on the trimmed name and is case-sensitive here.
                if (drIncasare["mod_plata"].ToString().Trim() == "NUMERAR" && decimal.Parse(drIncasare["incasat"].ToString()) > 0)
                {
                    drIncasare["valoare"] = drIncasare["incasat"];
                    drIncasare.EndEdit();
                }

                modalitatiPlataExistente.Add(drIncasare["mod_plata"].ToString().Trim());
                ds_Tables.incasari.Rows.Add(new object[] { drIncasare["id"], drIncasare["id_doc"], drIncasare["data"], drIncasare["cod_ospatar"], drIncasare["cod_unitate"], drIncasare["mod_plata"], drIncasare["valoare"], drIncasare["explicatie"], drIncasare["incasat"] });
                // Accepting after each copy leaves the stored payments as unchanged rows, so only
                // the entries added below count as new.
                ds_Tables.incasari.AcceptChanges();
            }

            // Rows already in the grid at this point are locked against editing.
            if (extendedDataGridView_Incasari.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in extendedDataGridView_Incasari.Rows)
                {
                    row.ReadOnly = true;
                }
            }

            // DefaultIfEmpty makes the sum 0 when there are no payments.
            decimal totalIncasat = ds_Tables.incasari.Select(incasare => incasare.valoare).DefaultIfEmpty(0).Sum();
            decimal totalPlata = TOTALPLATA();

            if (_bon.StareBon == StareComanda.Deschisa && totalIncasat < totalPlata)
            {
                foreach (ModalitatePlata MP in globalShare.CasaMarcat.BindingListModalitatiPlata)
                {
                    // The cash method is matched ignoring case and surrounding spaces. It gets the
                    // whole remainder as both value and collected amount, so with 100 due and 30
                    // paid the entry is 70. Every other method starts at 0 and takes its
                    // AcceptaRest flag.
                    if (MP.Denumire.Trim().ToUpper() == "NUMERAR")
                    {
                        // adaug numerar
                        {
                            // Ids are the negated row count at the moment of adding: with two
                            // stored payments the new entries get -2, -3 and so on.
                            ds_Tables.incasari.AddincasariRow(-ds_Tables.incasari.Count, _bon.IdComanda, DateTime.Now, int.Parse(globalShare.currentUser.Cod), 0, MP.Denumire, totalPlata - totalIncasat, "", totalPlata - totalIncasat, true);
                        }
                    }
                    else
                    {
                        {
                            ds_Tables.incasari.AddincasariRow(-ds_Tables.incasari.Count, _bon.IdComanda, DateTime.Now, int.Parse(globalShare.currentUser.Cod), 0, MP.Denumire, 0, "", 0, MP.AcceptaRest);
                        }
                    }
                }

                vistaButton_AlteMijloaceDeIncasare.Enabled = true;
                extendedDataGridView_Incasari.Enabled = true;
            }
            else
            {
                // A closed or fully paid receipt disables adding other payment methods and editing
                // the grid.
                vistaButton_AlteMijloaceDeIncasare.Enabled = false;
                extendedDataGridView_Incasari.Enabled = false;
            }

        }



        #endregion Databases
    }
}
