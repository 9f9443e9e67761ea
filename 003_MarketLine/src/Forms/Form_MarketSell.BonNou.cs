/*
 * Opens, cancels and resets the bon shown on the sell form, and keeps the form's caption, labels
 * and buttons in step with it. DeschideBonNou draws a new id and number, adds one COMENZI row
 * locally and inserts the same values into the comenzi table, either inside a caller's transaction
 * or on a connection of its own. AnuleazaBon checks rights and confirmations, marks each row in
 * bs_ComenziDetalii cancelled and zeroes the comenzi row in one transaction, then loads the last
 * open bon or falls back to ResetBon. The shared _bon object and the ds_Data tables are the state
 * these methods read and write. After a change, RefreshInformatiiComanda and SetButtonStates
 * redraw the form from that state.
 */
using BaseLine;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using CashRegisters.Classes;
using CrystalDecisions.Shared;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.DESIGN;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using ControlLibrary2015.RadioButtons;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// Starts a new bon. The id comes from GetNextValue over comenzi.id, and the number from
        /// GetNextValue over nr_comanda with a condition on today's date. Both lookups happen
        /// before anything is written. fbTrans is passed along so the lookups and the INSERT share
        /// the caller's transaction; with null, the INSERT runs on a server connection fetched
        /// here. keepIncasari = true leaves ds_Tables.incasari untouched while the other three
        /// tables are cleared.
        /// </summary>
        private void DeschideBonNou(FbTransaction fbTrans, bool keepIncasari = false)
        {
            _bon = new BaseLine.Classes.Bon();
            _bon.IdComanda = int.Parse(globalShare.GetNextValue("id", "comenzi", fbTrans).ToString());
            // The condition compares cast(data_comanda as date) with today's date, written in
            // dd.MM.yyyy form inside the SQL text.
            _bon.NrComanda = int.Parse(globalShare.GetNextValue("nr_comanda", "comenzi", "cast(data_comanda as date)='" + DateTime.Now.ToString("dd.MM.yyyy") + "'", fbTrans).ToString());
            _bon.DataComanda = DateTime.Now;
            _bon.StareBon = StareComanda.Deschisa;
            _bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
            _bon.NumeOspatar = globalShare.currentUser.Denumire;
            // NrFactura stays empty here, and HasFactura reads an empty nr_factura as false.
            _bon.NrFactura = "";
            _bon.TipDocumentTransfer = "NA";
            // Clearing first leaves the row added below as the only COMENZI row, which AnuleazaBon
            // requires before it will act.
            ds_Data.COMENZI.Clear();
            ds_Data.COMENZI_DETALII.Clear();
            ds_Data.COMENZI_INCASARI.Clear();
            if (!keepIncasari) ds_Tables.incasari.Clear();
            DataRow drNewComanda = ds_Data.COMENZI.NewRow();
            drNewComanda["id"] = _bon.IdComanda;
            drNewComanda["nr_comanda"] = _bon.NrComanda;
            drNewComanda["nr_factura"] = "";
            drNewComanda["tip_doc"] = "NA";
            drNewComanda["data_comanda"] = _bon.DataComanda;
            drNewComanda["valoare"] = 0;
            drNewComanda["valoare_tva"] = 0;
            drNewComanda["total"] = 0;
            drNewComanda["cod_ospatar"] = globalShare.currentUser.Cod;
            // cod_masa, cod_locatie and denumire_locatie are taken from the fresh Bon object, not
            // from the bon that was open before.
            drNewComanda["cod_masa"] = _bon.CodMasa;
            drNewComanda["b_tiparit"] = false;
            drNewComanda["stare_comanda"] = _bon.StareBon.Litera();
            drNewComanda["cod_client"] = "";
            drNewComanda["denumire_client"] = "";
            drNewComanda["cont_client"] = "";
            drNewComanda["cod_locatie"] = _bon.CodLocatie;
            drNewComanda["denumire_locatie"] = _bon.DenumireLocatie;
            drNewComanda["tvai"] = 0;
            ds_Data.COMENZI.Rows.Add(drNewComanda);
            FbCommand fbComm;
            // With a transaction, the command runs on that transaction's connection so the insert
            // is part of the caller's unit of work. Without one, a server connection is fetched
            // instead.
            if (fbTrans != null)
            {
                fbComm = fbTrans.Connection.CreateCommand();
                fbComm.Transaction = fbTrans;
            }
            else
            {
                fbComm = globalShare.GetDataConnectionServer(true, null).CreateCommand();
            }
            // data_comanda is written as the server's current_timestamp, so the stored time can
            // differ from _bon.DataComanda, which is the local DateTime.Now. tvai is a literal 0,
            // and tip_doc, though set on the local row, is not in the column list.
            fbComm.CommandText = "INSERT INTO comenzi(id,nr_comanda,nr_factura,data_comanda,valoare,valoare_tva,total,cod_ospatar,cod_masa,b_tiparit,stare_comanda,cod_client,denumire_client,cont_client,cod_locatie,denumire_locatie,tvai) VALUES(@id,@nr_comanda,@nr_factura,current_timestamp,@valoare,@valoare_tva,@total,@cod_ospatar,@cod_masa,@b_tiparit,@stare_comanda,@cod_client,@denumire_client,@cont_client,@cod_locatie,@denumire_locatie,0)";
            fbComm.Parameters.Add("@id", FbDbType.Integer).Value = drNewComanda["id"];
            fbComm.Parameters.Add("@nr_comanda", FbDbType.Integer).Value = drNewComanda["nr_comanda"];
            fbComm.Parameters.Add("@nr_factura", FbDbType.VarChar).Value = drNewComanda["nr_factura"];
            fbComm.Parameters.Add("@valoare", FbDbType.Numeric).Value = drNewComanda["valoare"];
            fbComm.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = drNewComanda["valoare_tva"];
            fbComm.Parameters.Add("@total", FbDbType.Numeric).Value = drNewComanda["total"];
            fbComm.Parameters.Add("@cod_ospatar", FbDbType.Integer).Value = drNewComanda["cod_ospatar"];
            fbComm.Parameters.Add("@cod_masa", FbDbType.Integer).Value = drNewComanda["cod_masa"];
            fbComm.Parameters.Add("@b_tiparit", FbDbType.SmallInt).Value = drNewComanda["b_tiparit"];
            fbComm.Parameters.Add("@stare_comanda", FbDbType.Char).Value = drNewComanda["stare_comanda"];
            fbComm.Parameters.Add("@cod_client", FbDbType.VarChar).Value = drNewComanda["cod_client"];
            fbComm.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = drNewComanda["denumire_client"];
            fbComm.Parameters.Add("@cont_client", FbDbType.VarChar).Value = drNewComanda["cont_client"];
            fbComm.Parameters.Add("@cod_locatie", FbDbType.Integer).Value = drNewComanda["cod_locatie"];
            fbComm.Parameters.Add("@denumire_locatie", FbDbType.VarChar).Value = drNewComanda["denumire_locatie"];
            // The state is captured before OpenConnection, so the finally block closes only a
            // connection that was closed on entry. A connection that was already open, such as one
            // carrying fbTrans, stays open for its owner.
            ConnectionState cs = fbComm.Connection.State;
            try
            {
                Functions.OpenConnection(fbComm.Connection);
                fbComm.ExecuteNonQuery();
            }
            finally
            {
                if (cs == ConnectionState.Closed)
                {
                    Functions.CloseConnection(fbComm.Connection);
                }
                fbComm.Dispose();
            }
            // Only the stand-alone path accepts the new row and redraws the caption and buttons.
            // With a transaction, the row stays in Added state and no redraw happens here.
            if (fbTrans == null)
            {
                ds_Data.COMENZI.AcceptChanges();
                RefreshInformatiiComanda();
                SetButtonStates();
            }
            // The detail tables were cleared above, so the total passed is that of an empty bon.
            // The new button is then selected, the customer display is shown and its rest panel
            // hidden.
            AdaugaButonComanda(_bon.IdComanda, _bon.DataComanda, _bon.NrComanda.ToString(), TOTALPLATA());
            SelectButtonComanda(_bon.IdComanda);
            ShowDisplayClient();
            if (global.frmDisplayClient != null)
            {
                global.frmDisplayClient.panel_Rest.Visible = false;
            }
            StartMonitorizare();
        }
        /// <summary>
        /// Cancels the current bon. The checks run in this order: no stored bon, COMENZI row count,
        /// the AnulareBon right (with a second login when it is missing), the Incasata states, then
        /// a final confirmation. Any of them can return before the database is touched.
        /// </summary>
        private void AnuleazaBon()
        {
            // Id 0 is what ResetBon leaves, and -2 is treated the same way. There is nothing to
            // cancel, so the open bons are reloaded and the last button in the strip is clicked to
            // load it.
            if (_bon.IdComanda == 0 || _bon.IdComanda == -2)
            {
                CitesteBonuriDeschise();
                if (flowLayoutPanel_BonuriDeschise.Controls.Count > 0)
                {
                    (flowLayoutPanel_BonuriDeschise.Controls[flowLayoutPanel_BonuriDeschise.Controls.Count - 1] as VistaButtonBon).PerformClick();
                }
                return;
            }
            // Cancelling works on exactly one COMENZI row; with zero or several rows nothing
            // happens.
            if (ds_Data.COMENZI.Count != 1) { return; }
            Form_Autentificare frmAutentificare;
            // Without the AnulareBon right, a bon with a positive total needs another user with
            // that right to log in; a zero or negative total skips this step. Cancelling the login
            // dialog, or logging in without the right, returns with no change, and the dialog is
            // disposed on each of these paths.
            if (globalShare.currentUser.ActionRights[EActionRights.AnulareBon] == false)
            {
                if (TOTALPLATA() > 0)
                {
                    frmAutentificare = new Form_Autentificare(true, "Anulare bon" + Environment.NewLine + "Bon nr. " + _bon.NrComanda.ToString(), null);
                    if ((frmAutentificare.ShowDialog(this)) == DialogResult.OK)
                    {
                        if (!frmAutentificare.SelectedUser.ActionRights[EActionRights.AnulareBon]) //DREPT ANULARE BON
                        {
                            frmAutentificare.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.stop, null);
                            return;
                        }
                    }
                    else
                    {
                        frmAutentificare.Dispose();
                        return;
                    }
                    frmAutentificare.Dispose();
                }
            }
            // A bon in Incasata or IncasataProtocol state also needs the current user, not the one
            // from the login dialog, to hold AnularePrintmentIncompleta, followed by an explicit
            // Yes.
            if (_bon.StareBon == StareComanda.Incasata || _bon.StareBon == StareComanda.IncasataProtocol)
            {
                if (globalShare.currentUser.ActionRights[EActionRights.AnularePrintmentIncompleta] == false)
                {
                    Form_MessageBox.Show("Bonul a fost incasat." + Environment.NewLine + "Nu aveti drepturi suficiente pentru a efectua aceasta operatie.", ESVGImage.stop, null);
                    return;
                }
                DialogResult drincasat = Form_MessageBox.Show("Bonul a fost incasat." + Environment.NewLine + "Sigur doriti sa continuati?",
                                                        globalShare.messageBoxTitle,
                                                        ControlLibrary2015.Forms.Form_MessageBox.MessageBoxButtons.YesNo,
                                                        ESVGImage.Question, Color.Crimson);

                if (drincasat == DialogResult.No) { return; }
            }
            // The irreversible-operation prompt appears only for a positive total. For example, a
            // bon with total -10 is cancelled without it.
            if (TOTALPLATA() > 0)
            {
                DialogResult dr = Form_MessageBox.Show("Operatia este ireversibila." + Environment.NewLine + "Sigur doriti sa anulati bonul?",
                                                         globalShare.messageBoxTitle,
                                                         ControlLibrary2015.Forms.Form_MessageBox.MessageBoxButtons.YesNo,
                                                         ESVGImage.Question, Color.Crimson);
                if (dr == DialogResult.No)
                {
                    return;
                }
            }
            modificareLocala = true;
            // One connection and one command carry both UPDATE statements in a single transaction,
            // so the detail rows and the comenzi row change together or not at all.
            FbConnection conn = globalShare.GetDataConnectionServer(true, null);
            FbCommand fbCommLocal = new FbCommand("", conn);
            fbCommLocal.CommandText = "UPDATE comenzi_detalii set anulat=1, data_anulare=current_timestamp where id=@id";
            fbCommLocal.Parameters.Add("@id", FbDbType.Integer);
            // Saved so the catch block can restore the state after a rollback.
            StareComanda stareInitiala = _bon.StareBon;
            try
            {
                localEvents++;
                Functions.OpenConnection(conn);
                fbCommLocal.Transaction = conn.BeginTransaction();
                // Each row reachable through bs_ComenziDetalii is marked cancelled locally and, by
                // its id, in the database. -Math.Abs keeps amounts negative whatever their sign:
                // quantity 3 becomes -3, and -3 stays -3. Only anulat and data_anulare are written
                // to comenzi_detalii; the negated amounts exist only in the local table.
                foreach (DataRowView drv in bs_ComenziDetalii)
                {
                    drv["anulat"] = true;
                    drv["data_anulare"] = DateTime.Now;
                    drv["cantitate"] = -Math.Abs(decimal.Parse(drv["cantitate"].ToString()));
                    drv["valoare"] = -Math.Abs(decimal.Parse(drv["valoare"].ToString()));
                    drv["valoare_tva"] = -Math.Abs(decimal.Parse(drv["valoare_tva"].ToString()));
                    drv["total"] = -Math.Abs(decimal.Parse(drv["total"].ToString()));
                    // EndEdit closes the pending edit on each row view before the next row is
                    // handled.
                    drv.EndEdit();
                    fbCommLocal.Parameters["@id"].Value = drv["id"];
                    modificareLocala = true;
                    fbCommLocal.ExecuteNonQuery();
                }
                // The state changes before the totals are recomputed. The local comenzi row gets
                // the recomputed sums, while the database row below is set to zeros with
                // stare_comanda 'A'.
                _bon.StareBon = StareComanda.Anulata;
                DataRowView drvComanda = bs_Comenzi.Current as DataRowView;
                drvComanda["valoare"] = VALOARE();
                drvComanda["valoare_tva"] = TVA();
                drvComanda["total"] = TOTALPLATA();
                drvComanda["stare_comanda"] = StareComanda.Anulata.Litera();
                drvComanda.EndEdit();
                // The command is reused: its text and parameters are replaced, and the open
                // transaction stays attached.
                fbCommLocal.CommandText = "UPDATE comenzi SET valoare=0,valoare_tva=0,total=0,stare_comanda='A' WHERE id=@id_comanda";
                fbCommLocal.Parameters.Clear();
                fbCommLocal.Parameters.Add("@id_comanda", FbDbType.Integer).Value = drvComanda["id"];
                modificareLocala = true;
                fbCommLocal.ExecuteNonQuery();
                // Both statements are committed here. A failure before this point reaches the
                // catch block with the transaction still open for rollback.
                fbCommLocal.Transaction.Commit();
                RefreshInformatiiComanda();
                extendedDataGridView_ArticoleVandute.Refresh();
                ShowMainArticolePanel(panel_ArticoleVandute);
                // After the commit the form leaves the cancelled bon: _bon moves to
                // DeschisaOffLine with number -1, and ResetBon clears the tables and sets
                // IdComanda to 0.
                _bon.DataComanda = DateTime.Now;
                _bon.NrComanda = -1;
                _bon.StareBon = StareComanda.DeschisaOffLine;
                ResetBon();
                RefreshInformatiiComanda();
                SetButtonStates();
                CitesteBonuriDeschise();
                // If other open bons exist, the last one is clicked to load it. Otherwise the form
                // stays empty and the client list moves to its first row.
                if (flowLayoutPanel_BonuriDeschise.Controls.Count > 0)
                {
                    (flowLayoutPanel_BonuriDeschise.Controls[flowLayoutPanel_BonuriDeschise.Controls.Count - 1] as VistaButtonBon).PerformClick();
                }
                else
                {
                    ResetBon();
                    bs_Clienti.Position = 0;
                }
            }
            catch (Exception ex)
            {
                // Undoes the counter raised at the start and discards all uncommitted changes in
                // ds_Data, including the negated detail amounts, before rolling back. A failing
                // rollback is ignored, and in that case the saved state is not restored.
                localEvents--;
                ds_Data.RejectChanges();
                if (fbCommLocal.Transaction != null)
                {
                    try
                    {
                        fbCommLocal.Transaction.Rollback();
                        _bon.StareBon = stareInitiala;
                    }
                    catch { }
                }
                globalShare.FbServer = null;
                Form_MessageBox.Show(ex.Message, ESVGImage.stop, null);
            }
            finally
            {
                // The connection was opened in this method, so CloseConnection is called on both
                // the success and the failure path.
                Functions.CloseConnection(conn);
            }
        }
        /// <summary>
        /// Returns the form to the empty state with no stored bon. All four tables are cleared,
        /// incasari included; IdComanda becomes 0, the value AnuleazaBon checks for; and the client
        /// becomes an empty Client with discount 0. bs_Clienti loses its position and bonCurent is
        /// dropped, so RefreshInformatiiComanda skips the open-bon button until one is selected
        /// again.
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
            // The ospatar fields go back to the logged-in user, whose Cod must parse as an int.
            _bon.CodOspatar = int.Parse(globalShare.currentUser.Cod);
            _bon.NumeOspatar = globalShare.currentUser.Denumire;
            _bon.ClientBon = new BaseLine.Classes.Client
            {
                Cod = "",
                Denumire = "",
                CodGrupa = "",
                Discount = 0
            };
            _bon.TipDocumentTransfer = "NA";
            _bon.NrFactura = "";
            bs_Clienti.Position = -1;
            bonCurent = null;
        }
        /// <summary>
        /// True when the current COMENZI row has a non-empty nr_factura. A DBNull value turns into
        /// an empty string and counts as false, and having no current row also gives false.
        /// </summary>
        public bool HasFactura
        {
            get
            {
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                if (drv == null) { return false; }
                return drv["nr_factura"].ToString() != string.Empty;
            }
        }
        /// <summary>
        /// Redraws what depends on _bon and the totals: the window caption, the client label, the
        /// open-bon button, the Incasare button face and the total label.
        /// </summary>
        private void RefreshInformatiiComanda()
        {
            int x = _bon.CodOspatar;
            // Cod is a string and CodOspatar an int, so the two are compared as text. When they
            // differ, the caption names the current user and, passed through VFP.LEFT with 30, the
            // user who opened the bon.
            if (x.ToString() != globalShare.currentUser.Cod)
            {
                this.Text = globalShare.currentUser.Denumire + VFP.LEFT(("(desch. de " + _bon.NumeOspatar.Trim()), 30) + ")";
            }
            else
            {
                this.Text = _bon.NumeOspatar;
            }
            lbl_Client.Text = _bon.ClientBon.Denumire;
            // bonCurent is null after ResetBon, and then the button-related block is skipped.
            if (bonCurent != null)
            {
                bonCurent.Total = TOTALPLATA();
                bonCurent.TextCustom.Text = TOTALPLATA().ToString("N2");
                // A negative total marks a stornare bon, and its buttons turn Orchid. The
                // conditional operator binds more loosely than +, so a bon that is not Incasata
                // reads "Stornare", while an Incasata one reads "Detalii", a line break, then
                // "stornare".
                if (TOTALPLATA() < 0)
                {
                    vistaButton_Incasare.Text = _bon.StareBon != StareComanda.Incasata ? "Stornare" : "Detalii" + Environment.NewLine + "stornare";
                    vistaButton_Incasare.LookAndFeel.ButtonColor = Color.Orchid;
                    bonCurent.LookAndFeel.ButtonColor = Color.Orchid;
                    btn_AnuleazaIncasare.Text = "Anuleaza" + Environment.NewLine + "stornare";
                }
                else
                {
                    if (_bon.StareBon == StareComanda.Incasata || _bon.StareBon == StareComanda.IncasataProtocol)
                    {
                        vistaButton_Incasare.Text = "Detalii" + Environment.NewLine + "incasare";
                        vistaButton_Incasare.TextCustom.Text = "";
                    }
                    else
                    {
                        vistaButton_Incasare.Text = "Incasare";
                        // With exactly one payment mode, its name is shown under the button; with
                        // more, TextCustom keeps its previous text.
                        if (modalitatiPlata.Count == 1)
                        {
                            vistaButton_Incasare.TextCustom.Text = modalitatiPlata[0].Denumire;
                        }
                    }
                    vistaButton_Incasare.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultDataGridViewLook.LookAndFeel.CurrentRowColor;
                    bonCurent.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultButtonLook.LookAndFeel.ButtonColor;
                    btn_AnuleazaIncasare.Text = "Anuleaza" + Environment.NewLine + "incasare";
                }
                if (global.frmDisplayClient != null)
                {
                    global.frmDisplayClient.label_TotalPlata.Text = bonCurent.TextCustom.Text;
                }
            }
            // Suffixes are added to the open-bon button text by state. The Contains checks stop
            // repeated refreshes from stacking the same suffix, so "12 (Incasat)" never becomes
            // "12 (Incasat) (Incasat)".
            switch (_bon.StareBon) //STARE BON
            {
                case StareComanda.DeschisaOffLine:
                    break;
                case StareComanda.Deschisa:
                    break;
                case StareComanda.Anulata:
                    bonCurent.Text += " (Anulat)";
                    break;
                case StareComanda.IncasataProtocol:
                case StareComanda.Incasata:
                case StareComanda.STORNO:
                    switch (_bon.StareBon)
                    {
                        case StareComanda.IncasataProtocol:
                            if (!bonCurent.Text.Contains("Protocol"))
                            {
                                bonCurent.Text += " (Protocol)";
                            }
                            break;
                        case StareComanda.Incasata:
                            if (!bonCurent.Text.Contains("Incasat"))
                            {
                                bonCurent.Text += " (Incasat)";
                            }
                            break;
                        case StareComanda.STORNO:
                            if (!bonCurent.Text.Contains("Serv. incluse"))
                            {
                                bonCurent.Text += " (Serv. incluse)";
                            }
                            break;
                    }
                    break;
            }
            label_TotalComanda.Text = TOTALPLATA().ToString("N2");
            // Paid amounts are recalculated only while the payment panel is visible.
            if (panel_Incasare.Visible)
            {
                CalculeazaSumeIncasate();
            }
        }
        /// <summary>
        /// Enables and shows the action buttons based on the current detail row, the current
        /// COMENZI row and _bon.StareBon. It returns at once while _loading is set, leaving every
        /// button as it is.
        /// </summary>
        private void SetButtonStates()
        {
            if (_loading) { return; }
            bool b_Articol_Anulat = false;
            bool b_Articol_Discount = false;
            bool b_Incasare = true;
            bool b_Factura = false;
            bool b_TipartitBon = false;
            bool b_AvansIncasat = false;
            bool b_SgrArticol = false;
            // Mono's Current throws while a reloaded list still holds the old position
            DataRowView drvArticol = bs_ComenziDetalii.Position >= 0 && bs_ComenziDetalii.Position < bs_ComenziDetalii.Count ? bs_ComenziDetalii.Current as DataRowView : null;
            string s;
            if (drvArticol != null)
            {
                s = drvArticol["denumire_articol"].ToString().Trim();
                b_Articol_Anulat = Functions.ParseBoolObject(drvArticol["anulat"]);
                // Rows named DISCOUNT or ADAOS, or starting with DISCOUNT CLIENT, count as
                // discount rows: they can be deleted but not modified, and their quantity cannot
                // be changed.
                b_Articol_Discount = s == "DISCOUNT" || s.StartsWith("DISCOUNT CLIENT") || s == "ADAOS";
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                b_Factura = drv["nr_factura"].ToString() != string.Empty;
                b_TipartitBon = Functions.ParseBoolObject(drv["b_tiparit"]);
                b_AvansIncasat = int.Parse(drvArticol["id_comanda_avans"].ToString()) > 0;
                b_AvansIncasat = false;
                // A row with id_sgr -1 is checked for other rows whose id_sgr equals its id. If
                // any exist, the modify and quantity buttons are disabled for it, while delete
                // still follows the other flags.
                if (drvArticol["id_sgr"].ToString() == "-1")
                {
                    b_SgrArticol = ds_Data.COMENZI_DETALII.Any(x => x["id_sgr"].ToString() == drvArticol["id"].ToString());
                }
            }
            // Edits and payment are possible only on a Deschisa bon; this replaces the initial
            // true.
            b_Incasare = _bon.StareBon == StareComanda.Deschisa;
            extendedDataGridView_Clienti.Enabled = !b_Factura;
            richTextBox_CautaClient.ReadOnly = b_Factura;
            vistaButton_AcceptClient.Enabled = !b_Factura;
            // Mixing & and && gives the same result here, because every operand is a plain bool
            // with no side effects.
            vistaButton_ModificaArticol.Enabled = (!b_Articol_Anulat) & (!b_Articol_Discount) & b_Incasare & (!b_AvansIncasat) & (bs_ComenziDetalii.Count > 0) && !b_SgrArticol;
            vistaButton_AdaugaCantitate.Enabled = (!b_Articol_Discount) & b_Incasare & (!b_AvansIncasat) & (bs_ComenziDetalii.Count > 0) && !b_SgrArticol;
            vistaButton_ScadeCantitate.Enabled = !b_Articol_Anulat & (!b_Articol_Discount) & b_Incasare & (!b_AvansIncasat) & (bs_ComenziDetalii.Count > 0) && !b_SgrArticol;
            vistaButton_StergeArticol.Enabled = (!b_Articol_Anulat) & b_Incasare & (!b_AvansIncasat) & (bs_ComenziDetalii.Count > 0);
            // The operation toolbar shows only while the sold-items panel is visible and at least
            // one operation is enabled.
            panel_ButoaneOperatiiArticol.Visible = (panel_ArticoleVandute.Visible && (vistaButton_ModificaArticol.Enabled || vistaButton_StergeArticol.Enabled || vistaButton_AdaugaCantitate.Enabled || vistaButton_ScadeCantitate.Enabled));
            btn_DetaliiAvans.Visible = b_Incasare && b_AvansIncasat;
            flowLayoutPanel_FastCash.Enabled = _bon.StareBon == StareComanda.Deschisa;
            flowLayoutPanel_FastCash.Visible = flowLayoutPanel_FastCash.Enabled;
            // Any non-cancelled detail row with id_comanda_avans above 0 hides both accept
            // buttons.
            bool b_OperatieSpeciala = ds_Data.COMENZI_DETALII.Where(drArticolComanda => drArticolComanda.id_comanda_avans > 0 && drArticolComanda.ANULAT == 0).Any();
            btn_AnuleazaIncasare.Visible = _bon.StareBon == StareComanda.Incasata;
            vistaButton_Incasare.Enabled = _bon.StareBon != StareComanda.DeschisaOffLine;
            vistaButton_Incasare.Visible = vistaButton_Incasare.Enabled;
            // The plain accept button is offered only when print_receipt_after_cashin is off. The
            // accept-and-print button needs only an open bon with no such row.
            vistaButton_AcceptIncasare.Visible = !ConfigGlobal.print_receipt_after_cashin && _bon.StareBon == StareComanda.Deschisa && !b_OperatieSpeciala;
            vistaButton_AcceptIncasareTiparireBon.Visible = _bon.StareBon == StareComanda.Deschisa && !b_OperatieSpeciala;
            vistaButton_Client.Enabled = _bon.StareBon != StareComanda.Anulata;
            if (HasFactura)
            {
                vistaButton_Client.Text = "Factura";
                vistaButton_Client.TextCustom.Text = "F7";
            }
            else
            {
                vistaButton_Client.Text = "Client";
                vistaButton_Client.TextCustom.Text = "(pentru factura) F7";
            }
            // Printing is enabled for any Incasata bon, but the button shows only while b_tiparit
            // is false and the total is positive. Once b_tiparit is set, the reprint menu item
            // appears instead.
            vistaButton_TiparesteBon.Enabled = _bon.StareBon == StareComanda.Incasata;
            vistaButton_TiparesteBon.Visible = vistaButton_TiparesteBon.Enabled && !b_TipartitBon && TOTALPLATA() > 0;
            toolStripMenuItemCustomText_RetiparesteBonFiscal.Visible = _bon.StareBon == StareComanda.Incasata && b_TipartitBon;
            if (vistaButton_TiparesteBon.Enabled)
            {
                if (b_TipartitBon)
                {
                    vistaButton_TiparesteBon.ForeColor = Color.Black;
                    vistaButton_TiparesteBon.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultButtonLook.LookAndFeel.ButtonColor;
                }
                else
                {
                    vistaButton_TiparesteBon.ForeColor = Color.White;
                    vistaButton_TiparesteBon.LookAndFeel.ButtonColor = Color.Orchid;
                }
            }
            // Discount needs an open bon, at least one detail row and the sold-items panel on
            // screen.
            vistaButton_Discount.Enabled = _bon.StareBon == StareComanda.Deschisa && bs_ComenziDetalii.Count > 0 && panel_ArticoleVandute.Visible;
            vistaButton_Discount.Visible = vistaButton_Discount.Enabled;
        }
        /// <summary>
        /// Shows one child panel of panel_MAIN and hides the others, with _changingPanelsVisibility
        /// set to true during the switch and back to false at the end.
        /// </summary>
        private void ShowMainPanel(Panel panelToShow)
        {
            _changingPanelsVisibility = true;
            // The dependent toolbars are hidden first and derived again after the switch.
            vistaButton_Vinde.Visible = false;
            panel_TopButoaneArticoleDeVanzare.Visible = false;
            panel_ButoaneOperatiiArticol.Visible = false;
            // Only direct children of type Panel are touched; other controls in panel_MAIN keep
            // their visibility.
            foreach (Panel panel in panel_MAIN.Controls.OfType<Panel>())
            {
                if (panel != panelToShow)
                {
                    panel.Visible = false;
                }
            }
            panelToShow.Visible = true;
            panelToShow.BringToFront();
            if (panelToShow == panel_Clienti)
            {
                richTextBox_CautaClient.Focus();
            }
            // These lines read Visible after the switch. In WinForms, Visible is false when any
            // parent is hidden, so a panel nested inside a hidden panel also reads as hidden.
            vistaButton_Vinde.Visible = panel_ArticoleButtonView.Visible || panel_ArticoleListView.Visible;
            panel_TopButoaneArticoleDeVanzare.Visible = panel_ArticoleDeVanzare.Visible;
            panel_ButoaneOperatiiArticol.Visible = panel_ArticoleVandute.Visible;
            panel_MainCautare.Visible = panel_MainArticole.Visible;
            panel_TopButoaneClient.Visible = panel_Clienti.Visible;
            panel_TopInformatiiComanda.Visible = panel_ArticoleVandute.Visible;
            panel_OperatiiBonComanda.Visible = panel_ArticoleVandute.Visible;
            _changingPanelsVisibility = false;
        }
    }
}
