/*
 * Loads a sales receipt and everything the form shows for it from a Firebird database into
 * datasets and binding sources. It also keeps a strip of buttons in step with the current user's
 * open receipts. DeschideBon() rebuilds that strip through CitesteBonuriDeschise and
 * AdaugaButonComanda, then clicks the last button. DeschideBon(int) loads the header row, builds
 * the shared _bon object, loads detail lines and payments, and then refreshes the screen. While it
 * loads, bs_Comenzi and bs_ComenziDetalii are suspended and _loading is true, and every exit path
 * restores both. SelectButtonComanda sets the shared bonCurent field and restyles each button so
 * the selected one stands out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using BaseLine.Classes;
using ControlLibrary2015.Forms;
using ControlLibrary2015.DESIGN;
using CrystalDecisions.CrystalReports.Engine;
using CashRegisters.Classes.Case;
using ControlLibrary2015.Buttons;
using CrystalDecisions.Shared;
using BaseLine.Datasets;
using UserControls = BaseLine.UserControls;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        #region functii

        /// <summary>
        /// Fills the value-only article lookup with each distinct name, unit, VAT and price
        /// combination from detail lines that have an empty article code and a positive quantity.
        /// It then binds the result to the multi-column combo box, with search on the name column.
        /// </summary>
        private void CitesteArticoleGlobalValoric()
        {
            FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer(true));

            cmd.CommandText = "SELECT DISTINCT denumire_articol,um,tva,pret,pret_tva,cont_ven from comenzi_detalii WHERE cod_articol='' and cantitate>0";

            // From the year 2017 onward, lines whose tva equals 20 are left out. The year comes
            // from the local clock, not from the server.
            if (DateTime.Now.Year >= 2017)
            {
                cmd.CommandText += " and tva!=20";
            }

            // The GROUP BY lists the same six columns as DISTINCT, so each combination still
            // yields exactly one row.
            cmd.CommandText += " GROUP BY denumire_articol,um,tva,pret,pret_tva,cont_ven";

            // Clearing before Load stops repeated calls from piling up rows. CaseSensitive false
            // makes the table's string comparisons in filters and searches ignore letter case.
            dtArticoleGlobalValoric.Clear();
            dtArticoleGlobalValoric.CaseSensitive = false;

            // The finally block closes the connection even when ExecuteReader or Load throws.
            ControlLibrary2015.Functions.OpenConnection(cmd.Connection);
            try
            {
                dtArticoleGlobalValoric.Load(cmd.ExecuteReader());
            }
            finally
            {
                ControlLibrary2015.Functions.CloseConnection(cmd.Connection);
            }

            bs_ArticoleGlobalValoric.DataSource = dtArticoleGlobalValoric;

            // AutoGenerateColumns is off, so the drop-down grid shows only its designer-defined
            // columns and not every column of the query.
            multiColumnComboboxEx_ArticoleGlobalValoric.SelectItemOnMouseClick = false;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox.AutoGenerateColumns = false;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataSource = bs_ArticoleGlobalValoric;
            multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox.Settings.SearchSettings.SearchColumns.Add("denumire_articol");
        }

        /// <summary>
        /// Loads the client table on the first call only, because the load runs just while
        /// ds_Data.CLIENTI is empty. It then points bs_Clienti at the receipt's client and syncs
        /// the invoice buttons and the document-type combo. dontSetTipDoc stays true while these
        /// bindings and the combo change, and it is cleared only on the last line.
        /// </summary>
        private void CitesteClienti(bool onlyCurrentClient = false)
        {
            dontSetTipDoc = true;
            // The filter is removed so that the Find below searches every loaded client and not
            // only a filtered subset.
            bs_Clienti.RemoveFilter();

            if (ds_Data.CLIENTI.Rows.Count == 0)
            {
                bs_Clienti.SuspendBinding();
                bs_Clienti.RaiseListChangedEvents = false;
                // A blank client row goes in before the query results. The list then always holds
                // an empty entry, and the table is no longer empty on later calls, so they reuse
                // the cached rows.
                ds_Data.CLIENTI.AddCLIENTIRow("", "", "", "", "", 0, 0, "", "", "", "", "", "", "", "", "", "", "", "", "",
                    "", "", "", "", 0, 0, DateTime.MinValue, 0, "", false, "", "");

                {
                    FbCommand cmd = globalShare.GetDataConnectionServer(true).CreateCommand();

                    cmd.CommandText =
                        @"select clienti.cod,denumire,cod_fiscal,reg_com,analitic,zs,discount,adresa,judet,banca,cont_banca,filiala,delegat,bi_serie,bi_numar,bi_pol,masina,clienti.inf_supl,cod_agent,denumire_agent,tip_tert,tara,telefon,email,is_tva,blocat,data_v_tva,coalesce(cb_card,0) as cb_card,grupa FROM clienti";

                    // With onlyCurrentClient and a non-empty client code, only that client is
                    // loaded. Otherwise the query returns every client. _bon must be set when
                    // onlyCurrentClient is true.
                    if (onlyCurrentClient)
                    {
                        string clientCurent = _bon.ClientBon.Cod;

                        if (clientCurent != "")
                        {
                            cmd.CommandText += " WHERE clienti.cod=@cod";
                            cmd.Parameters.Add("@cod", FbDbType.VarChar).Value = clientCurent;
                        }
                    }

                    ControlLibrary2015.Functions.LoadUsingDataAdapter(ds_Data.CLIENTI, cmd);
                }
                // Notifications are turned back on only after all rows are in, so bound controls
                // refresh once and not once per row.
                bs_Clienti.RaiseListChangedEvents = true;
                bs_Clienti.ResumeBinding();
            }
            // Receipts in the DeschisaOffLine state leave the position unchanged. For the others,
            // the binding moves to the row whose cod matches the receipt's client and stays where
            // it is when no row matches.
            if (_bon != null && _bon.StareBon != StareComanda.DeschisaOffLine)
            {
                int idx = bs_Clienti.Find("cod", _bon.ClientBon.Cod);
                if (idx > -1)
                {
                    bs_Clienti.Position = idx;
                }
            }

            // ResetBindings(false) makes bound controls re-read the values without treating the
            // column schema as changed.
            bs_Clienti.ResetBindings(false);
            extendedDataGridView_Clienti.ShowHideScrollBarHelperColumn();

            // Exactly one of the two invoice buttons is visible: generate when HasFactura is
            // false, view when it is true.
            vistaButton_GenereazaFactura.Visible = !HasFactura;
            vistaButton_VizualizeazaFactura.Visible = HasFactura;

            // The document-type combo follows tip_doc of the current order row whenever bs_Comenzi
            // has one.
            if (bs_Comenzi.Count > 0)
            {
                DataRowView drv = bs_Comenzi.Current as DataRowView;
                cbo_TipDocumentTransfer.SelectedValue = drv["tip_doc"].ToString();
            }

            dontSetTipDoc = false;
        }

        /// <summary>
        /// Rebuilds ds_Tables.incasari from the stored payments of the current receipt. If the
        /// receipt is open and not fully paid, it also adds one editable row per enabled payment
        /// method, with the unpaid remainder placed on cash. The payment grid and the extra-methods
        /// button are enabled only in that case.
        /// </summary>
        private void CitesteIncasare()
        {
            ds_Tables.incasari.Clear();

            FbCommand cmd = new FbCommand(@"SELECT id,id_comanda as id_doc,data,cod_ospatar,cod_masa as cod_unitate,mod_plata,valoare,explicatie,incasat
                                                    FROM comenzi_incasari 
                                                    WHERE id_comanda=@id_comanda", globalShare.GetDataConnectionServer(true));
            cmd.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;

            DataTable dt = new DataTable();

            ControlLibrary2015.Functions.OpenConnection(cmd.Connection);
            try
            {
                dt.Load(cmd.ExecuteReader());
            }
            finally
            {
                ControlLibrary2015.Functions.CloseConnection(cmd.Connection);
            }

            List<string> modalitati = new List<string>();

            foreach (DataRow row in dt.Rows)
            {
                // For a stored cash payment with a positive incasat, the local row's valoare is
                // overwritten with incasat, so both the grid and the total below use incasat. For
                // example, valoare 80 with incasat 100 shows and counts 100. Only the in-memory
                // copy dt changes.
                if (row["mod_plata"].ToString().Trim() == "NUMERAR" && decimal.Parse(row["incasat"].ToString()) > 0)
                {
                    row["valoare"] = row["incasat"];
                    row.EndEdit();
                }

                modalitati.Add(row["mod_plata"].ToString().Trim());

                ds_Tables.incasari.Rows.Add(new object[]
                {
                    row["id"],
                    row["id_doc"],
                    row["data"],
                    row["cod_ospatar"],
                    row["cod_unitate"],
                    row["mod_plata"],
                    row["valoare"],
                    row["explicatie"],
                    row["incasat"]
                });
                // AcceptChanges after each loaded row leaves these rows Unchanged. The suggestion
                // rows added further down stay in the Added state.
                ds_Tables.incasari.AcceptChanges();
            }

            // The rows present at this point are the stored payments, and they become read-only.
            // Only the rows added below can be edited.
            if (extendedDataGridView_Incasari.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in extendedDataGridView_Incasari.Rows)
                {
                    row.ReadOnly = true;
                }
            }

            // DefaultIfEmpty(0) gives a total of 0 when the receipt has no payments, so Sum never
            // runs over an empty sequence.
            decimal totalIncasat = ds_Tables.incasari.Select(incasare => incasare.valoare).DefaultIfEmpty(0).Sum();

            decimal totalPlata2 = TOTALPLATA();

            if (_bon.StareBon == StareComanda.Deschisa)
            {
                // Suggestion rows are added when the paid amount is below the total or the total
                // is negative. For total 150 and paid 100, the cash row gets 50 in both valoare
                // and incasat and the other methods get 0. For total -30 and nothing paid, the
                // cash row gets -30.
                if (totalIncasat < totalPlata2 || totalPlata2 < 0)
                {
                    foreach (
                        ModalitatePlata modalitatePlata in globalShare.CasaMarcat.BindingListModalitatiPlata.Where(a => a.Use))
                    {
                        if (modalitatePlata.Denumire.Trim().ToUpper() == "NUMERAR")
                        {
                            // Each new row's id is the negated row count at the moment it is
                            // added. Starting from an empty table that gives 0, -1, -2 and so on,
                            // which keeps new ids non-positive. The last argument is true for cash
                            // and the method's AcceptaRest otherwise.
                            ds_Tables.incasari.AddincasariRow(
                                (-ds_Tables.incasari.Count),
                                _bon.IdComanda,
                                DateTime.Now,
                                int.Parse(globalShare.currentUser.Cod),
                                0,
                                modalitatePlata.Denumire.ToUpper(),
                                totalPlata2 - totalIncasat,
                                "",
                                totalPlata2 - totalIncasat,
                                true);
                        }
                        else
                        {
                            ds_Tables.incasari.AddincasariRow(
                                (-ds_Tables.incasari.Count),
                                _bon.IdComanda,
                                DateTime.Now,
                                int.Parse(globalShare.currentUser.Cod),
                                0,
                                modalitatePlata.Denumire.ToUpper(),
                                0,
                                "",
                                0,
                                modalitatePlata.AcceptaRest);
                        }
                    }
                    // The extra payment methods button and the editable grid are offered only
                    // while something remains to be collected on an open receipt.
                    vistaButton_AlteMijloaceDeIncasare.Visible = true;
                    extendedDataGridView_Incasari.Enabled = true;
                }
                else
                {
                    vistaButton_AlteMijloaceDeIncasare.Visible = false;
                    extendedDataGridView_Incasari.Enabled = false;
                }
            }
            else
            {
                vistaButton_AlteMijloaceDeIncasare.Visible = false;
                extendedDataGridView_Incasari.Enabled = false;
            }
        }

        /// <summary>
        /// Recreates the strip of buttons from the current user's open receipts that have cod_masa
        /// -1, read newest first. At most 8 buttons are shown, and one of them is selected as
        /// current.
        /// </summary>
        private void CitesteBonuriDeschise()
        {
            // The ToList copy lets each button be disposed while the loop runs, since Dispose
            // removes a control from the collection being walked. Clear then empties whatever
            // remains.
            foreach (Control ctrl in flowLayoutPanel_BonuriDeschise.Controls.Cast<Control>().ToList())
            {
                ctrl.Dispose();
            }
            flowLayoutPanel_BonuriDeschise.Controls.Clear();

            FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer(true));

            cmd.CommandText = "SELECT * FROM comenzi WHERE cod_ospatar=@cod_ospatar and stare_comanda='D' and cod_masa=-1 order by ID desc";
            cmd.Parameters.Add("@cod_ospatar", FbDbType.VarChar).Value = globalShare.currentUser.Cod;

            DataTable dt = new DataTable();

            ControlLibrary2015.Functions.LoadUsingDataAdapter(dt, cmd);

            foreach (DataRow row in dt.Rows)
            {
                // Only the first 8 rows, meaning the 8 highest ids, get buttons. The extra list
                // button at the end is shown when the query returned more than that.
                if (flowLayoutPanel_BonuriDeschise.Controls.Count < 8)
                {
                    AdaugaButonComanda(
                    int.Parse(row["id"].ToString()),
                    DateTime.Parse(row["data_comanda"].ToString()).Date,
                    row["nr_comanda"].ToString(),
                    decimal.Parse(row["total"].ToString())
                    );
                }
            }

            // With no open receipts, a single empty button is added with id -1, no number, zero
            // total and the server's current time, to represent a new receipt.
            if (flowLayoutPanel_BonuriDeschise.Controls.Count == 0)
            {
                AdaugaButonComanda(-1, globalShare.GetCurrentTimeStampFirebirdServer(), "", 0.00M);
            }

            // Buttons are inserted in ascending id order, so with several buttons the last one is
            // the newest receipt and becomes current. With a single button, the first one is used.
            if (flowLayoutPanel_BonuriDeschise.Controls.Count > 1)
            {
                bonCurent = flowLayoutPanel_BonuriDeschise.Controls[flowLayoutPanel_BonuriDeschise.Controls.Count - 1] as UserControls.VistaButtonBon;
            }

            if (bonCurent == null)
            {
                bonCurent = flowLayoutPanel_BonuriDeschise.Controls[0] as UserControls.VistaButtonBon;
            }

            if (bonCurent != null)
            {
                SelectButtonComanda(bonCurent.IDComanda);
            }

            // The client display is hidden only for the new-receipt button with id -1 and shown
            // for any stored receipt.
            if (bonCurent.IDComanda == -1)
            {
                HideDisplayClient();
            }
            else
            {
                ShowDisplayClient();
            }

            // Visibility is decided by the number of rows returned, not by the number of buttons
            // in the panel.
            vistaButton_BonuriDeschise.Visible = dt.Rows.Count > 8;
        }

        /// <summary>
        /// Creates a styled button for one receipt and inserts it into the strip in id order, then
        /// may make it current. The Orchid check reads _bon.StareBon, so _bon must be set before
        /// this is called.
        /// </summary>
        private UserControls.VistaButtonBon AdaugaButonComanda(int id_comanda, DateTime data_comanda, string nr_comanda, decimal total)
        {
            UserControls.VistaButtonBon vistaButtonBon = new UserControls.VistaButtonBon();

            vistaButtonBon.IDComanda = id_comanda;
            vistaButtonBon.NrComanda = nr_comanda;
            vistaButtonBon.DataComanda = data_comanda;
            vistaButtonBon.Total = total;

            vistaButtonBon.LookAndFeel.PreventFocus = true;
            vistaButtonBon.TextAlign = ContentAlignment.TopCenter;
            vistaButtonBon.Text = nr_comanda.Trim();
            vistaButtonBon.TabStop = false;
            vistaButtonBon.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultButtonLook.LookAndFeel.ButtonColor;
            vistaButtonBon.LookAndFeel.CornerRadius = 0;

            if (data_comanda.Date != System.DateTime.Now.Date && _bon.StareBon == StareComanda.Deschisa)
            {
                vistaButtonBon.LookAndFeel.ButtonColor = Color.Orchid;
            }

            vistaButtonBon.Font = new Font("Arial", 9, FontStyle.Bold);
            vistaButtonBon.Size = new Size(70, 60);
            vistaButtonBon.Margin = new Padding(1, 0, 1, 0);
            vistaButtonBon.Padding = new Padding(2, 10, 5, 5);
            vistaButtonBon.TextCustom.Font = new Font("Arial", 9, FontStyle.Regular);
            vistaButtonBon.TextCustom.TextAlign = ContentAlignment.BottomCenter;
            vistaButtonBon.TextCustom.Text = total.ToString("N2").Trim();

            vistaButtonBon.Cursor = Cursors.Hand;

            vistaButtonBon.Click +=new EventHandler(vistaButtonBon_Click);

            // The panel holds at most 8 buttons. When it is full, the button at index 0, which has
            // the lowest id, is removed before the new one goes in.
            if (flowLayoutPanel_BonuriDeschise.Controls.Count == 8)
            {
                flowLayoutPanel_BonuriDeschise.Controls.RemoveAt(0);
            }

            // A positive id is placed at its rank among the ids already shown, sorted ascending.
            // For example, with 12, 15 and 20 present and a new 17, the sorted list is 12, 15, 17,
            // 20, so the index is 2. Ids of zero or below are simply appended.
            if (vistaButtonBon.IDComanda > 0)
            {
                List<int> lstId = flowLayoutPanel_BonuriDeschise.Controls.OfType<UserControls.VistaButtonBon>().Select(b => b.IDComanda).ToList();

                lstId.Add(vistaButtonBon.IDComanda);

                lstId = lstId.OrderBy(idComanda => (idComanda)).ToList();

                int index = 0;

                for (int i = 0; i < lstId.Count; i++)
                {
                    if (lstId[i] == vistaButtonBon.IDComanda)
                    {
                        index = i;
                        break;
                    }
                }

                flowLayoutPanel_BonuriDeschise.Controls.Add(vistaButtonBon);
                flowLayoutPanel_BonuriDeschise.Controls.SetChildIndex(vistaButtonBon, index);
            }
            else
            {
                flowLayoutPanel_BonuriDeschise.Controls.Add(vistaButtonBon);
            }

            // The new button becomes current when it belongs to the loaded receipt, or when it is
            // the only button in the panel.
            if (vistaButtonBon.IDComanda == _bon.IdComanda)
            {
                bonCurent = vistaButtonBon;
            }
            else if (flowLayoutPanel_BonuriDeschise.Controls.Count == 1)
            {
                bonCurent = vistaButtonBon;
            }

            return vistaButtonBon;
        }

        /// <summary>
        /// Makes a checked radio button 140 wide with larger 20-point text, and returns an
        /// unchecked one to the normal 70-wide layout. New Font objects are created on every
        /// change.
        /// </summary>
        private void vistaRadioButtonBon_CheckedChanged(object sender, EventArgs e)
        {
            ControlLibrary2015.RadioButtons.VistaRadioButton vistaRadioButtonBon = sender as ControlLibrary2015.RadioButtons.VistaRadioButton;

            if (vistaRadioButtonBon.Checked)
            {
                vistaRadioButtonBon.Size = new Size(140, 60);
                vistaRadioButtonBon.Padding = new Padding(2, 4, 2, 2);
                vistaRadioButtonBon.Font = new Font(vistaRadioButtonBon.Font.FontFamily, 9, FontStyle.Regular);
                vistaRadioButtonBon.TextCustom.Font = new Font(vistaRadioButtonBon.Font.FontFamily, 20, FontStyle.Bold);
            }
            else
            {
                vistaRadioButtonBon.Size = new Size(70, 60);
                vistaRadioButtonBon.Padding = new Padding(2, 10, 5, 5);
                vistaRadioButtonBon.Font = new Font(vistaRadioButtonBon.Font.FontFamily, 9, FontStyle.Bold);
                vistaRadioButtonBon.TextCustom.Font = new Font(vistaRadioButtonBon.Font.FontFamily, 9, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Clears the list of collected receipts and rebuilds the strip. It then opens the last
        /// button, the highest id, by raising its Click, which is wired to vistaButton_Bon_Click.
        /// DeschideBon(-1) runs only if the panel is somehow empty.
        /// </summary>
        private void DeschideBon()
        {
            _bonuriIncasate.Clear();

            CitesteBonuriDeschise();

            if (flowLayoutPanel_BonuriDeschise.Controls.Count > 0)
            {
                (flowLayoutPanel_BonuriDeschise.Controls[flowLayoutPanel_BonuriDeschise.Controls.Count - 1] as UserControls.VistaButtonBon).PerformClick();
            }
            else
            {
                DeschideBon(-1);
            }
        }

        /// <summary>
        /// Opens a receipt. An idBon of -1 loads the current user's newest open receipt, a positive
        /// idBon loads that id, and 0 skips the header query, which leaves the screen reset. The
        /// steps run in order: suspend bindings, clear the tables, load the header, build _bon,
        /// load the detail lines, restore the bindings, then read payments, refresh the
        /// information, set button states and start monitoring.
        /// </summary>
        public void DeschideBon(int idBon, bool showMainPanel = true)
        {
            SelectButtonComanda(idBon);
            // _loading stays true for the whole load, and every return path below sets it back to
            // false.
            _loading = true;

            if (showMainPanel)
            {
                ShowMainArticolePanel(panel_ArticoleVandute);
            }

            bs_ComenziDetalii.Position = 0; // Mono's grid takes the old list's position when the new list is bound
            // Notifications and binding are suspended, so clearing and reloading the tables does
            // not refresh the grids row by row.
            bs_Comenzi.RaiseListChangedEvents = false;
            bs_Comenzi.SuspendBinding();
            bs_ComenziDetalii.RaiseListChangedEvents = false;
            bs_ComenziDetalii.SuspendBinding();

            ds_Data.COMENZI.Clear();
            ds_Data.COMENZI_DETALII.Clear();
            ds_Data.COMENZI_INCASARI.Clear();

            ds_Tables.incasari.Clear();

            FbCommand cmd = globalShare.GetDataConnectionServer(true).CreateCommand();

            // FIRST 1 together with ORDER BY c.id DESC returns at most one row, the one with the
            // highest id. data_factura falls back to data_comanda, and data_incasare is the latest
            // payment date. c.* repeats tip_doc, and a tip_doc1 column added by the load for that
            // repeat is removed afterwards.
            cmd.CommandText = @"SELECT FIRST 1 coalesce(c.tip_doc,'NA') as tip_doc,c.*,o.nume as denumire_ospatar,o.username as username_ospatar, coalesce(c.data_factura,c.data_comanda) as data_factura, (select max(data) from comenzi_incasari ci where ci.id_comanda=c.id) as data_incasare FROM comenzi c LEFT JOIN ospatari o on o.cod=c.cod_ospatar";

            {
                // With idBon 0 nothing is queried, so COMENZI stays empty and the branch further
                // down resets the screen.
                if (idBon != 0)
                {
                    if (idBon == -1)
                    {
                        cmd.CommandText += " WHERE c.stare_comanda='D' and cod_masa=-1";
                        cmd.CommandText += " AND c.cod_ospatar=@cod_ospatar";
                        cmd.Parameters.Add("@cod_ospatar", FbDbType.VarChar).Value = globalShare.currentUser.Cod;
                    }
                    else
                    {
                        cmd.CommandText += " WHERE c.id=@id";
                        cmd.Parameters.Add("@id", FbDbType.Integer).Value = idBon;
                    }

                    cmd.CommandText += " ORDER BY c.id DESC";

                    try
                    {
                        ControlLibrary2015.Functions.OpenConnection(cmd.Connection);
                        ds_Data.COMENZI.Load(cmd.ExecuteReader());
                    }
                    catch (Exception ex)
                    {
                        // On a header load error, pending changes are discarded, the receipt is
                        // reset and globalShare.FbServer is cleared. Both binding sources are then
                        // restored the same way as on success, before the error message is shown.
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

                        Form_MessageBox.Show(ex.Message, ESVGImage.Error);

                        return;
                    }
                    finally
                    {
                        ControlLibrary2015.Functions.CloseConnection(cmd.Connection);
                    }

                    if (ds_Data.COMENZI.Columns.Contains("tip_doc1"))
                    {
                        ds_Data.COMENZI.Columns.Remove("tip_doc1");
                    }
                }

                // The client display is shown for any requested id except -1. The case of no open
                // receipt is handled by ResetBon below.
                if(idBon!=-1)
                { 
                    ShowDisplayClient();
                }
                try
                {
                    if (ds_Data.COMENZI.Count >= 1)
                    {
                        // The last row is used. With FIRST 1 there is at most one row anyway.
                        DataRow dr = ds_Data.COMENZI[ds_Data.COMENZI.Count - 1];

                        _bon = new Bon();
                        _bon.IdComanda = int.Parse(dr["id"].ToString());
                        _bon.NrComanda = int.Parse(dr["nr_comanda"].ToString());
                        _bon.DataComanda = DateTime.Parse(dr["data_comanda"].ToString());
                        _bon.StareBon =
                            dr["stare_comanda"].ParseStareComanda();
                        _bon.CodOspatar = int.Parse(dr["cod_ospatar"].ToString());
                        _bon.NumeOspatar = dr["denumire_ospatar"].ToString().Trim();
                        _bon.ClientBon = new Client() { Cod = dr["cod_client"].ToString() };
                        // The client starts with only its code, and GetData fills in the rest of
                        // its details.
                        _bon.ClientBon.GetData();

                        _bon.NrFactura = dr["nr_factura"].ToString();
                        _bon.TipDocumentTransfer = dr["tip_doc"].ToString().Trim();

                        cbo_TipDocumentTransfer.SelectedValue = _bon.TipDocumentTransfer;
                    }
                    else
                    {
                        // No receipt was found, so the screen is reset to empty and the buttons
                        // are updated. Detail lines and payments are not loaded.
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

                    Form_MessageBox.Show(ex.Message, ESVGImage.Error);
                    return;
                }

                // A receipt opened by id that has no button in the strip gets one, with its total
                // read from _bon, and that button is then selected.
                if (bonCurent == null)
                {
                    bonCurent = AdaugaButonComanda(_bon.IdComanda, _bon.DataComanda, _bon.NrComanda.ToString(), _bon.CitesteTotal());

                    SelectButtonComanda(bonCurent.IDComanda);
                }
            }

            // The same command is reused, so the header's parameters are cleared first. Otherwise
            // @id or @cod_ospatar would still be attached.
            cmd.Parameters.Clear();
            cmd.CommandText = "" +
                             "SELECT * FROM comenzi_detalii WHERE id_comanda=@id_comanda";
            cmd.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;

            try
            {
                ControlLibrary2015.Functions.OpenConnection(cmd.Connection);
                ds_Data.COMENZI_DETALII.Load(cmd.ExecuteReader());
            }
            catch (Exception ex)
            {
                // A detail load error restores the same state as a header error. Here, though,
                // ResetBon runs only after the bindings are back.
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
                Form_MessageBox.Show(ex.Message, ESVGImage.Error);
                return;
            }
            finally
            {
                ControlLibrary2015.Functions.CloseConnection(cmd.Connection);
            }

            _loading = false;
            bs_Comenzi.RaiseListChangedEvents = true;
            bs_ComenziDetalii.RaiseListChangedEvents = true;
            bs_Comenzi.ResumeBinding();
            bs_ComenziDetalii.ResumeBinding();
            // ResetBindings(true) also signals a change in the column schema, so bound grids
            // re-read their columns after tip_doc1 may have been removed.
            bs_Comenzi.ResetBindings(true);
            bs_ComenziDetalii.ResetBindings(true);

            extendedDataGridView_ArticoleVandute.ShowHideScrollBarHelperColumn();

            // Payments are read only after the bindings are live again and _bon describes the
            // newly loaded receipt.
            CitesteIncasare();

            RefreshInformatiiComanda();

            SetButtonStates();

            StartMonitorizare();
        }

        /// <summary>
        /// Shared fonts for the selected and unselected button styles, so SelectButtonComanda does
        /// not create new Font objects on every call.
        /// </summary>
        private static readonly Font fontBonSelectat = new Font("Arial", 9, FontStyle.Regular);
        private static readonly Font fontTextBonSelectat = new Font("Arial", 20, FontStyle.Bold);
        private static readonly Font fontBonNeselectat = new Font("Arial", 9, FontStyle.Bold);
        private static readonly Font fontTextBonNeselectat = new Font("Arial", 9, FontStyle.Regular);

        /// <summary>
        /// Makes the button whose IDComanda matches current. It widens that button to 200 and shows
        /// its number with the date in dd.MM.yyyy form, or no text for an empty number. Every other
        /// button goes back to 70 wide with its number only. If no button matches, bonCurent is
        /// left null.
        /// </summary>
        private void SelectButtonComanda(int idComanda)
        {
            flowLayoutPanel_BonuriDeschise.SuspendLayout();

            bonCurent = null;

            // Each child control is cast to VistaButtonBon, so the panel must hold only buttons of
            // that type.
            foreach (UserControls.VistaButtonBon bonCrt in flowLayoutPanel_BonuriDeschise.Controls)
            {
            
                if (bonCrt.IDComanda == idComanda)
                {
                    bonCurent = bonCrt;

                    if (bonCrt.NrComanda == "")
                    {
                        bonCrt.Text = "";
                    }
                    else
                    {
                        bonCrt.Text = bonCrt.NrComanda.ToString() + " / " + bonCrt.DataComanda.ToString("dd.MM.yyyy");
                    }

                    bonCrt.Size = new Size(200, 60);
                    bonCrt.Padding = new Padding(2, 4, 2, 2);
                    bonCrt.Font = fontBonSelectat;
                    bonCrt.TextCustom.Font = fontTextBonSelectat;

                    // A button is shown in Orchid when its receipt is not from today or its total
                    // is negative. Otherwise the selected button takes the grid's current-row
                    // color and the others take the default button color.
                    if (bonCrt.DataComanda.Date != System.DateTime.Now.Date || bonCrt.Total<0)
                    {
                        bonCrt.LookAndFeel.ButtonColor = Color.Orchid;
                    }
                    else
                    {
                        bonCrt.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultDataGridViewLook.LookAndFeel.CurrentRowColor;
                    }

                    bonCrt.Checked = true;
                }
                else
                {
                    bonCrt.Text = bonCrt.NrComanda.ToString();
                    bonCrt.Size = new Size(70, 60);
                    bonCrt.Padding = new Padding(2, 10, 5, 5);
                    bonCrt.Font = fontBonNeselectat;
                    bonCrt.TextCustom.Font = fontTextBonNeselectat;

                    if (bonCrt.DataComanda.Date != System.DateTime.Now.Date || bonCrt.Total < 0)
                    {
                        bonCrt.LookAndFeel.ButtonColor = Color.Orchid;
                    }
                    else
                    {
                        bonCrt.LookAndFeel.ButtonColor = DEFAULT_VALUES.DefaultButtonLook.LookAndFeel.ButtonColor;
                    }

                    bonCrt.Checked = false;
                }
            }

            // Layout stays suspended until every button is restyled, so the panel reflows once.
            flowLayoutPanel_BonuriDeschise.ResumeLayout();
        }
        #endregion functii
    }
}
