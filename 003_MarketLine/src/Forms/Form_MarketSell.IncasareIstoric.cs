/*
 * Collects payment for the current sale held in _bon, shows the sales history list and builds the
 * on-screen payment note. AfiseazaIncasare is the entry point and picks a route from the order
 * state. The routes are: demand a client for a negative total, view an order already paid, close
 * an order already covered by advances straight in the database, take a one-step quick payment, or
 * open the full payment panel. IncasareRapidaComanda records a single payment through
 * IncaseazaVanzareBon, then prints the fiscal receipt or takes cash out of the register drawer.
 * The methods share _bon, the current row of bs_Comenzi, the bonCurent button and the
 * modificareLocala/localEvents pair, which are set before each reload or write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.UserControls;
using BaseLine.Classes;
using BaseLine.Classes.Rapoarte;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using Application = System.Windows.Forms.Application;
using CashRegisters;
using static ControlLibrary2015.Forms.Form_MessageBox;
using static BaseLine.Datasets.DS_Tables;
using FirebirdSql.Data.FirebirdClient;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : System.Windows.Forms.Form
    {
        private void AfiseazaIncasare(bool forceFullOptions = false)
        {
            // A negative total with no client code is a return, and it cannot be paid without a
            // client. The user is sent to the client panel instead, and the document type choice
            // stays enabled only while the order has no invoice number.
            if (Functions.IsNullOrEmpty(_bon.ClientBon.Cod) && TOTALPLATA() < 0)
            {
                Form_MessageBox.Show("In cazul operatiei de stornare trebuie sa alegeti clientul.", ESVGImage.Warning_Yellow);
                ShowMainPanel(panel_Clienti);
                panel_TipDocumentTransfer.Enabled = _bon.NrFactura == string.Empty;
                CitesteClienti(false);
                return;
            }
            // Paid orders open only in the read-only payment view. If that form reports the
            // payment was cancelled, the order is reopened through DeschideBon so the screen shows
            // its new state.
            if (this._bon.StareBon == StareComanda.Incasata)
            {
                Form_AfiseazaIncasare form_AfiseazaIncasare = new Form_AfiseazaIncasare(this._bon.IdComanda, this._bon.NrComanda, this._bon.DataComanda, false);
                form_AfiseazaIncasare.ShowDialog(this);
                bool incasareAnulata = form_AfiseazaIncasare.IncasareAnulata;
                form_AfiseazaIncasare.Dispose();
                if (incasareAnulata)
                {
                    modificareLocala = true;
                    localEvents++;
                    DeschideBon(this._bon.IdComanda, true);
                }
                return;
            }
            // The payment right is checked only for open orders, so every other state reaches the
            // code below without this prompt.
            if (this._bon.StareBon == StareComanda.Deschisa &&
                !globalShare.currentUser.RequestRight(EActionRights.Accesare_Plata, "Incasare bon " + this._bon.NrComanda.ToString()))
            {
                return;
            }
            if (this._bon.StareBon == StareComanda.Deschisa)
            {
                globalShare._customerDisplay.ShowText("TOTAL", "", "", TOTALPLATA().ToString("N2"));
            }
            // True when any line that is not cancelled points to an advance order through
            // id_comanda_avans greater than zero.
            bool avans = ds_Data.COMENZI_DETALII.Where(drArticolComanda => drArticolComanda.id_comanda_avans > 0 && drArticolComanda.ANULAT == 0).Any();
            // When advances already cover the sale and nothing remains to pay, the order is closed
            // without recording a new payment.
            if (avans && TOTALPLATA() == 0)
            {
                if (Form_MessageBox.Show("Comanda a fost incasata integral. Aceasta operatie va inchide comanda.\r\nDoriti sa continuati?", "Confirmare inchidere vanzare", Form_MessageBox.MessageBoxButtons.OKCancel, Form_MessageBox.MessageBoxDefaultButton.Button2, ESVGImage.Question) == DialogResult.No)
                {
                    return;
                }
                // The close date comes from the latest row in comenzi_incasari for this order.
                // With no such row, the order stays open and a warning is shown.
                DataRowView drCurent = (this.bs_Comenzi.Current as DataRowView);
                FbCommand dataCommand = globalShare.GetDataConnectionServer(true).CreateCommand();
                dataCommand.CommandText = "SELECT first 1 data from comenzi_incasari where id_comanda=@id_comanda order by data desc";
                dataCommand.Parameters.Add("@id_comanda", FbDbType.Integer).Value = drCurent["id"].ToString();
                Functions.OpenConnection(dataCommand);
                object dataIncasare = dataCommand.ExecuteScalar();
                Functions.CloseConnection(dataCommand);
                if (!Functions.IsNullOrEmpty(dataIncasare))
                {
                    try
                    {
                        // DateTime.Parse uses the current culture. If it fails, the message is
                        // shown and the method returns before the state is changed.
                        drCurent["data_incasare"] = DateTime.Parse(dataIncasare.ToString());
                    }
                    catch (Exception ex)
                    {
                        Form_MessageBox.Show(Functions.GetFullErrorMessage(ex), ESVGImage.Warning_Yellow);
                        return;
                    }
                }
                else
                {
                    this.RefreshInformatiiComanda();
                    this.SetButtonStates();
                    Form_MessageBox.Show("Comanda nu a putut fi inchisa.\r\nLipsesc incasarile avansurilor.", ESVGImage.Warning_Yellow);
                    return;
                }
                // The row is marked paid with the state letter, and EndEdit commits that edit on
                // the bound row before the value is reused as a parameter.
                drCurent["stare_comanda"] = StareComanda.Incasata.Litera();
                drCurent.EndEdit();
                // The same command object is reused for the UPDATE, so the earlier @id_comanda
                // parameter must be removed first.
                dataCommand.Parameters.Clear();
                this.modificareLocala = true;
                localEvents++;
                dataCommand.CommandText = "UPDATE comenzi SET stare_comanda=@stare_comanda WHERE id=@id";
                dataCommand.Parameters.Add("@stare_comanda", FbDbType.Char).Value = drCurent["stare_comanda"];
                dataCommand.Parameters.Add("@id", FbDbType.Integer).Value = drCurent["id"];
                Functions.OpenConnection(dataCommand);
                dataCommand.ExecuteNonQuery();
                Functions.CloseConnection(dataCommand);
                // The state is read back from the row so that _bon and the open-order button show
                // exactly what was written to the database.
                this._bon.StareBon = drCurent["stare_comanda"].ParseStareComanda();
                bonCurent.StareComanda = _bon.StareBon;
                RefreshInformatiiComanda();
                SetButtonStates();
                return;
            }
            // The quick path runs only for an open order in rapid mode, when the caller did not
            // force the full panel and no advances are involved.
            if (this._bon.StareBon == StareComanda.Deschisa && (rapid && !forceFullOptions) && !avans)
            {
                DialogResult result;
                string modalitateaPlataSelectata;
                decimal sumaIncasata;
                // With cash as the only payment method, the cash form lets the user enter the
                // amount (Suma). Otherwise the quick form only picks a method, and the amount is
                // always the full total.
                if (modalitatiPlata.Count == 1 && modalitatiPlata[0].Denumire == "NUMERAR")
                {
                    Form_IncasareNumerar form_IncasareNumerar = new Form_IncasareNumerar(this._bon.IdComanda, false, this._bon.ClientBon.CodFiscal);
                    result = form_IncasareNumerar.ShowDialog(this);
                    modalitateaPlataSelectata = form_IncasareNumerar.ModalitatePlataSelectata;
                    sumaIncasata = form_IncasareNumerar.Suma;
                    form_IncasareNumerar.Dispose();
                }
                else
                {
                    Form_IncasareRapida form_IncasareRapida = new Form_IncasareRapida(TOTALPLATA(), this._bon.ClientBon.CodFiscal);
                    result = form_IncasareRapida.ShowDialog(this);
                    modalitateaPlataSelectata = form_IncasareRapida.ModalitatePlataSelectata;
                    sumaIncasata = TOTALPLATA();
                    form_IncasareRapida.Dispose();
                }
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                // "CUI" is a request to put the client's tax code on the receipt. After that form
                // closes, AfiseazaIncasare runs again with forceFullOptions false, so the quick
                // dialog is offered once more.
                if (modalitateaPlataSelectata == "CUI")
                {
                    AfiseazaFormCuiPeBon();
                    AfiseazaIncasare();
                    return;
                }
                // An empty selection skips this block and falls through to the full payment panel
                // below.
                if (!Functions.IsNullOrEmpty(modalitateaPlataSelectata))
                {
                    IncasareRapidaComanda(modalitateaPlataSelectata, sumaIncasata, false);
                    // After a quick payment, an invoice is created only when no transfer document
                    // type is set and the order has no invoice yet.
                    if (this._bon.TipDocumentTransfer == "")
                    {
                        if (!this.HasFactura)
                        {
                            this.GenereazaFactura();
                        }
                    }
                    return;
                }
            }
            // The full panel loads the existing payments, works out the amounts paid and still
            // payable, and puts the client's tax code on the CUI button. It then focuses the grid
            // on column 1 of the first row when there is one.
            this.ShowMainPanel(this.panel_Incasare);
            this.ShowDisplayClient();
            this.CitesteIncasare();
            this.CalculeazaSumeIncasate();
            this.CalculeazaSumePosibileIncasare();
            this.panel_Incasare.BringToFront();
            this.vistaButton_CUIPeBon.TextCustom.Text = _bon.ClientBon.CodFiscal;
            this.extendedDataGridView_Incasari.Focus();
            if (this.extendedDataGridView_Incasari.Rows.Count > 0)
            {
                this.extendedDataGridView_Incasari.CurrentCell = this.extendedDataGridView_Incasari[1, 0];
            }
        }
        /// <summary>
        /// For an open order, the payments table is emptied and refilled with one row of the whole
        /// amount. The user code must parse as an int, and the last argument is true only for the
        /// "NUMERAR" method. AcceptChanges leaves that row in the unchanged state before
        /// IncaseazaVanzareBon reads it. If recording fails, the method stops before any printing
        /// or refresh. For other states, recording is skipped and only the printing part runs.
        /// </summary>
        private void IncasareRapidaComanda(string modalitatePlata, decimal suma, bool confirmaTiparireBon = true)
        {
            if (this._bon.StareBon == StareComanda.Deschisa)
            {
                this.ds_Tables.incasari.Clear();
                this.ds_Tables.incasari.AddincasariRow(-1, this._bon.IdComanda, DateTime.Now, int.Parse(globalShare.currentUser.Cod), -1, modalitatePlata, suma, "", suma, modalitatePlata == "NUMERAR");
                this.ds_Tables.incasari.AcceptChanges();
                if (!this.IncaseazaVanzareBon(null))
                {
                    return;
                }
            }
            // The flag starts from the order's b_tiparit value, so an order printed earlier still
            // counts as done when no new print happens.
            bool flag = (Functions.ParseBoolObject(((this.bs_Comenzi.Current as DataRowView)["b_tiparit"]) as object));
            // A positive total prints the fiscal receipt. A negative total paid in cash instead
            // offers to take the money out of the drawer. For example, a total of -25.50 calls
            // ScoateSuma with 25.50 and the text "storno bon" followed by the order number and
            // date.
            if (this.TOTALPLATA() > 0)
            {
                flag = this.TiparesteBonFiscal(confirmaTiparireBon);
            }
            else if (modalitatePlata.ToUpper() == "NUMERAR" && Form_MessageBox.Show(this, "Doriti scoaterea sumei din sertarul casei de marcat?", "Stornare", Form_MessageBox.MessageBoxButtons.OKCancel, Form_MessageBox.MessageBoxDefaultButton.Button2, ESVGImage.Question, Color.Red) == DialogResult.Yes)
            {
                TaskResult taskRez = this.casaMarcat.ScoateSuma(Math.Abs(this.TOTALPLATA()), "storno bon " + this._bon.NrComanda + "/" + this._bon.DataComanda.ToString("dd.MM.yyyy"));
                flag = taskRez.Success;
                if (!taskRez.Success)
                {
                    Form_MessageBox.Show(taskRez.Message, ESVGImage.Warning_Yellow);
                }
            }
            // After a print or any return, rapid mode with close_sale_after_finish set and a
            // transfer document type present replaces the current order button. The new button is
            // empty, with id -1 and total 0, and is clicked so a new sale starts at once.
            if (flag || this.TOTALPLATA() < 0)
            {
                if (this.rapid && ConfigGlobal.close_sale_after_finish && this._bon.TipDocumentTransfer != "")
                {
                    this.flowLayoutPanel_BonuriDeschise.Controls.Remove(this.bonCurent);
                    this.bonCurent = this.AdaugaButonComanda(-1, DateTime.Now, "", 0.00M);
                    this.bonCurent.PerformClick();
                }
            }
            // Reached on every path except a failed recording, including when nothing was printed.
            RefreshInformatiiComanda();
        }
        private void vistaButton_TiparesteBon_Click(object sender, EventArgs e)
        {
            this.TiparesteBonFiscal(true);
        }
        private void vistaButton_Articole_Click(object sender, EventArgs e)
        {
            this.AfiseazaPanelArticole();
        }
        /// <summary>
        /// An order with an invoice reloads the invoice report settings and shows it. Without one,
        /// the user is sent to the client panel, the same way the return check does it.
        /// </summary>
        private void vistaButton_Factura_Click(object sender, EventArgs e)
        {
            if (this.HasFactura)
            {
                globalShare.RapoarteSetari[ReportType.Factura].LoadSettings();
                this.PrepareRaportFactura(false);
                this.AfiseazaFacturaComanda(ReportType.Factura, false);
            }
            else
            {
                this.ShowMainPanel(this.panel_Clienti);
                this.panel_TipDocumentTransfer.Enabled = this._bon.NrFactura == string.Empty;
                this.CitesteClienti(false);
            }
        }
        private void vistaButton_IstoricVanzari_Click(object sender, EventArgs e)
        {
            this.ToogleIstoricVanzari();
        }
        /// <summary>
        /// Toggles the history panel: if it is visible the sold articles panel comes back,
        /// otherwise CitesteIstoric reloads the history and shows it.
        /// </summary>
        private void ToogleIstoricVanzari()
        {
            if (this.panel_IstoricVanzari.Visible)
            {
                this.ShowMainArticolePanel(this.panel_ArticoleVandute);
                return;
            }
            this.CitesteIstoric();
        }
        /// <summary>
        /// Shows the special operations menu under the button, or hides it if it is already open.
        /// </summary>
        private void vistaButton_OperatiiSpeciale_Click(object sender, EventArgs e)
        {
            if (this.contextMenuStrip_OperatiiSpeciale.Visible)
            {
                this.contextMenuStrip_OperatiiSpeciale.Hide();
            }
            else
            {
                this.contextMenuStrip_OperatiiSpeciale.Show(this.vistaButton_OperatiiSpeciale, 0, this.vistaButton_OperatiiSpeciale.Height);
            }
        }
        /// <summary>
        /// Loads the comenzi rows for the chosen date range, ordered by id, into the history grid.
        /// </summary>
        private void CitesteIstoric()
        {
            this.ShowMainPanel(this.panel_IstoricVanzari);
            FbCommand dataCommand = new FbCommand("", globalShare.GetDataConnectionServer(true));
            dataCommand.CommandText = "SELECT * FROM comenzi";
            dataCommand.CommandText += " WHERE data_comanda between @data_comanda_start and @data_comanda_end";
            dataCommand.Parameters.Add("@data_comanda_start", FbDbType.TimeStamp).Value = this.complexDateTimeCustom_Istoric.DataInceput.Value.Date;
            // The end bound is the last millisecond of the end day, so the whole day is included.
            // For example, an end date of the 10th covers up to 23:59:59.999 on the 10th.
            dataCommand.Parameters.Add("@data_comanda_end", FbDbType.TimeStamp).Value = this.complexDateTimeCustom_Istoric.DataSfarsit.Value.Date.AddDays(1).AddMilliseconds(-1);
            // Users without the Filtrare_vanzari_dupa_ospatar right see only rows whose
            // cod_ospatar matches the current order's CodOspatar.
            if (!globalShare.currentUser.ActionRights[EActionRights.Filtrare_vanzari_dupa_ospatar])
            {
                dataCommand.CommandText += " AND cod_ospatar=@cod_ospatar";
                dataCommand.Parameters.AddWithValue("@cod_ospatar", this._bon.CodOspatar);
            }
            dataCommand.CommandText += " ORDER BY id";
            DataTable dt = new DataTable();
            // The finally block closes the connection and disposes the command even when the query
            // or the Load call throws.
            try
            {
                Functions.OpenConnection(dataCommand.Connection);
                using (FbDataReader reader = dataCommand.ExecuteReader())
                    dt.Load(reader);
            }
            finally
            {
                Functions.CloseConnection(dataCommand.Connection);
                dataCommand.Dispose();
            }
            this.extendedDataGridView_Istoric.DataSource = dt;
            // Clears the first row's selection and moves to the newest row (the last by id),
            // scrolling it into view and selecting it.
            if (dt.Rows.Count > 0)
            {
                this.extendedDataGridView_Istoric.Rows[0].Selected = false;
                this.extendedDataGridView_Istoric.FirstDisplayedScrollingRowIndex = this.extendedDataGridView_Istoric.Rows.Count - 1;
                this.extendedDataGridView_Istoric.Rows[this.extendedDataGridView_Istoric.Rows.Count - 1].Selected = true;
            }
            this.extendedDataGridView_Istoric.ShowHideScrollBarHelperColumn();
        }
        /// <summary>
        /// Builds the order note from the non-cancelled lines with a non-zero quantity and opens it
        /// in a preview on the reports panel.
        /// </summary>
        private void AfiseazaNotaPlata()
        {
            DS_Data.COMENZI_DETALIIDataTable dtReport = new DS_Data.COMENZI_DETALIIDataTable();
            // This first query only checks that at least one real article exists. Discount lines
            // ("DISCOUNT", or names starting with "DISCOUNT CLIENT" or "DISCOUNT MENIU") do not
            // count, and "ADAOS" always counts.
            this.articoleNotaPlata = this.ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0 && (articol.DENUMIRE_ARTICOL != "DISCOUNT" && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT") && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT MENIU") || articol.DENUMIRE_ARTICOL.Equals("ADAOS")) && !articol.CANTITATE.Equals(0)).ToList();
            if (this.articoleNotaPlata.Count() == 0)
            {
                Form_MessageBox.Show("Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat.", globalShare.messageBoxTitle);
                return;
            }
            // The note itself then uses every line that is not cancelled and has a non-zero
            // quantity, discounts included.
            this.articoleNotaPlata = this.ds_Data.COMENZI_DETALII.Where(articol => (((articol.ANULAT == 0) & (!articol.CANTITATE.Equals(0))))).ToList();
            // With cumuleaza_articole_nota set, lines that match in all key fields (type, code,
            // name, accounts, unit, VAT, prices, warehouse and specifications) become one row. For
            // example, two lines of the same article with quantities 1 and 2 at price 5 give one
            // row with quantity 3, and VALOARE, VALOARE_TVA and TOTAL are summed the same way.
            if (BaseLine.Classes.ConfigGlobal.cumuleaza_articole_nota)
            {
                var rezultat = from b in this.articoleNotaPlata group b by new {
                        b.DENUMIRE_TIP,
                        b.COD_ARTICOL,
                        b.DENUMIRE_ARTICOL,
                        b.CONT_VEN,
                        b.CONT_CHE,
                        b.UM,
                        b.TVA,
                        b.PRET,
                        b.PRET_TVA,
                        b.COD_GESTIUNE,
                        b.DENUMIRE_GESTIUNE,
                        SPECIFICATII = b["SPECIFICATII"].ToString()
                    } into groupResult select groupResult;
                // Grouped rows get new ids counting up from 0 and ID_COMANDA -1, because they
                // stand for several source lines.
                int articolIdCurent = 0;
                foreach (var dr in rezultat)
                {
                    BaseLine.Datasets.DS_Data.COMENZI_DETALIIRow rowArticol = dtReport.NewCOMENZI_DETALIIRow();
                    rowArticol.ID = articolIdCurent++;
                    rowArticol.ID_COMANDA = -1;
                    rowArticol.NR_DESCARCARE = "";
                    rowArticol.COD_GESTIUNE = dr.Key.COD_GESTIUNE;
                    rowArticol.DENUMIRE_GESTIUNE = dr.Key.DENUMIRE_GESTIUNE;
                    rowArticol.COD_ARTICOL = dr.Key.COD_ARTICOL;
                    rowArticol.DENUMIRE_ARTICOL = dr.Key.DENUMIRE_ARTICOL;
                    rowArticol.DENUMIRE_TIP = dr.Key.DENUMIRE_TIP;
                    rowArticol.UM = dr.Key.UM;
                    rowArticol.TVA = dr.Key.TVA;
                    rowArticol.CANTITATE = dr.Sum(p => p.CANTITATE);
                    rowArticol.PRET = dr.Key.PRET;
                    rowArticol.PRET_TVA = dr.Key.PRET_TVA;
                    rowArticol.VALOARE = dr.Sum(p => p.VALOARE);
                    rowArticol.VALOARE_TVA = dr.Sum(p => p.VALOARE_TVA);
                    rowArticol.TOTAL = dr.Sum(p => p.TOTAL);
                    rowArticol.CONT_VEN = dr.Key.CONT_VEN;
                    rowArticol.CONT_CHE = dr.Key.CONT_CHE;
                    rowArticol.DATA_ADAUGARE = dr.Min(p => p.DATA_ADAUGARE);
                    rowArticol.COMANDAT = 1;
                    // Each date is the earliest in the group. A line with no DATA_COMANDA uses its
                    // DATA_ADAUGARE instead.
                    rowArticol["DATA_COMANDA"] = dr.Min(p => p["DATA_COMANDA"] == DBNull.Value ? p["DATA_ADAUGARE"] : p["DATA_COMANDA"]);
                    rowArticol.PREPARAT = 1;
                    rowArticol["DATA_PREPARAT"] = dr.Min(p => p["DATA_PREPARAT"]);
                    rowArticol.SERVIT = 1;
                    rowArticol["DATA_SERVIRE"] = dr.Min(p => p["DATA_SERVIRE"]);
                    rowArticol.ANULAT = 0;
                    rowArticol["DATA_ANULARE"] = DBNull.Value;
                    rowArticol.SPECIFICATII = dr.Key.SPECIFICATII;
                    rowArticol.N_TIPARIT = 0;
                    rowArticol.ID_MENIU = 0;
                    rowArticol.ID_GRUP_MENIU = 0;
                    rowArticol.NR_MENIURI = 0;
                    rowArticol.CATEGORIE = "0";
                    dtReport.AddCOMENZI_DETALIIRow(rowArticol);
                }
            }
            else
            {
                // Without grouping, the filtered lines are copied into the report table as they
                // are.
                dtReport.Merge(Functions.CopyToDataTable(this.articoleNotaPlata));
            }
            // The table parameter is fixed at "Magazin" and the room is "-1", with both room
            // fields hidden on the report.
            string masa = "Magazin";
            CustomReport raport = null;
            raport = globalShare.RapoarteSetari[ReportType.NotaPlata];
            raport.Details = dtReport.Select().ToList();
            raport.Parameters["ospatar"] = this._bon.NumeOspatar;
            raport.Parameters["masa"] = masa;
            raport.Parameters["comanda"] = this._bon.NrComanda.ToString();
            raport.Parameters["denumireFirma"] = globalShare.firmaSaga.Denumire;
            raport.Parameters["codFiscal"] = globalShare.firmaSaga.CodFiscal;
            raport.Parameters["camera"] = "-1";
            raport.FieldSettings["camera_text"].Supress = true;
            raport.FieldSettings["camera_valoare"].Supress = true;
            string infoSuplimentar = string.Empty;
            // Client details (name, phone and address) are added only when the order has no table
            // code and its row carries a client code. They are read from the current bs_Clienti
            // row.
            if (this._bon.CodMasa == 0 && (this.bs_Comenzi.Current as DataRowView)["cod_client"].ToString().Trim() != string.Empty)
            {
                DataRowView drClient = (this.bs_Clienti.Current as DataRowView);
                if (drClient != null)
                {
                    infoSuplimentar = drClient["denumire"].ToString().Trim() + Environment.NewLine + drClient["telefon"].ToString().Trim() + ", " + drClient["adresa"].ToString();
                }
            }
            raport.Parameters["informatiiSuplimentare"] = infoSuplimentar;
            string printerName = BaseLine.Classes.ConfigGlobal.ImprimantaImplicitaNotaPlata;
            // The default note printer is set on the report unless the cash register can print
            // non-fiscal data and its ClassName equals that printer name. In that case the
            // report's own PrinterName is left unchanged.
            if (this.casaMarcat == null || (!this.casaMarcat.PoateTipariDateNefiscale) || this.casaMarcat.ClassName != printerName)
            {
                raport.PrinterName = printerName;
            }
            // Old report tabs are cleared so the preview sits alone in one tab, with the tab
            // header, preview header and toolbar hidden. The generic report panel is shown in
            // place of the invoice panel.
            this.tabControlCustom_Rapoarte.ClearTabTages();
            ControlLibrary2015.TabControls.CustomUserControl.TabPagePanel tpRaport = new ControlLibrary2015.TabControls.CustomUserControl.TabPagePanel("Bon comanda");
            BaseLine.UserControls.PrintPreviewControlEx ucRaportPrintPreviewBon = new BaseLine.UserControls.PrintPreviewControlEx()
            {
                HeaderVisible = false,
                Dock = DockStyle.Fill,
                Raport = raport
            };
            tpRaport.Controls.Add(ucRaportPrintPreviewBon);
            this.tabControlCustom_Rapoarte.AddTabPage(tpRaport);
            this.tabControlCustom_Rapoarte.TabHeaderVisible = false;
            this.ShowMainPanel(this.panel_Rapoarte);
            this.panel_RaportFactura.Visible = false;
            this.panel_RaportGeneric.Visible = true;
            ucRaportPrintPreviewBon.ToolStripVisible = false;
            this.panel_Rapoarte.BringToFront();
        }
        private void vistaButton_AnuleazaVanzare_Click(object sender, EventArgs e)
        {
            this.AnuleazaBon();
        }
    }
}
