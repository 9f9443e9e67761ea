/*
 * Lists, loads, creates and cancels the current user's open receipts that have no table, keeping
 * the receipt menu, the bound datasets and the `_bon` object in step. `CitesteBonurileDeschise`
 * rebuilds the receipt menu through `AdaugaButonBon`, which also highlights the item whose `Tag`
 * matches `_bon.IdComanda` and stores it in `bonCurent`. `DeschideBon` suspends both binding
 * sources and loads the header into `COMENZI` and then its lines into `COMENZI_DETALII`. It fills
 * `_bon` from the header and resumes binding before clearing `_loading`. `DeschideBonNou` inserts
 * a fresh header, optionally inside a caller's transaction, and `AnuleazaBon` checks rights, then
 * marks the lines and header cancelled in one transaction before reopening a remaining receipt.
 * `ResetBon` returns the datasets and `_bon` to the empty state, with `IdComanda` 0, which the
 * cancel path tests for.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using ControlLibrary2015;
using FirebirdSql.Data.FirebirdClient;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Datagrids;
using MarketLine.Properties;
using MarketLine.Classes;
using BaseLine.Classes;
using BaseLine.Forms;
using BaseLine.Datasets;
using System.Drawing.Printing;
using ControlLibrary2015.SVG;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.ComboBoxes;
using System.Security.Cryptography.X509Certificates;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        /// <summary>
        /// Rebuilds the receipt menu from the database. Item 0 is always the width item re-added
        /// below, so receipt items start at index 1, and every count check in this method counts
        /// that extra item.
        /// </summary>
        void CitesteBonurileDeschise()
        {
            this.contextMenuStrip_Bonuri.Items.Clear();
            this.contextMenuStrip_Bonuri.Items.Add(this.toolStripMenuItemCustomText_LatimeMeniuBonuri);

            FbCommand mycmd = new FbCommand("", globalShare.GetDataConnectionServer(true));
            // Matches open receipts (`'D'`) with table code -1 for the logged-in waiter, ordered
            // by ascending ID so the newest receipt ends up as the last menu item.
            mycmd.CommandText = "SELECT * FROM comenzi WHERE cod_ospatar=@cod_ospatar and stare_comanda='D' and cod_masa=-1 order by ID asc";
            mycmd.Parameters.AddWithValue("@cod_ospatar", globalShare.currentUser.Cod);
            FbDataReader mydatareader = null;
            try
            {
             Functions.OpenConnection(mycmd.Connection);
            mydatareader = mycmd.ExecuteReader();
            while (mydatareader.Read())
            
            {
                // Each row's date is cut to its date part and its total parsed as decimal; a parse
                // failure propagates after the finally block has closed the reader and the
                // connection.
                AdaugaButonBon(mydatareader["id"].ToString(), DateTime.Parse(mydatareader["data_comanda"].ToString()).Date, mydatareader["nr_comanda"].ToString(), decimal.Parse(mydatareader["total"].ToString()));
            }
            }
            finally
            {
                // The reader is closed before the connection so the connection is not closed under
                // an open reader.
                if (mydatareader != null)
                    mydatareader.Close();
                Functions.CloseConnection(mycmd.Connection);
            }

            // A count of 1 means only the width item is present, so no open receipt was found. A
            // placeholder item with `Tag` "-1", an empty number and a zero total is added, which
            // guarantees that index 1 exists for the fallback below.
            if (this.contextMenuStrip_Bonuri.Items.Count == 1)
            {
                AdaugaButonBon("-1", DateTime.Now, "", 0.00M);
            }

            // More than two items means at least two real receipts. The receipts button is then
            // shown and `bonCurent` is forced to the last, newest item, even if `AdaugaButonBon`
            // had matched another one; with one receipt or the placeholder the button is hidden.
            if (this.contextMenuStrip_Bonuri.Items.Count > 2)// >2 e corect
            {
                this.vistaButton_Bonuri.Visible = true;
                // imi trebuie patratul de foaie pe buton
                this.vistaButton_OperatiiSpeciale.LookAndFeel.BorderStyle = ControlLibrary2015.Buttons.BorderStyles.TopLeft;
                bonCurent = this.contextMenuStrip_Bonuri.Items[this.contextMenuStrip_Bonuri.Items.Count - 1] as ControlLibrary2015.Menus.ToolStripMenuItemCustomText;
            }
            else
                this.vistaButton_Bonuri.Visible = false;

            // With fewer than three items, if no item matched the loaded receipt, the current item
            // falls back to item 1, which is either the single receipt or the placeholder.
            if (bonCurent == null)
                bonCurent = this.contextMenuStrip_Bonuri.Items[1] as ControlLibrary2015.Menus.ToolStripMenuItemCustomText;
            if (bonCurent != null)
            {
                bonCurent.Image = Resources.icon_report;
                bonCurent.Font = fontBonSelectat;
                bonCurent.TextCustom.Font = fontTextBonSelectat;
            }

            // The placeholder's `Tag` "-1" means nothing is open, so the customer display is
            // hidden; any real receipt shows it.
            if (bonCurent.Tag.ToString() == "-1")
                HideDisplayClient();
            else
                ShowDisplayClient();
        }

        /// <summary>
        /// Builds one menu item. `Tag` holds the receipt id as text, which is later parsed back to
        /// reopen it. The caption is "Bon " plus the trimmed number, and the secondary text is the
        /// total in "N2" format plus " RON"; for example, 1234.5 prints as "1,234.50 RON" under an
        /// en-US culture.
        /// </summary>
        void AdaugaButonBon(string id_comanda, DateTime data_comanda, string nr_comanda, decimal total)
        {
            ControlLibrary2015.Menus.ToolStripMenuItemCustomText toolStripMenuItemCustomText1 = new ControlLibrary2015.Menus.ToolStripMenuItemCustomText();

            toolStripMenuItemCustomText1.Tag = id_comanda;
            toolStripMenuItemCustomText1.TextAlign = ContentAlignment.MiddleLeft;

            toolStripMenuItemCustomText1.Text = "Bon " + nr_comanda.Trim();
            toolStripMenuItemCustomText1.Font = fontBonNeselectat;

            toolStripMenuItemCustomText1.TextCustom.Text = total.ToString("N2").Trim() + " RON";
            toolStripMenuItemCustomText1.TextCustom.TextAlign = ContentAlignment.BottomRight;
            toolStripMenuItemCustomText1.TextCustom.Font = fontTextBonNeselectat;

            // Every item shares one click handler, which can tell the receipts apart only by the
            // item's `Tag`.
            toolStripMenuItemCustomText1.Click += vistaRadioButtonBon_Click;
            toolStripMenuItemCustomText1.ImageScaling = ToolStripItemImageScaling.None;
            this.contextMenuStrip_Bonuri.Items.Add(toolStripMenuItemCustomText1);
            // Receipts dated today are drawn in black, and those from any earlier day in dark
            // magenta, so receipts left open from a previous day stand out.
            if (data_comanda.Date == DateTime.Now.Date)
            {
                toolStripMenuItemCustomText1.ForeColor = Color.Black;
                toolStripMenuItemCustomText1.TextCustom.ForeColor = Color.Black;
            }
            else
            {
                toolStripMenuItemCustomText1.Text = "Bon " + nr_comanda.Trim();
                toolStripMenuItemCustomText1.ForeColor = Color.DarkMagenta;
                toolStripMenuItemCustomText1.TextCustom.ForeColor = Color.DarkMagenta;
            }

            // The item for the receipt held in `_bon` becomes current. The previous current item
            // loses its icon and bold fonts, the new item gets the icon and the selected main
            // font, and the receipts button takes its caption.
            if (toolStripMenuItemCustomText1.Tag.ToString() == _bon.IdComanda.ToString())
            {
                if (bonCurent != null)
                {
                    bonCurent.Image = null;
                    bonCurent.Font = fontBonNeselectat;
                    bonCurent.TextCustom.Font = fontTextBonNeselectat;
                }
                toolStripMenuItemCustomText1.Image = Resources.icon_report;
                toolStripMenuItemCustomText1.Font = fontBonSelectat;
                bonCurent = toolStripMenuItemCustomText1;
                this.vistaButton_Bonuri.Text = bonCurent.Text;
            }
        }

        private void vistaRadioButtonBon_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the list of collected payments, rebuilds the menu, then loads the newest open
        /// tableless receipt through the -1 case of the overload.
        /// </summary>
        private void DeschideBon()
        {
            _bonuriIncasate.Clear();
            CitesteBonurileDeschise();
            DeschideBon(-1);
        }

        /// <summary>
        /// `idBon` -1 loads the current user's newest open tableless receipt, and any other
        /// non-zero value loads that exact id. With 0 no query runs; because `COMENZI` is cleared
        /// first, the count check below finds no row and the form is reset to an empty receipt.
        /// </summary>
        private void DeschideBon(int idBon)
        {
            // `_loading` stays true until the lists are bound again, and it is cleared on every
            // return path below.
            _loading = true;
            ShowMainArticolePanel(this.panel_ArticoleVandute);
            this.bs_ComenziDetalii.Position = 0; // Mono's grid takes the old list's position when the new list is bound
            // Binding and list events are suspended so that clearing and refilling the tables does
            // not fire per-row change and position events. Every exit path below turns events back
            // on, resumes binding and resets the bindings before returning.
            this.bs_Comenzi.RaiseListChangedEvents = false;
            this.bs_Comenzi.SuspendBinding();
            this.bs_ComenziDetalii.RaiseListChangedEvents = false;
            this.bs_ComenziDetalii.SuspendBinding();
            ds_Data.COMENZI.Clear();
            ds_Data.COMENZI_DETALII.Clear();
            ds_Data.COMENZI_INCASARI.Clear();
            ds_Tables.incasari.Clear();

            FbCommand myCmd = globalShare.GetDataConnectionServer(true).CreateCommand();
            // `FIRST 1`, together with the `ORDER BY c.id DESC` appended below, yields at most one
            // row, the newest match. `tip_doc` defaults to `'NA'`, `data_factura` falls back to
            // `data_comanda`, and `data_incasare` is the latest payment date for the receipt.
            myCmd.CommandText = "SELECT FIRST 1 coalesce(c.tip_doc,'NA') as tip_doc,c.*,o.nume as denumire_ospatar,o.username as username_ospatar, coalesce(c.data_factura,c.data_comanda) as data_factura, (select max(data) from comenzi_incasari ci where ci.id_comanda=c.id) as data_incasare FROM comenzi c LEFT JOIN ospatari o on o.cod=c.cod_ospatar";
            if (idBon != 0)
            {
                if (idBon == -1)
                {
                    myCmd.CommandText += " WHERE c.stare_comanda='D' and cod_masa=-1";
                    myCmd.CommandText += " AND c.cod_ospatar=@cod_ospatar";
                    myCmd.Parameters.AddWithValue("@cod_ospatar", globalShare.currentUser.Cod);
                }
                else
                {
                    myCmd.CommandText += " WHERE c.id=@id";
                    myCmd.Parameters.Add("@id", FbDbType.Integer).Value = idBon;
                }
                myCmd.CommandText += " ORDER BY c.id DESC";
                try
                {
                    Functions.OpenConnection(myCmd.Connection);
                    ds_Data.COMENZI.Load(myCmd.ExecuteReader());
                }
                catch (Exception ex)
                {
                    // On a query failure, pending dataset changes are rejected,
                    // `globalShare.FbServer` is cleared, the form is reset and binding is restored
                    // before the error is shown.
                    ds_Data.RejectChanges();
                    _loading = false;
                    ResetBon();
                    globalShare.FbServer = null;
                    bs_Comenzi.RaiseListChangedEvents = true;
                    bs_ComenziDetalii.RaiseListChangedEvents = true;
                    bs_Comenzi.ResumeBinding();
                    bs_ComenziDetalii.ResumeBinding();
                    bs_Comenzi.ResetBindings(true);
                    bs_ComenziDetalii.ResetBindings(true);
                    Form_MessageBox.Show(ex.Message, ESVGImage.Exclamation);
                    return;
                }
                finally
                {
                    Functions.CloseConnection(myCmd.Connection);
                }
                // Selecting `c.*` after the computed `tip_doc` makes the loaded table receive a
                // second column named `tip_doc1`, which is dropped so only the defaulted value
                // remains.
                if (ds_Data.COMENZI.Columns.Contains("tip_doc1"))
                    ds_Data.COMENZI.Columns.Remove("tip_doc1");
            }

            // For a specific id, or for 0, the customer display is shown. For -1 it keeps the
            // visibility set by `CitesteBonurileDeschise`.
            if (idBon != -1)
            {
                ShowDisplayClient();
            }

            try
            {
                // The query returns at most one row, so the last row is that row.
                if (ds_Data.COMENZI.Count >= 1)
                {
                    DataRow dr = ds_Data.COMENZI[ds_Data.COMENZI.Count - 1];

                    _bon = new Bon();
                    _bon.IdComanda = int.Parse(dr["id"].ToString());
                    _bon.NrComanda = int.Parse(dr["nr_comanda"].ToString());
                    _bon.DataComanda = DateTime.Parse(dr["data_comanda"].ToString());
                    _bon.StareBon = dr["stare_comanda"].ParseStareComanda();
                    _bon.CodOspatar = int.Parse(dr["cod_ospatar"].ToString());
                    _bon.NumeOspatar = dr["denumire_ospatar"].ToString().Trim();
                    // The client is created with only its code, and `GetData` is then relied on to
                    // fill the remaining client fields.
                    _bon.ClientBon = new Client() { Cod = dr["cod_client"].ToString() };
                    _bon.ClientBon.GetData();
                    _bon.NrFactura = dr["nr_factura"].ToString();
                    // Selects the document type in the transfer combo, `'NA'` when the stored
                    // value is null.
                    cbo_TipDocumentTransfer.SelectedValue = dr["tip_doc"].ToString();
                }
                else
                {
                    // No matching receipt: the form is reset to an empty receipt, and binding is
                    // restored and refreshed so the grids show the now-empty tables.
                    _loading = false;
                    ResetBon();

                    bs_Comenzi.RaiseListChangedEvents = true;
                    bs_ComenziDetalii.RaiseListChangedEvents = true;
                    bs_Comenzi.ResumeBinding();
                    bs_ComenziDetalii.ResumeBinding();

                    bs_Comenzi.ResetBindings(true);
                    bs_ComenziDetalii.ResetBindings(true);

                    RefreshInformatiiComanda();
                    SetButtonStates();
                    return;
                }
            }
            catch (Exception ex)
            {
                _loading = false;
                ResetBon();
                bs_Comenzi.RaiseListChangedEvents = true;
                bs_ComenziDetalii.RaiseListChangedEvents = true;
                bs_Comenzi.ResumeBinding();
                bs_ComenziDetalii.ResumeBinding();
                bs_Comenzi.ResetBindings(true);
                bs_ComenziDetalii.ResetBindings(true);
                RefreshInformatiiComanda();
                SetButtonStates();

                Form_MessageBox.Show(ex.Message, ESVGImage.Exclamation);
                return;
            }

            // The command object is reused, so the previous `@cod_ospatar` or `@id` parameter is
            // removed before binding the receipt id for the line query.
            myCmd.Parameters.Clear();
            myCmd.CommandText = "SELECT * FROM comenzi_detalii WHERE id_comanda=@id_comanda";
            myCmd.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;
            try
            {
                Functions.OpenConnection(myCmd.Connection);
                ds_Data.COMENZI_DETALII.Load(myCmd.ExecuteReader());
            }
            catch (Exception ex)
            {
                _loading = false;
                ds_Data.RejectChanges();
                globalShare.FbServer = null;
                bs_Comenzi.RaiseListChangedEvents = true;
                bs_ComenziDetalii.RaiseListChangedEvents = true;
                bs_Comenzi.ResumeBinding();
                bs_ComenziDetalii.ResumeBinding();

                bs_Comenzi.ResetBindings(true);
                bs_ComenziDetalii.ResetBindings(true);
                ResetBon();
                Form_MessageBox.Show(ex.Message, ESVGImage.Exclamation);
                return;
            }
            finally
            {
                Functions.CloseConnection(myCmd.Connection);
            }

            // Binding is resumed on both sources, and `ResetBindings(true)` makes the bound
            // controls re-read both schema and data from the refilled tables.
            this.bs_Comenzi.RaiseListChangedEvents = true;
            this.bs_ComenziDetalii.RaiseListChangedEvents = true;
            this.bs_Comenzi.ResumeBinding();
            this.bs_ComenziDetalii.ResumeBinding();

            this.bs_Comenzi.ResetBindings(true);
            this.bs_ComenziDetalii.ResetBindings(true);
            _loading = false; // after the lists are bound again: their position events come before the current row is valid

            // Once the lines are bound, the payments are read, then the totals and buttons are
            // refreshed and monitoring is started for the opened receipt.
            this.extendedDataGridView_ArticoleVandute.ShowHideScrollBarHelperColumn();
            CitesteIncasare();

            RefreshInformatiiComanda();
            SetButtonStates();
            this.StartMonitorizare();
        }

        /// <summary>
        /// Creates a new open receipt and inserts its header, inside `fbTrans` when one is given.
        /// The id is taken from `GetNextValue` over `comenzi`, and `nr_comanda` is taken from
        /// `GetNextValue` with a filter on today's date in dd.MM.yyyy format.
        /// </summary>
        private void DeschideBonNou(FbTransaction fbTrans)
        {
            _bon = new Bon();
            _bon.IdComanda = int.Parse(globalShare.GetNextValue("id", "comenzi", fbTrans).ToString());
            _bon.NrComanda = int.Parse(globalShare.GetNextValue("nr_comanda", "comenzi", "cast(data_comanda as date)='" + DateTime.Now.ToString("dd.MM.yyyy") + "'", fbTrans).ToString());
            _bon.DataComanda = DateTime.Now;
            _bon.StareBon = StareComanda.Deschisa;
            _bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
            _bon.NumeOspatar = globalShare.currentUser.Denumire;
            _bon.NrFactura = "";
            ds_Data.COMENZI.Clear();
            ds_Data.COMENZI_DETALII.Clear();
            ds_Data.COMENZI_INCASARI.Clear();
            ds_Tables.incasari.Clear();

            // The local row mirrors the inserted values so the bound controls show the new receipt
            // without re-reading it. Its `data_comanda` is the client clock, while the database
            // stores `current_timestamp`, and `tip_doc` `'NA'` is set only locally.
            DataRow dr = ds_Data.COMENZI.NewRow();
            dr["id"] = _bon.IdComanda;
            dr["nr_comanda"] = _bon.NrComanda;
            dr["nr_factura"] = "";
            dr["tip_doc"] = "NA";
            dr["data_comanda"] = _bon.DataComanda;
            dr["valoare"] = 0;
            dr["valoare_tva"] = 0;
            dr["total"] = 0;
            dr["cod_ospatar"] = globalShare.currentUser.Cod;
            dr["cod_masa"] = _bon.CodMasa;
            dr["b_tiparit"] = false;
            dr["stare_comanda"] = _bon.StareBon.Litera();
            dr["cod_client"] = string.Empty;
            dr["denumire_client"] = string.Empty;
            dr["cont_client"] = string.Empty;
            dr["cod_locatie"] = _bon.CodLocatie;
            dr["denumire_locatie"] = _bon.DenumireLocatie;
            dr["tvai"] = 0;
            ds_Data.COMENZI.Rows.Add(dr);

            // Uses the transaction's own connection when a transaction is passed, since a command
            // enlisted in a transaction must run on that transaction's connection.
            FbConnection myconn = fbTrans?.Connection ?? globalShare.GetDataConnectionServer(true);
            FbCommand mycmd = new FbCommand("", myconn, fbTrans);
            mycmd.CommandText = "INSERT INTO comenzi(id,nr_comanda,nr_factura,data_comanda,valoare,valoare_tva,total,cod_ospatar,cod_masa,b_tiparit,stare_comanda,cod_client,denumire_client,cont_client,cod_locatie,denumire_locatie,tvai) " +
                                                  "VALUES(@id,@nr_comanda,@nr_factura,current_timestamp,@valoare,@valoare_tva,@total,@cod_ospatar,@cod_masa,@b_tiparit,@stare_comanda,@cod_client,@denumire_client,@cont_client,@cod_locatie," +
                                                  "@denumire_locatie,0)";
            mycmd.Parameters.Add("@id", FbDbType.Integer).Value = dr["id"];
            mycmd.Parameters.Add("@nr_comanda", FbDbType.Integer).Value = dr["nr_comanda"];
            mycmd.Parameters.Add("@nr_factura", FbDbType.VarChar).Value = dr["nr_factura"];
            mycmd.Parameters.Add("@valoare", FbDbType.Numeric).Value = dr["valoare"];
            mycmd.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = dr["valoare_tva"];
            mycmd.Parameters.Add("@total", FbDbType.Numeric).Value = dr["total"];
            mycmd.Parameters.Add("@cod_ospatar", FbDbType.Integer).Value = dr["cod_ospatar"];
            mycmd.Parameters.Add("@cod_masa", FbDbType.Integer).Value = dr["cod_masa"];
            // The boolean `b_tiparit` value is sent as a SmallInt parameter.
            mycmd.Parameters.Add("@b_tiparit", FbDbType.SmallInt).Value = dr["b_tiparit"];
            mycmd.Parameters.Add("@stare_comanda", FbDbType.Char).Value = dr["stare_comanda"];
            mycmd.Parameters.Add("@cod_client", FbDbType.VarChar).Value = dr["cod_client"];
            mycmd.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = dr["denumire_client"];
            mycmd.Parameters.Add("@cont_client", FbDbType.VarChar).Value = dr["cont_client"];
            mycmd.Parameters.Add("@cod_locatie", FbDbType.Integer).Value = dr["cod_locatie"];
            mycmd.Parameters.Add("@denumire_locatie", FbDbType.VarChar).Value = dr["denumire_locatie"];

            // The state is captured before opening, so only a connection this method opened is
            // closed again; a connection already open for the caller's transaction is left open.
            ConnectionState connectionState = mycmd.Connection.State;
            try
            {
                Functions.OpenConnection(mycmd.Connection);
                mycmd.ExecuteNonQuery();
            }
            finally
            {
                if (connectionState == ConnectionState.Closed)
                {
                    Functions.CloseConnection(mycmd.Connection);
                }
                mycmd.Dispose();
            }

            // Without a transaction, the row is accepted and the UI refreshed at once. With a
            // transaction, the row stays in the Added state and no refresh happens here.
            if (fbTrans == null)
            {
                ds_Data.COMENZI.AcceptChanges();
                RefreshInformatiiComanda();
                SetButtonStates();
            }
            // Because `_bon.IdComanda` now equals the new item's `Tag`, `AdaugaButonBon` makes
            // this item the current one.
            AdaugaButonBon(_bon.IdComanda.ToString(), _bon.DataComanda, _bon.NrComanda.ToString(), TOTALPLATA());
            ShowDisplayClient();
            if (global.frmDisplayClient != null)
                global.frmDisplayClient.panel_Rest.Visible = false;
            StartMonitorizare();
        }

        /// <summary>
        /// Ids 0, the reset state, and -2 mean there is no loaded receipt to cancel. The menu is
        /// rebuilt, and if it holds exactly one receipt item, that item is opened; the
        /// placeholder's "-1" opens the newest open receipt, if any.
        /// </summary>
        private void AnuleazaBon()
        {
            if (_bon.IdComanda == 0 || _bon.IdComanda == -2)
            {
                CitesteBonurileDeschise();
                if (this.contextMenuStrip_Bonuri.Items.Count == 2)
                {
                    DeschideBon(int.Parse((contextMenuStrip_Bonuri.Items[1] as ControlLibrary2015.Menus.ToolStripMenuItemCustomText).Tag.ToString()));
                }
                return;
            }
            // Cancelling requires exactly one loaded header row.
            if (ds_Data.COMENZI.Count != 1)
                return;
            // A user without the unprotected-cancel right who cancels a receipt with a positive
            // total must get another user to authenticate, and that user must hold the
            // protected-cancel right. The dialog is disposed on every exit path.
            if (!globalShare.currentUser.ActionRights[EActionRights.Anulare_Bon_Fara_Protectie])
            {
                if (TOTALPLATA() > 0.00M)
                {
                    Form_Autentificare frm = new Form_Autentificare(true, "Anulare bon" + Environment.NewLine + "Bon nr. " + _bon.NrComanda.ToString());
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!frm.SelectedUser.ActionRights[EActionRights.Anulare_Bon_CU_Protectie])
                        {
                            frm.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        frm.Dispose();
                        return;
                    }
                    frm.Dispose();
                }
            }
            
            // A paid receipt also needs the payment-cancel right plus an explicit confirmation.
            if (_bon.StareBon == StareComanda.Incasata)
            {
                if (!globalShare.currentUser.ActionRights[EActionRights.Anulare_Incasare])
                {
                    Form_MessageBox.Show("Bonul a fost incasat." + Environment.NewLine + "Nu aveti drepturi suficiente pentru a efectua aceasta operatie.", ESVGImage.Exclamation);
                    return;
                }
                else
                {
                    if (Form_MessageBox.Show("Bonul a fost incasat." + Environment.NewLine + "Sigur doriti sa continuati?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Warning, Color.Crimson) == DialogResult.No)
                        return;
                }
            }
            // Only a receipt with a positive total asks for the irreversibility confirmation; an
            // empty receipt is cancelled without asking.
            if (TOTALPLATA() > 0.00M)
            {
                if (Form_MessageBox.Show("Operatia este ireversibila" + Environment.NewLine + "Sigur doriti sa anulati bonul?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Warning) == DialogResult.No)
                    return;
            }

            modificareLocala = true;
            FbConnection mycon = globalShare.GetDataConnectionServer(true);

            FbCommand mycmd = new FbCommand("", mycon);
            mycmd.CommandText = "UPDATE comenzi_detalii set anulat=1, data_anulare=current_timestamp where id=@id";
            mycmd.Parameters.Add("@id", FbDbType.Integer);
            // The starting state is kept so it can be restored if the transaction is rolled back.
            StareComanda stareInitiala = _bon.StareBon;

            try
            {
                Functions.OpenConnection(mycon);
                mycmd.Transaction = mycon.BeginTransaction();
                // Each line is marked cancelled locally, and its quantity and amounts are made
                // negative with `-Math.Abs`, so quantity 2 becomes -2 while -3 stays -3. Only
                // `anulat` and `data_anulare` are written to the database for each line.
                foreach (DataRowView dr in bs_ComenziDetalii)
                {
                    dr["anulat"] = true;
                    dr["data_anulare"] = DateTime.Now;
                    dr["cantitate"] = -Math.Abs(decimal.Parse(dr["cantitate"].ToString()));
                    dr["valoare"] = -Math.Abs(decimal.Parse(dr["valoare"].ToString()));
                    dr["valoare_tva"] = -Math.Abs(decimal.Parse(dr["valoare_tva"].ToString()));
                    dr["total"] = -Math.Abs(decimal.Parse(dr["total"].ToString()));
                    dr.EndEdit();

                    mycmd.Parameters["@id"].Value = dr["id"];
                    modificareLocala = true;
                    mycmd.ExecuteNonQuery();
                }
                // The local header gets totals recomputed from the now-negative lines and state
                // `'A'`, while the database header is set to zero totals and `'A'`.
                this._bon.StareBon = StareComanda.Anulata;
                DataRowView drvcom = bs_Comenzi.Current as DataRowView;
                drvcom["valoare"] = VALOARE();
                drvcom["valoare_tva"] = TVA();
                drvcom["total"] = TOTALPLATA();
                drvcom["stare_comanda"] = StareComanda.Anulata.Litera();
                drvcom.EndEdit();
                mycmd.CommandText = "UPDATE comenzi SET valoare=0,valoare_tva=0,total=0,stare_comanda='A' WHERE id=@id_comanda";
                mycmd.Parameters.Clear();
                mycmd.Parameters.Add("@id_comanda", FbDbType.Integer).Value = drvcom["id"];
                modificareLocala = true;
                mycmd.ExecuteNonQuery();
                // Both updates are committed together, so a failure in any of them rolls back
                // every change made in this transaction.
                mycmd.Transaction.Commit();

                RefreshInformatiiComanda();
                this.extendedDataGridView_ArticoleVandute.Refresh();
                ShowMainArticolePanel(this.panel_ArticoleVandute);

                // After the commit, `_bon` is reset and the menu rebuilt.
                // `CitesteBonurileDeschise` always leaves at least one item after the width item,
                // so `bonCurent`'s id, or the placeholder's -1, is reopened.
                _bon.DataComanda = DateTime.Now;
                _bon.NrComanda = -1;
                _bon.StareBon = StareComanda.DeschisaOffLine;

                ResetBon();
                RefreshInformatiiComanda();
                SetButtonStates();
                CitesteBonurileDeschise();
                if (this.contextMenuStrip_Bonuri.Items.Count > 1)
                {
                    DeschideBon(int.Parse(bonCurent.Tag.ToString()));
                }
                else
                {
                    ResetBon();
                    this.bs_Clienti.Position = 0;
                }
            }
            catch (Exception ex)
            {
                // Local edits are rejected and the transaction rolled back with the starting state
                // restored. A rollback error is ignored so that the original message is still
                // shown.
                ds_Data.RejectChanges();
                if (mycmd.Transaction != null)
                    try { mycmd.Transaction.Rollback(); _bon.StareBon = stareInitiala; }
                    catch { }
                globalShare.FbServer = null;
                Form_MessageBox.Show(ex.Message, ESVGImage.Exclamation);
            }
            finally
            {
                Functions.CloseConnection(mycon);
            }
        }

        /// <summary>
        /// Clears all receipt tables and puts `_bon` into the empty state: id 0, number -1,
        /// offline-open state, the current user as waiter and an empty client. `bonCurent` is set
        /// to null so the next menu rebuild picks the current item afresh.
        /// </summary>
        private void ResetBon()
        {
            ds_Data.COMENZI.Clear();
            ds_Data.COMENZI_DETALII.Clear();
            ds_Data.COMENZI_INCASARI.Clear();
            ds_Tables.incasari.Clear();

            _bon.IdComanda = 0;
            _bon.NrComanda = -1;
            _bon.DataComanda = DateTime.Now;
            _bon.StareBon = StareComanda.DeschisaOffLine;
            _bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
            _bon.NumeOspatar = globalShare.currentUser.Denumire;
            _bon.ClientBon = new Client();
            _bon.ClientBon.Cod = "";
            _bon.ClientBon.Denumire = "";
            _bon.ClientBon.CodGrupa = "";
            _bon.ClientBon.Discount = decimal.Zero;
            _bon.NrFactura = "";

            // Position -1 leaves no client selected in the clients list.
            this.bs_Clienti.Position = -1;

            bonCurent = null;
        }

        /// <summary>
        /// True only when a current header row exists and its invoice number is non-empty; a
        /// database null converts to an empty string and therefore counts as no invoice.
        /// </summary>
        public bool HasFactura
        {
            get
            {
                DataRowView dr = bs_Comenzi.Current as DataRowView;
                if (dr == null)
                    return false;
                return dr["nr_factura"].ToString() != string.Empty;
            }
        }
    }
}
