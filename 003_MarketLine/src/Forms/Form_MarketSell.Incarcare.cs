/*
 * Loads and wires up the point-of-sale selling screen. On load it prepares the open receipt
 * (`_bon`), reads groups, warehouses and the article list from Firebird, and decides which scale,
 * global-value and payment controls appear. While the screen is open, a Firebird remote-event
 * listener reloads the receipt when another station changes it, but it skips the notifications
 * caused by this station's own writes. Keyboard handling maps function keys and Ctrl/Alt
 * combinations onto the screen's buttons. On close, the listener, the customer-display timer and
 * the customer display are shut down.
 */
using BaseLine;
using BaseLine.Classes;
using BaseLine.DATABASES;
using BaseLine.Datasets;
using CashRegisters.Classes;
using ControlLibrary2015;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.SVG;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// Runs once when the form loads, and the order of calls matters. `_bon` must exist before
        /// `DeschideBon`. `CitesteNomenclatoare` must fill `ds_Data.GESTIUNI_GV` before
        /// `PoateVindeDinGlobalValoric` reads it. `_loading` stays true until the end, so
        /// `Form_MarketSell_Resize` ignores resizes that happen while the layout is still being
        /// built.
        /// </summary>
        private void Form_MarketSell_Load(object sender, EventArgs e)
        {
            multiColumnComboboxEx_ArticoleGlobalValoric.BringToFront();

            txt_CautaArticol.BringToFront();            

            // Only payment methods whose `Use` flag is set are kept; the count of this list later
            // decides the cash-in button's caption.
            modalitatiPlata = globalShare.CasaMarcat.BindingListModalitatiPlata.Where(p => p.Use).ToList();            

            panel_ControlsButtonViewArticole.BringToFront();
            panel_ControlsListViewArticole.BringToFront();

            vistaButton_Incasare.LookAndFeel.ButtonColor = ControlLibrary2015.DESIGN.DEFAULT_VALUES.DefaultDataGridViewLook.LookAndFeel.CurrentRowColor;

            txt_CautaArticol.Focus();
            // The customer-display timer is one-shot: `timer_Tick` stops it after its first tick,
            // so the total is pushed to the display once, about 2000 ms after loading.
            if (globalShare._customerDisplay.Use)
            {
                _timer = new System.Windows.Forms.Timer();
                _timer.Tick += new EventHandler(timer_Tick);
                _timer.Interval = 2000;
                _timer.Start();
            }

            tabControlCustom_Rapoarte.ClearTabTages();

            searchControl = txt_CautaArticol;
            helpProvider.HelpNamespace = globalShare.GetHelpNamespace();
            arboreGrupe.Add(new KeyValuePair<string, string>("", "Toate grupele"));
            _bon = new Bon();
            _bon.NumeOspatar = globalShare.currentUser.Denumire;
            // `int.Parse` throws if the current user's code is not a plain integer, which would
            // abort the rest of the load.
            _bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
            _currentArticoleViewMode = ConfigGlobal.sell_view_mode;
            if (_currentArticoleViewMode == ArticoleViewMode.ListView)
            {
                vistaButton_ChangeViewArticole.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_grip_dots.svg";
            }
            ShowMainArticolePanel(panel_ArticoleVandute);


            // When the receipt is printed right after cash-in, only the accept-and-print button
            // remains; Ctrl+Return in the key handler picks whichever accept button is visible.
            if (ConfigGlobal.print_receipt_after_cashin) vistaButton_AcceptIncasare.Visible = false;

            txt_CautaArticol.PlaceHolder = ConfigGlobal.DefaultSearchFieldDescription;

            DeschideBon();

            CitesteNomenclatoare();
            CitesteArticoleFirebird();

            // The weighing-scale panel is shown only for a valid scale configuration; the
            // continuous-reading panel additionally requires protocol "0001".
            if (globalShare.CantarElectronic.IsConfigValid)
            {
                panel_PrelareCantitateCantar.Visible = true;
                if(globalShare.CantarElectronic.CommunicationProtocol == "0001")
                {
                    panel_CitireContinuaCantar.Visible = true;
                }                
            }

            if (PoateVindeDinGlobalValoric())
            {
                vistaCheckBox_GlobalValoric.Visible = true;                
                // A `default_sell_type` of 1 pre-checks global-value selling, but only when that
                // mode is allowed at all.
                if(ConfigGlobal.default_sell_type == 1)
                {
                    vistaCheckBox_GlobalValoric.Checked = true;
                }
            }
            else
            {
                vistaCheckBox_GlobalValoric.Visible = false;
            }
            globalShare.ReloadArticole = true;
            _loading = false;

            // The presence of the marker files rapid.txt and avans.txt next to the executable
            // switches these two features on; their content is not read.
            rapid = File.Exists(Path.Combine(Application.StartupPath, "rapid.txt"));
            showAvans = File.Exists(Path.Combine(Application.StartupPath, "avans.txt"));

            // With exactly one usable payment method, the cash-in button is captioned with that
            // method's name, for example a single "NUMERAR" method shows "NUMERAR".
            if (modalitatiPlata.Count == 1)
            {
                vistaButton_Incasare.TextCustom.Text = modalitatiPlata[0].Denumire;
            }
        }

        /// <summary>
        /// Runs after the form is first displayed. It focuses the search control, sets the sales
        /// history range to yesterday through today, and selects the transfer document type. The
        /// type defaults to "NA" and is overridden by the `tip_doc` of the current order when
        /// `bs_Comenzi` has one.
        /// </summary>
        private void Form_MarketSell_Shown(object sender, EventArgs e)
        {
            txt_Cantitate.KeyboardSettings.ShowKeyboardOnEnter = true;
            searchControl.Focus();

            complexDateTimeCustom_Istoric.DataInceput = DateTime.Now.Date.AddDays(-1);
            complexDateTimeCustom_Istoric.DataSfarsit = DateTime.Now.Date;

            cbo_TipDocumentTransfer.DataGridViewComboBox.AutoGenerateColumns = false;
            cbo_TipDocumentTransfer.DataSource = new BindingSource(globalShare.dtTipDocumente, "");
            cbo_TipDocumentTransfer.SelectedValue = "NA";
            if (bs_Comenzi.Count > 0)
            {
                DataRowView drw = (DataRowView)bs_Comenzi.Current;
                cbo_TipDocumentTransfer.SelectedValue = drw["tip_doc"].ToString();
            }

            CheckSearchFieldMenuItem();
        }
        /// <summary>
        /// Central keyboard dispatcher. Most keys just click the matching button, so the button
        /// handlers stay the single place where each action is implemented. `SuppressKeyPress` is
        /// set only for handled keys, and every other key passes through to the focused control.
        /// </summary>
        private void Form_MarketSell_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+numpad plus opens a new receipt; it is checked before the modifier switch
            // because it combines two modifiers.
            if (e.Control && e.Shift && e.KeyCode == Keys.Add)
            {
                e.SuppressKeyPress = true;
                DeschideBonNou();
            }
            else if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        vistaButton_LogOff.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F3:
                        vistaButton_CautaArticole.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F4:
                        vistaButton_Discount.PerformClick();
                        e.SuppressKeyPress = true;
                        break;                    
                    case Keys.F5:
                        vistaButton_Incasare.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F6:
                        vistaButton_TiparesteBon.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F7:
                        vistaButton_Client.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F8:
                        ToogleIstoricVanzari();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F9:
                        toolStripMenuItemCustom_AnuleazaVanzare.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F10:
                        // F10 sells from the global-value combo when its list is dropped down,
                        // otherwise it performs the normal sell button.
                        if (multiColumnComboboxEx_ArticoleGlobalValoric.DroppedDown)
                        {
                            VindeGlobalValoric();
                        }
                        else
                        {
                            vistaButton_Vinde.PerformClick();
                        }
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F11:
                        // F11 and F12 do nothing, and do not suppress the key, unless the receipt
                        // is open and has at least one line.
                        if (_bon.StareBon != StareComanda.Deschisa || bs_ComenziDetalii.Count == 0)
                        {
                            return;
                        }
                        else
                        {
                            // The current grid line is re-sent to `ActualizeazaCantitate` with all
                            // its stored fields and its quantity raised by one; for example, a
                            // quantity of 2.000 becomes 3.000.
                            DataRowView drw = (DataRowView)bs_ComenziDetalii.Current;
                            ArticolVandut articol = ArticolVandut.FromDataRow(drw.Row, true);
                            ActualizeazaCantitate(articol, int.Parse(drw["tva"].ToString()), decimal.Parse(drw["pret"].ToString()), decimal.Parse(drw["pret_tva"].ToString()), (decimal.Parse(drw["cantitate"].ToString()) + 1), drw["denumire_articol"].ToString(), drw["um"].ToString(), drw["cod_gestiune"].ToString(), drw["denumire_gestiune"].ToString(), drw["cont_ven"].ToString(), drw["categorie"].ToString(), "-1");
                            e.SuppressKeyPress = true;
                        }
                        break;
                    case Keys.F12:
                        if (_bon.StareBon != StareComanda.Deschisa || bs_ComenziDetalii.Count == 0)
                        {
                            return;
                        }
                        else
                        {
                            DataRowView drw = (DataRowView)bs_ComenziDetalii.Current;
                            ArticolVandut articol = ArticolVandut.FromDataRow(drw.Row, true);
                            // Same as F11 with the quantity lowered by one, so 3.000 becomes
                            // 2.000.
                            ActualizeazaCantitate(articol, int.Parse(drw["tva"].ToString()), decimal.Parse(drw["pret"].ToString()), decimal.Parse(drw["pret_tva"].ToString()), (decimal.Parse(drw["cantitate"].ToString()) - 1), drw["denumire_articol"].ToString(), drw["um"].ToString(), drw["cod_gestiune"].ToString(), drw["denumire_gestiune"].ToString(), drw["cont_ven"].ToString(), drw["categorie"].ToString(), "-1");
                            e.SuppressKeyPress = true;
                        }
                        break;
                    case Keys.Escape:
                        ShowMainArticolePanel(panel_ArticoleVandute);
                        e.SuppressKeyPress = true;
                        break;
                    default:
                        break;
                }
            }
            else if (e.Modifiers == Keys.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.F4:
                        vistaButton_Iesire.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    default:
                        break;
                }
            }
            else if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        vistaButton_LogOff.PerformClick();
                        e.SuppressKeyPress = true;
                        break;                    
                    case Keys.Insert:
                        vistaButton_ModificaArticol.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Add:
                        vistaButton_AdaugaCantitate.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Subtract:
                        vistaButton_ScadeCantitate.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Delete:
                        vistaButton_StergeArticol.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.G:
                        vistaButton_GenereazaFactura.PerformClick();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F6:
                        // Ctrl+F6 cashes in the whole amount returned by `TOTALPLATA()` as
                        // "NUMERAR" without opening the payment panel; `ProcessCmdKey` also routes
                        // this key combination here.
                        IncasareRapidaComanda("NUMERAR", TOTALPLATA(), true);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Return:
                        // Ctrl+Return confirms whichever panel is open, checked in this order:
                        // payment, sales history (opens the selected receipt), then clients.
                        if (panel_Incasare.Visible == true)
                        {
                            if (vistaButton_AcceptIncasare.Visible)
                            {
                                vistaButton_AcceptIncasare.PerformClick();
                            }
                            else
                            {
                                vistaButton_AcceptIncasareTiparireBon.PerformClick();
                            }
                            e.SuppressKeyPress = true;
                        }
                        else if (panel_IstoricVanzari.Visible == true)
                        {
                            vistaButton_DeschideBon.PerformClick();
                            e.SuppressKeyPress = true;
                        }
                        else if (panel_Clienti.Visible == true)
                        {
                            vistaButton_AcceptClient.PerformClick();
                            e.SuppressKeyPress = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// After loading, a resize rebuilds the article buttons for the new size. When the article
        /// panel is visible, it redraws the group or warehouse buttons for the active radio button,
        /// resets paging to page 1, and repopulates `flowLayoutPanel_Articole` from scratch.
        /// </summary>
        private void Form_MarketSell_Resize(object sender, EventArgs e)
        {
            if (_loading) return;
            formHasResized = true;
            if (panel_ArticoleDeVanzare.Visible)
            {
                if (vistaRadioButton_ViewGrupa.Checked && vistaRadioButton_ViewGrupa.Visible)
                {
                    AfiseazaGrupe();
                }
                else if (vistaRadioButton_ViewGestiune.Checked && vistaRadioButton_ViewGestiune.Visible)
                {
                    AfiseazaGestiuni();
                }
                firstPage = 1;
                currentPageArticole = 1;
                AfiseazaPaginiArticole();
                flowLayoutPanel_Articole.Controls.Clear();
                AfiseazaArticole();
            }
        }

        /// <summary>
        /// Marks the selling screen as no longer visible in the shared flag, then releases the
        /// remote-event listener, stops the display timer if one was created, and blanks the
        /// customer display.
        /// </summary>
        private void Form_MarketSell_FormClosed(object sender, FormClosedEventArgs e)
        {
            MarketLine.Classes.global._ecranVanzareVisible = false;
            fbEvent?.Dispose(); // the receipt's listener ends with the screen: one left open could hang the next screen's
            if (_timer != null)
            {
                _timer.Stop();
            }
            globalShare._customerDisplay.ClearScreen();
            HideDisplayClient();
        }

        /// <summary>
        /// Global-value selling is allowed for a Saga PS company with a non-zero evaluation type,
        /// or whenever at least one row was loaded into `GESTIUNI_GV`.
        /// </summary>
        private bool PoateVindeDinGlobalValoric()
        {
            return (globalShare.firmaSaga.IsSagaPS && globalShare.firmaSaga.TipEvaluare != 0) || ds_Data.GESTIUNI_GV.Count > 0;
        }

        /// <summary>
        /// Starts listening for changes to the current receipt. With an embedded Firebird server it
        /// returns immediately and no listener exists, so `fbEvent` may stay null. Any previous
        /// listener is cancelled and disposed first, so at most one listener is active at a time.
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

            // no own write is still to be notified on a new subscription (nor a first notification on queueing)
            localEvents = 0;
            modificareLocala = false;
            // The listener gets its own non-pooled connection string, since the remote-event
            // object keeps that connection open for as long as it listens.
            FbConnectionStringBuilder cs = new FbConnectionStringBuilder(globalShare.GetDataConnectionServer(noPooling: true).ConnectionString);
            cs.Pooling = false;
            fbEvent = new FbRemoteEvent(cs.ConnectionString);
            fbEvent.RemoteEventCounts += new EventHandler<FbRemoteEventCountsEventArgs>(FbEvent_RemoteEventCounts);
            fbEvent.Open();
            // The event name contains the receipt id, for example "refresh_bon_42" for receipt 42,
            // so only posts for the receipt currently on screen are received.
            fbEvent.QueueEvents(new string[] { "refresh_bon_" + _bon.IdComanda.ToString() });
        }

        /// <summary>
        /// Handles Firebird event notifications. Notifications whose count is above 1 are ignored.
        /// </summary>
        private void FbEvent_RemoteEventCounts(object sender, FbRemoteEventCountsEventArgs e)
        {
            // a notification of a subscription already ended (the receipt read again) may still reach the screen
            if (e.Counts > 1 || sender != fbEvent)
            {
                return;
            }

            // For "reload_articole", a `ReloadArticole` flag that is false skips exactly one
            // reload, because the flag is set back to true afterwards. A reload clears the group
            // and warehouse filters, rereads the articles and, in button view, redraws the
            // navigation buttons and pages.
            if (e.Name == "reload_articole")
            {
                if (globalShare.ReloadArticole)
                {
                    // Reload articole
                    codGrupa = "";
                    codGestiune = "";
                    CitesteArticoleFirebird();

                    if (_currentArticoleViewMode == ArticoleViewMode.ButtonView)
                    {
                        arboreGrupe.Clear();
                        switch (_currentGrupeGestiuniViewMode)
                        {
                            case GrupeGestiuniViewMode.Grupe:
                                AfiseazaGrupe();
                                break;
                            case GrupeGestiuniViewMode.Gestiuni:
                                AfiseazaGestiuni();
                                break;
                            case GrupeGestiuniViewMode.None:
                                break;
                            case GrupeGestiuniViewMode.SGR:
                                break;
                            case GrupeGestiuniViewMode.Parents:
                                break;
                            default:
                                break;
                        }
                        AfiseazaArticole();
                        AfiseazaPaginiArticole();
                    }
                }
                globalShare.ReloadArticole = true;
            }

            else
            {

                // Example: after two own writes `localEvents` is 2. The first notification lowers
                // it to 1, and `modificareLocala` stays true. The second lowers it to 0, and
                // `modificareLocala` becomes false. A third notification then reloads the receipt.
                if (localEvents > 0)
                {
                    // the receipt's trigger posts once for each committed transaction: one own write less to skip
                    localEvents--;
                    modificareLocala = localEvents > 0;
                    return;
                }
                // `modificareLocala` set with no pending count swallows exactly one notification
                // and is then cleared.
                if (modificareLocala)
                {
                    modificareLocala = false;
                    return;
                }
                // A change made elsewhere reloads the receipt from the database with the same id.
                DeschideBon(_bon.IdComanda, true);
            }            
        }

        /// <summary>
        /// The fonts are static so that every menu refresh reuses the same two instances instead of
        /// creating new ones.
        /// </summary>
        private static readonly Font fontCampCautareSelectat = new Font("Arial", 15F, FontStyle.Bold);
        private static readonly Font fontCampCautareNeselectat = new Font("Arial", 15F, FontStyle.Regular);

        /// <summary>
        /// Marks the search field chosen in `ConfigGlobal.default_search_field` in the context
        /// menu. The item whose `Tag` text matches gets the bold font and the search icon. All
        /// other items get the regular font and lose their icon.
        /// </summary>
        private void CheckSearchFieldMenuItem()
        {
            foreach (ToolStripMenuItemCustomText item in contextMenuStrip_CampuriCautare.Items.OfType<ToolStripMenuItemCustomText>())
            {
                if (item.Tag.ToString() == ConfigGlobal.default_search_field)
                {                    
                    item.Font = fontCampCautareSelectat;
                    item.SVGImage.SVGPath= "MarketLine.Resources.SVG.produse_search.svg";
                }
                else
                {
                    item.Font = fontCampCautareNeselectat;
                    item.SVGImage.SVGPath = null;
                    item.Image = null;
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            // the maximizing that opens the screen is no key of its own
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt32() & 0xFFF0) != SC_MAXIMIZE)
            {
                this.OnKeyDown(new KeyEventArgs(Keys.F6 | Keys.Control));
                return;
            }

            base.WndProc(ref m);
        }

        // Mono's Form takes an MDI child's Ctrl+F6 as "next window" in ProcessCmdKey: no system command reaches WndProc
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+F6 is consumed here and raised as a KeyDown event, so it reaches
            // `Form_MarketSell_KeyDown`'s quick cash-in instead of the default command-key
            // handling.
            if (keyData == (Keys.F6 | Keys.Control))
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shows the current total, formatted with two decimals, on the customer display, then
        /// stops the timer so this happens only once.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            globalShare._customerDisplay.ShowText("TOTAL", "", "", TOTALPLATA().ToString("N2"));
            _timer.Stop();
        }

        /// <summary>
        /// Reads the groups and warehouses visible to the current user and builds the
        /// group/warehouse navigation from them. A list with a single entry hides its grid column
        /// and combo filter. A radio button is added only for a list with two or more entries. When
        /// no view mode is chosen yet, groups win because they are checked first.
        /// </summary>
        private void CitesteNomenclatoare()
        {
            FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer(true));

            #region Grupe de articole
            ds_Data.ARTICOLE_GRUPE.Clear();
            ds_Data.ARTICOLE_GRUPE.Merge(DATA.GetGrupeUserCurent());
            if (ds_Data.ARTICOLE_GRUPE.Rows.Count == 1)
            {
                Column_ArticoleGrupa.Visible = false;
                panel_ComboboxGrupeListView.Visible = false;
            }
            #endregion

            #region Gestiuni asociate utilizatorului
            dtToateGestiunile.Clear();
            // `dtToateGestiunile` receives every warehouse setting, unfiltered by user, unlike
            // `GESTIUNI_SETARI` below.
            cmd.CommandText = @"SELECT * from gestiuni_setari gs"; ;
            cmd.Connection.OpenConnection();
            dtToateGestiunile.Load(cmd.ExecuteReader());

            ds_Data.GESTIUNI_SETARI.Clear();
            ds_Data.GESTIUNI_SETARI.Merge(DATA.GetGestiuniUserCurent());
            ds_Data.GESTIUNI_GV.Clear();
            cmd.CommandText = @"SELECT gv.* from gestiuni_gv gv";
            cmd.Connection.OpenConnection();
            ds_Data.GESTIUNI_GV.Load(cmd.ExecuteReader(), LoadOption.PreserveChanges);

            cmd.Connection.CloseConnection();

            if (ds_Data.GESTIUNI_SETARI.Rows.Count == 1)
            {
                Column_ArticoleGestiune.Visible = false;
                panel_ComboboxGestiuniListView.Visible = false;
            }
            #endregion
            
            panel_ControlsButtonViewArticole.Controls.Clear();
            vistaRadioButton_ViewGrupa.Visible = false;
            vistaRadioButton_ViewGestiune.Visible = false;
            if (ds_Data.ARTICOLE_GRUPE.Count >= 2)
            {
                panel_ControlsButtonViewArticole.Controls.Add(vistaRadioButton_ViewGrupa);
                vistaRadioButton_ViewGrupa.Visible = true;

                if (_currentGrupeGestiuniViewMode == GrupeGestiuniViewMode.None)
                {
                    vistaRadioButton_ViewGrupa.Checked = true;
                    _currentGrupeGestiuniViewMode = GrupeGestiuniViewMode.Grupe;
                }
            }                
            if (ds_Data.GESTIUNI_SETARI.Rows.Count >= 2)
            {
                panel_ControlsButtonViewArticole.Controls.Add(vistaRadioButton_ViewGestiune);
                vistaRadioButton_ViewGestiune.Visible = true;
                if (_currentGrupeGestiuniViewMode == GrupeGestiuniViewMode.None)
                {
                    vistaRadioButton_ViewGestiune.Checked = true;
                    _currentGrupeGestiuniViewMode = GrupeGestiuniViewMode.Gestiuni;
                }
            }

            // With neither radio button added, the navigation strip is hidden and the height
            // calculation is skipped.
            if(panel_ControlsButtonViewArticole.Controls.Count == 0)
            {
                flowLayoutPanel_GrupeGestiuni.Hide();
                return;
            }
            flowLayoutPanel_GrupeGestiuni.Show(); // hidden while there were none

            vistaRadioButton_ViewArticole.Visible = false;
            // The integer division rounds the saved panel height down to whole button rows. For
            // example, 250 with 80-pixel buttons gives 3 × 80 = 240; a saved height below one row
            // gives 0, which `Math.Max` below lifts to one row.
            int groupGrestiuniMinHeight = (BaseLine.Properties.Settings.Default.PanelGrupe_Height / ConfigGlobal.SetariGeneraleGrupa.Size.Height) * ConfigGlobal.SetariGeneraleGrupa.Size.Height;

            // The final height is the rows plus the panel's top and bottom padding plus 8 pixels.
            flowLayoutPanel_GrupeGestiuni.Height = Math.Max(groupGrestiuniMinHeight, ConfigGlobal.SetariGeneraleGrupa.Size.Height) + flowLayoutPanel_GrupeGestiuni.Padding.Top + flowLayoutPanel_GrupeGestiuni.Padding.Bottom + 8;
        }

        /// <summary>
        /// Loads the articles the current user may sell into `ds_Data.ARTICOLE` and applies the
        /// active group and warehouse filter. With `reloadData` false, only the filter is reapplied
        /// to the rows already loaded. Either way, paging restarts at page 1 and `SelectedArticol`
        /// is cleared.
        /// </summary>
        private void CitesteArticoleFirebird(bool reloadData = true)
        {
            SelectedArticol = null;
            #region Configurare filtru in functie de setarile generale ale aplicatiei
            string sqlFilter = "";
            // The two "is null" conditions pair with the LEFT JOINs on `ospatari_gestiuni` and
            // `ospatari_grupe`: an article is excluded when its warehouse or group is listed there
            // for this user.
            sqlFilter += " AND (og.cod_gestiune is null)";
            sqlFilter += " AND (ogr.cod_grupa is null)";
            // Unless negative stock may be shown, only non-stocked articles or those with positive
            // available stock (stock minus temporary stock) are kept.
            sqlFilter += ConfigGlobal.show_negative_stock ? "" : " AND (a.nestocat=1 OR (a.stoc-coalesce(a.stoc_tmp,0))>0)";
            if (sqlFilter != string.Empty)
            {
                // The filter always starts with " AND ", and removing the first four characters
                // turns it into a WHERE clause. For example, " AND (og.cod_gestiune is null)"
                // becomes " WHERE  (og.cod_gestiune is null)".
                sqlFilter = sqlFilter.Substring(4);
                sqlFilter = " WHERE " + sqlFilter + " ";
            }
            #endregion

            FbCommand cmdTemp = globalShare.GetDataConnectionServer().CreateCommand();
            // Each row gets a default quantity of 1 with three decimals, the available stock as
            // `stoc`, and the group's button colours, with empty strings where the group has none.
            cmdTemp.CommandText = @"SELECT a.cod,TRIM(a.denumire) as denumire,a.um,a.tva,a.pret,a.pret_tva,a.tip,a.den_tip,a.cont_ven,a.cont_che
                           , a.cod_gestiune
                           , a.denumire_gestiune
                           , (a.stoc-coalesce(a.stoc_tmp,0)) as stoc
                           , 0000000001.000 as cantitate
                           , a.cod_grupa as cod_grupa
                           , a.cod_bare as cod_bare
                           , a.aprovizionabil as aprovizionabil
                           , a.produs as produs
                           , a.nestocat as nestocat
                           , a.brut as brut
                           , a.cod_plu
                           , a.categorie
                           , coalesce(ag.buttoncolor,'') as buttoncolor
                           , coalesce(ag.bordercolor,'') as bordercolor
                           , coalesce(ag.forecolor,'') as forecolor
                           , a.stoc_tmp
                           , art_set.imagine
                           , a.prioritate
                           , a.cod_sgr
                            FROM
                            articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=@cod_ospatar LEFT JOIN ospatari_grupe ogr on a.cod_grupa = ogr.cod_grupa AND ogr.cod_ospatar=@cod_ospatar LEFT JOIN articole_grupe ag on ag.cod=a.cod_grupa LEFT JOIN articole_setari art_set on art_set.cod_articol=a.cod";
            cmdTemp.Parameters.AddWithValue("@cod_ospatar", globalShare.currentUser.Cod);

            // This option keeps, for each article code, only the row matched by the derived
            // table's first row number. That row belongs to the stock value with the largest
            // absolute size, and it must also match that group's latest `data_last` or have a null
            // `data_last`.
            if (ConfigGlobal.afiseaza_doar_ultima_gestiune)
            {                
                cmdTemp.CommandText += @" JOIN (SELECT cod 
                                                        , MAX(data_last) AS data_last
                                                        , (stoc-stoc_tmp) AS stoc_curent
                                                        , ROW_NUMBER() OVER(PARTITION BY cod ORDER BY abs(stoc-stoc_tmp) DESC) AS group_number
                                                  FROM articole a
                                                  LEFT JOIN ospatari_gestiuni og1 on a.cod_gestiune = og1.cod_gestiune AND og1.cod_ospatar=@cod_ospatar WHERE (og1.cod_gestiune is null)
                                                  GROUP BY cod,(stoc-stoc_tmp)) a1
                                            ON a.cod=a1.cod AND (a.DATA_LAST=a1.data_last or a.DATA_LAST is null) AND a1.group_number=1";
            }

            cmdTemp.CommandText += sqlFilter;
            // Sorting is alphabetical, or by descending priority with name as the tie-breaker.
            cmdTemp.CommandText += ConfigGlobal.mod_sortare_articole == ModSortareArticole.AlfabeticDupaDenumire ? " ORDER BY a.denumire" : " ORDER BY prioritate desc, a.denumire";
            try
            {
                #region Reincarca datele sau reseteaza vechiul filtru
                if (reloadData)
                {
                    // Binding is suspended while the table is cleared and refilled, so the bound
                    // grid does not react to each row change.
                    bs_Articole.SuspendBinding();
                    cmdTemp.Connection.OpenConnection();
                    ds_Data.ARTICOLE.Clear();
                    ds_Data.ARTICOLE.AcceptChanges();
                    ds_Data.ARTICOLE.LoadUsingDataAdapter(cmdTemp);
                    bs_Articole.ResumeBinding();
                }
                #endregion

                #region Aplica filtru pe cod grupa                
                if (codGrupa == string.Empty && codGestiune == string.Empty)
                {
                    bs_Articole.RemoveFilter();
                }
                else
                {
                    string subFilter = string.Empty;
                    if (codGrupa != string.Empty)
                    { subFilter = "(cod_grupa='" + codGrupa + "' or cod_grupa like '" + codGrupa + ".%')"; }
                    if (codGestiune != string.Empty)
                    {
                        if (subFilter != string.Empty)
                        {
                            subFilter = subFilter + " and cod_gestiune='" + codGestiune + "'";
                        }
                        else
                        {
                            subFilter = "cod_gestiune='" + codGestiune + "'";
                        }
                    }
                    bs_Articole.Filter = subFilter;
                }
                #endregion

                firstPage = 1;
                currentPageArticole = 1;
                // The PLU and barcode columns are hidden when no loaded article has a positive
                // value in them.
                if (ds_Data.ARTICOLE.Where(a => a.COD_PLU > 0).Any() == false)
                {
                    dataGridViewTextBoxColumn_COD_PLU.Visible = false;
                }
                if (ds_Data.ARTICOLE.Where(a => a.COD_BARE > 0).Any() == false)
                {
                    dataGridViewTextBoxColumn_COD_BARE.Visible = false;
                }
            }
            catch (Exception eroare)
            {
                // On a load error, pending changes across the whole dataset are rolled back and
                // the shared server reference is cleared before the error message is shown.
                ds_Data.RejectChanges();
                globalShare.FbServer = null;
                Form_MessageBox.Show(eroare.Message, ESVGImage.Error);
            }
            finally
            {
                // The connection is closed whether or not the load succeeded.
                cmdTemp.Connection.CloseConnection();
            }
        }
    }
}
