/*
 * Keeps the self-service sale form in step with the current receipt held in _bon and with the
 * bound order and order-detail tables, and saves quantity changes to the Firebird database.
 * RefreshInformatiiComanda fills the title, receipt, client and total labels from the receipt
 * state. SetButtonStates then works out which buttons and panels are enabled from the current
 * detail row, the current order row and that state. ShowMainPanel and ShowMainArticolePanel choose
 * the visible child panel of panel_MAIN and recompute the toolbars that depend on it.
 * ShowDisplayClient and HideDisplayClient manage a shared second window that mirrors the
 * sold-items grid and several labels through data binding. ActualizeazaCantitate checks and
 * applies a new price and quantity for one sold line, then saves the line and the order totals in
 * one transaction.
 */
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Properties;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Classes;
using MarketLine.Forms;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        /// <summary>
        /// Rebuilds the header texts from _bon, so it must run after any change to the receipt
        /// state, client or lines; ActualizeazaCantitate calls it after a successful save.
        /// </summary>
        private void RefreshInformatiiComanda()
        {
            long cod = this._bon.CodOspatar;
            // When the logged-in user is not the one who opened the receipt, the title shows the
            // current user followed by "(desch. de " and the opener's name, the combined text
            // passed through VFP.LEFT with 30, then a closing parenthesis.
            if (cod.ToString() != globalShare.currentUser.Cod)
            {
                this.Text = string.Concat(globalShare.currentUser.Denumire, VFP.LEFT(string.Concat("(desch. de ", this._bon.NumeOspatar.Trim()), 30), ")");
            }
            else
            {
                this.Text = this._bon.NumeOspatar;
            }
            Label lb_Bon = this.lbl_Bon;
            // Offline-open receipts get no number or date, so lbl_Bon stays empty and can help
            // hide the information panel below.
            string str = (this._bon.StareBon != StareComanda.DeschisaOffLine ? string.Concat(string.Concat("Bon nr. ", this._bon.NrComanda.ToString().Trim()), Environment.NewLine, this._bon.DataComanda.ToString("dd.MM.yyyy")) : "");
            lb_Bon.Text = str;
            this.lbl_Client.Text = this._bon.ClientBon.Denumire;
            // Only the Deschisa case also mirrors the total onto bonCurent; the other listed
            // states add a suffix, and any state not listed leaves lbl_TotalPlata as it was.
            switch (this._bon.StareBon)
            {
                case StareComanda.DeschisaOffLine:
                    {
                        this.lbl_TotalPlata.Text = "";
                        break;
                    }
                case StareComanda.Deschisa:
                    {
                        this.lbl_TotalPlata.Text = string.Concat(this.TOTALPLATA().ToString("N2"), " RON");
                        bonCurent.TextCustom.Text = string.Concat(this.TOTALPLATA().ToString("N2").Trim(), " RON");
                        break;
                    }
                case StareComanda.Anulata:
                    {
                        this.lbl_TotalPlata.Text = string.Concat(this.TOTALPLATA().ToString("N2"), " RON (Anulat)");
                        break;
                    }
                case StareComanda.IncasataProtocol:
                    {
                        this.lbl_TotalPlata.Text = string.Concat(this.TOTALPLATA().ToString("N2"), " RON (Incasat prin protocol)");
                        break;
                    }
                case StareComanda.Incasata:
                    {
                        this.lbl_TotalPlata.Text = string.Concat(this.TOTALPLATA().ToString("N2"), " RON (Incasat)");
                        break;
                    }
            }
            // Unlike lbl_TotalPlata, this label gets the total in every state, including offline.
            this.label_TotalComanda.Text = this.TOTALPLATA().ToString("N2");
            // The panel is hidden only when client, receipt and total labels are all empty;
            // ShowMainPanel and ShowMainArticolePanel use the same test.
            this.panel_InformatiiComanda.Visible = (this.lbl_Client.Text != "" || this.lbl_Bon.Text != "" || this.lbl_TotalPlata.Text != "");
        }

        /// <summary>
        /// Derives every enabled and visible flag of the sale controls from the receipt state, the
        /// current sold line and the current order row, so it should run whenever any of these
        /// change.
        /// </summary>
        private void SetButtonStates()
        {
            // Skipped while the form is loading, when the binding sources may not yet point at
            // valid rows.
            if (this._loading)
            {
                return;
            }
            DataRowView drvComandaDetalii = this.bs_ComenziDetalii.Current as DataRowView;
            string denumireArticol = "";
            bool anulat = false;
            bool db_DISCOUNT = false;
            bool db_nrfactura = false;
            bool tiparit = false;
            // Whatever this starts as, it is replaced below from the receipt state, independent of
            // the current line.
            bool db_DISABLE = true;
            // With no current sold line the flags stay false, so only the receipt state and the
            // row count decide the article buttons.
            if (drvComandaDetalii != null)
            {
                denumireArticol = drvComandaDetalii["denumire_articol"].ToString().Trim();
                anulat = Functions.ParseBoolObject(drvComandaDetalii["anulat"]);
                // Discount, client-discount and markup ("ADAOS") lines cannot be modified or have
                // their quantity changed, but they can still be deleted.
                db_DISCOUNT = (denumireArticol == "DISCOUNT" || denumireArticol.StartsWith("DISCOUNT CLIENT") || denumireArticol == "ADAOS");
                DataRowView drvComanda = this.bs_Comenzi.Current as DataRowView;
                // Assumes an order row is current whenever a detail row is; a non-empty invoice
                // number locks the client grid, search box and accept button.
                db_nrfactura = (drvComanda["nr_factura"].ToString() != string.Empty);
                tiparit = Functions.ParseBoolObject(drvComanda["b_tiparit"]);
            }
            db_DISABLE = this._bon.StareBon != StareComanda.Deschisa;
            this.extendedDataGridView_Clienti.Enabled = !db_nrfactura;
            this.richTextBox_CautaClient.ReadOnly = db_nrfactura;
            this.vistaButton_AcceptClient.Enabled = !db_nrfactura;
            // Example: an open receipt with three lines and a current non-cancelled product line
            // enables this button; on a DISCOUNT line it is disabled while delete stays enabled.
            this.vistaButton_ModificaArticol.Enabled = (anulat || db_DISCOUNT || db_DISABLE ? false : this.bs_ComenziDetalii.Count > 0);
            this.vistaButton_AdaugaCantitate.Enabled = (anulat || db_DISCOUNT || db_DISABLE ? false : this.bs_ComenziDetalii.Count > 0);
            this.vistaButton_ScadeCantitate.Enabled = (anulat || db_DISCOUNT || db_DISABLE ? false : this.bs_ComenziDetalii.Count > 0);
            this.vistaButton_StergeArticol.Enabled = (anulat || db_DISABLE ? false : this.bs_ComenziDetalii.Count > 0);
            // The operations panel shows only while the sold-items panel is visible and at least
            // one of the four article buttons is enabled.
            this.panel_ButoaneOperatiiArticol.Visible = (!this.panel_ArticoleVandute.Visible || !this.vistaButton_ModificaArticol.Enabled && !this.vistaButton_StergeArticol.Enabled && !this.vistaButton_AdaugaCantitate.Enabled && !this.vistaButton_ScadeCantitate.Enabled ? false : true);
            this.flowLayoutPanel_FastCash.Enabled = this._bon.StareBon == StareComanda.Deschisa;
            this.flowLayoutPanel_FastCash.Visible = this.flowLayoutPanel_FastCash.Enabled;
            this.btn_AnuleazaIncasare.Visible = (this._bon.StareBon == StareComanda.Incasata);
            // Collecting is offered unless the receipt is offline or the total is exactly zero;
            // visibility then follows the enabled state.
            this.vistaButton_Incasare.Enabled = (this._bon.StareBon == StareComanda.DeschisaOffLine || this.TOTALPLATA() == decimal.Zero ? false : true);
            this.vistaButton_Incasare.Visible = this.vistaButton_Incasare.Enabled;
            this.vistaButton_AcceptIncasare.Enabled = this._bon.StareBon == StareComanda.Deschisa;
            this.vistaButton_AcceptIncasareTiparireBon.Enabled = this._bon.NrFactura == string.Empty;
            this.vistaButton_Client.Enabled = this._bon.StareBon != StareComanda.Anulata;
            this.vistaButton_TiparesteBon.Enabled = this._bon.StareBon == StareComanda.Incasata;
            // Print is shown only for a collected receipt not yet printed; once printed, the
            // reprint menu item appears instead.
            this.vistaButton_TiparesteBon.Visible = (!this.vistaButton_TiparesteBon.Enabled || tiparit ? false : true);
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Visible = (this._bon.StareBon != StareComanda.Incasata ? false : tiparit);
            // The colour is set only when printing is possible: white if already printed, dark
            // orange otherwise.
            if (this.vistaButton_TiparesteBon.Enabled)
            {
                if (tiparit)
                {
                    this.vistaButton_TiparesteBon.ForeColor = Color.White;
                    return;
                }
                this.vistaButton_TiparesteBon.ForeColor = Color.DarkOrange;
            }
        }

        /// <summary>
        /// Shows one top-level panel of panel_MAIN and hides its siblings, then recomputes the
        /// toolbar pieces from the visibility that results.
        /// </summary>
        private void ShowMainPanel(Panel panelToShow)
        {
            this.vistaButton_Articole.Image = MarketLine.Properties.Resources.search;
            // These are hidden first and switched back on at the end only when the newly shown
            // panels call for them.
            this.vistaButton_Vinde.Visible = false;
            this.panel_ModVizualizareArticole.Visible = false;
            this.panel_ButoaneOperatiiArticol.Visible = false;
            // The comparison is by reference, so only this exact panel instance stays visible;
            // every other direct Panel child is hidden.
            foreach (Panel panel in 
                from c in this.panel_MAIN.Controls.OfType<Panel>()
                where (object)c != (object)panelToShow
                select c)
            {
                panel.Visible = false;
            }
            panelToShow.Visible = true;
            panelToShow.BringToFront();
            if ((object)panelToShow == (object)this.panel_Clienti)
            {
                this.richTextBox_CautaClient.Focus();
            }
            // The sell button and view-mode switch belong to the article views only, so they
            // appear just when the button view or list view is visible.
            this.vistaButton_Vinde.Visible = (this.panel_ArticoleButtonView.Visible || this.panel_ArticoleListView.Visible);
            this.panel_ModVizualizareArticole.Visible = (this.panel_ArticoleButtonView.Visible || this.panel_ArticoleListView.Visible);
            this.panel_ButoaneOperatiiArticol.Visible = this.panel_ArticoleVandute.Visible;
            this.panel_MainCautare.Visible = this.panel_MainArticole.Visible;
            this.panel_OperatiiBonComanda.Visible = this.panel_ArticoleVandute.Visible;
            this.panel_InformatiiComanda.Visible = (this.lbl_Client.Text != "" || this.lbl_Bon.Text != "" || this.lbl_TotalPlata.Text != "");
        }

        /// <summary>
        /// Shows panel_MainArticole with one of its views and hides the other children of
        /// panel_MAIN. Unlike ShowMainPanel, the view is chosen by comparing Name values.
        /// </summary>
        private void ShowMainArticolePanel(Panel panelToShow)
        {
            foreach (Panel panel in 
                from c in this.panel_MAIN.Controls.OfType<Panel>()
                where (object)c != (object)this.panel_MainArticole
                select c)
            {
                panel.Visible = false;
            }
            // Example: passing panel_ArticoleListView makes the for-sale container and the list
            // view visible and hides the button view and sold-items panel.
            this.panel_ArticoleDeVanzare.Visible = (panelToShow.Name == this.panel_ArticoleButtonView.Name || panelToShow.Name == this.panel_ArticoleListView.Name);
            this.panel_ArticoleButtonView.Visible = panelToShow.Name == this.panel_ArticoleButtonView.Name;
            this.panel_ArticoleListView.Visible = panelToShow.Name == this.panel_ArticoleListView.Name;
            this.panel_ArticoleVandute.Visible = panelToShow.Name == this.panel_ArticoleVandute.Name;
            this.panel_MainArticole.Visible = true;
            this.panel_MainArticole.BringToFront();
            panelToShow.Visible = true;
            panelToShow.BringToFront();
            this.panel_ModVizualizareArticole.Visible = (this.panel_ArticoleButtonView.Visible || this.panel_ArticoleListView.Visible);
            this.panel_ModVizualizareArticole.BringToFront();
            // In list view the sell button is always shown; in button view it is shown only when
            // ConfigGlobal.sell_product_after_select is false, and otherwise it is hidden.
            this.vistaButton_Vinde.Visible = (this.panel_ArticoleListView.Visible || (!this.panel_ArticoleButtonView.Visible || ConfigGlobal.sell_product_after_select ? false : true));
            this.vistaButton_ReturnArticole.Visible = this.panel_ArticoleDeVanzare.Visible;
            this.panel_OperatiiBonComanda.Visible = this.panel_ArticoleVandute.Visible;
            this.panel_MainCautare.Visible = this.panel_MainArticole.Visible;
            this.panel_InformatiiComanda.Visible = (this.lbl_Client.Text != "" || this.lbl_Bon.Text != "" || this.lbl_TotalPlata.Text != "");
            // The left and right borders are always set; the bottom border is added only when the
            // Bonuri button is hidden.
            this.vistaButton_OperatiiSpeciale.LookAndFeel.BorderStyle = BorderStyles.Left | BorderStyles.Right;
            if (!this.vistaButton_Bonuri.Visible)
            {
                VistaButton vistaButtonOperatiiSpeciale = this.vistaButton_OperatiiSpeciale;
                vistaButtonOperatiiSpeciale.LookAndFeel.BorderStyle = vistaButtonOperatiiSpeciale.LookAndFeel.BorderStyle | BorderStyles.Bottom;
            }
            // Focus goes to the client search box when the client panel is visible, otherwise to
            // the article search control.
            if (this.panel_Clienti.Visible)
            {
                this.richTextBox_CautaClient.Focus();
                return;
            }
            this.searchControl.Focus();
        }

        /// <summary>
        /// Acts only if the window exists and the setting is on; it saves the window's location and
        /// size before closing it, then clears the shared reference so the next ShowDisplayClient
        /// builds a new one.
        /// </summary>
        private void HideDisplayClient()
        {
            if (MarketLine.Classes.global.frmDisplayClient != null && Settings.Default.ShowDisplayClient)
            {
                Settings.Default.DisplayClientLocation = MarketLine.Classes.global.frmDisplayClient.Location;
                Settings.Default.DisplayClientSize = MarketLine.Classes.global.frmDisplayClient.Size;
                Settings.Default.Save();
                MarketLine.Classes.global.frmDisplayClient.Close();
                MarketLine.Classes.global.frmDisplayClient = null;
            }
        }

        /// <summary>
        /// The window is built once and kept in global.frmDisplayClient; later calls only update
        /// the rest panel and show it again.
        /// </summary>
        private void ShowDisplayClient()
        {
            if (!Settings.Default.ShowDisplayClient)
            {
                return;
            }
            if (MarketLine.Classes.global.frmDisplayClient == null)
            {
                MarketLine.Classes.global.frmDisplayClient = new Form_DisplayClient();
                MarketLine.Classes.global.frmDisplayClient.extendedDataGridView_ArticoleVandute.AutoGenerateColumns = false;
                // The second grid reuses this form's colour handler and DataSource, so its rows
                // and colours track the main grid.
                MarketLine.Classes.global.frmDisplayClient.extendedDataGridView_ArticoleVandute.RequestCustomColor += new CustomColorEventHandler(this.extendedDataGridView_ArticoleVandute_RequestCustomColor);
                MarketLine.Classes.global.frmDisplayClient.extendedDataGridView_ArticoleVandute.DataSource = this.extendedDataGridView_ArticoleVandute.DataSource;
                // Each binding copies this form's label Text to the second window, so changes on
                // this form appear there without further code.
                MarketLine.Classes.global.frmDisplayClient.label_TotalPlata.DataBindings.Add("Text", this.lbl_TotalPlata, "Text");
                MarketLine.Classes.global.frmDisplayClient.lbl_Rest.DataBindings.Add("Text", this.label_RestClient, "Text");
                MarketLine.Classes.global.frmDisplayClient.lbl_DenumireProdusCantar.DataBindings.Add("Text", this.lbl_DenumireProdusCantar, "Text");
                MarketLine.Classes.global.frmDisplayClient.lbl_PretUnitarProdusCantar.DataBindings.Add("Text", this.lbl_PretUnitarProdusCantar, "Text");
                MarketLine.Classes.global.frmDisplayClient.lbl_CantitateCantar.DataBindings.Add("Text", this.lbl_CantitateCantar, "Text");
                MarketLine.Classes.global.frmDisplayClient.lbl_TotalProdusCantar.DataBindings.Add("Text", this.lbl_TotalProdusCantar, "Text");
                // Manual placement is needed for the saved Location to take effect instead of a
                // default start position.
                MarketLine.Classes.global.frmDisplayClient.StartPosition = FormStartPosition.Manual;
                MarketLine.Classes.global.frmDisplayClient.Size = Settings.Default.DisplayClientSize;
                MarketLine.Classes.global.frmDisplayClient.Location = Settings.Default.DisplayClientLocation;
            }
            // Re-evaluated on every call, so the rest panel follows whether the collection panel
            // is visible at that moment.
            MarketLine.Classes.global.frmDisplayClient.panel_Rest.Visible = this.panel_Incasare.Visible;
            MarketLine.Classes.global.frmDisplayClient.Show();
        }

        /// <summary>
        /// Sets a sold line's VAT rate, gross unit price and quantity, plus descriptive fields, and
        /// recomputes the line amounts. It rolls back if the order total without client discount
        /// would turn negative; otherwise it updates the order totals, saves both rows and
        /// refreshes the labels and customer display.
        /// </summary>
        private void ActualizeazaCantitate(DataRow drArticol, int tva, decimal pret_tva_nou, decimal cantitate_noua, string denumire, string um, string codGestiune, string denumireGestiune, string contVenituri, string categorie)
        {
            // Change in quantity, shown on the customer display; example: old quantity 2, new 5
            // gives 3.
            decimal deltaCantitate = cantitate_noua - decimal.Parse(drArticol["cantitate"].ToString());
            if (drArticol["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT"))
            {
                deltaCantitate = decimal.MinusOne;
            }
            // An order id of 0 means no receipt is open, so nothing is changed.
            if (this._bon.IdComanda == 0)
            {
                Form_MessageBox.Show("Bonul nu este deschis.", ESVGImage.Error, null);
                return;
            }
            if (drArticol == null)
            {
                return;
            }
            // A zero or negative price is refused silently, except on client-discount lines, which
            // pass whatever the price.
            if (pret_tva_nou <= 0 && !drArticol["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT"))
            {
                return;
            }
            // A zero quantity is refused silently; this also prevents a division by zero when the
            // net unit price is computed.
            if (cantitate_noua == 0)
            {
                return;
            }
            ArticolVandut articolVandut = ArticolVandut.FromDataRow(drArticol, true);
            // When PoateVindeFractionat returns false, the row is left untouched.
            if (!articolVandut.PoateVindeFractionat())
            {
                return;
            }
            // Stock is checked only for lines with an article code, only when the quantity grows,
            // and only when negative stock is not allowed.
            if (articolVandut.Cod != string.Empty && cantitate_noua > articolVandut.Cantitate && !ConfigGlobal.allow_negative_stock)
            {
                FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
                // Available stock is stoc minus stoc_tmp, with null taken as 0. It covers stocked
                // articles only, and the LEFT JOIN with an IS NULL test skips warehouses linked in
                // ospatari_gestiuni to cod_ospatar 0. With no matching row the result is null and
                // the check is skipped.
                cmd.CommandText = "SELECT (a.stoc-coalesce(a.stoc_tmp,0)) as stoc FROM articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=0 WHERE (og.cod_gestiune is null) AND a.nestocat=0 AND a.cod=@cod AND a.cod_gestiune=@cod_gestiune";
                cmd.Parameters.Add("@cod", FbDbType.VarChar).Value = articolVandut.Cod;
                cmd.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = articolVandut.CodGestiune;
                object obj;
                try
                {
                    Functions.OpenConnection(cmd.Connection);
                    obj = cmd.ExecuteScalar();
                }
                finally
                {
                    Functions.CloseConnection(cmd.Connection);
                }
                if (obj != null)
                {
                    decimal stocDinBaza;
                    // If the value cannot be parsed, stocDinBaza stays 0.
                    decimal.TryParse(obj.ToString(), out stocDinBaza);
                    articolVandut.Stoc = stocDinBaza;
                    // Example: stock 4, old quantity 2, new 7 gives 4 - 5 = -1 and is refused; new
                    // 6 gives 0 and is allowed.
                    if (articolVandut.Stoc - (cantitate_noua - articolVandut.Cantitate) < 0)
                    {
                        Form_MessageBox.Show(string.Concat("Nu este permisa vanzarea pe stoc negativ.", Environment.NewLine, "Stocul actual al articolului este ", stocDinBaza.ToString(), " ", articolVandut.Um, "."), ESVGImage.Cancel, null);
                        return;
                    }
                }
            }
            // Old values are kept so the row can be restored if the order total would turn
            // negative.
            int valoriVechi_TVA = int.Parse(drArticol["tva"].ToString());
            decimal valoriVechi_PretFaraTVA = decimal.Parse(drArticol["pret"].ToString());
            decimal valoriVechi_PretCuTVA = decimal.Parse(drArticol["pret_tva"].ToString());
            decimal valoriVechi_Cantitate = decimal.Parse(drArticol["cantitate"].ToString());
            decimal valoriVechi_ValoareFaraTVA = decimal.Parse(drArticol["valoare"].ToString());
            decimal valoriVechi_ValoareTVA = decimal.Parse(drArticol["valoare_tva"].ToString());
            decimal valoriVechi_TotalCuTVA = decimal.Parse(drArticol["total"].ToString());
            drArticol["tva"] = tva;
            drArticol["pret_tva"] = pret_tva_nou;
            drArticol["cantitate"] = cantitate_noua;
            // VAT is taken out of the gross total and net value is total minus VAT, so net plus
            // VAT always equals total. Example: 12.50 x 3 = 37.50; VAT 19% gives 37.50 x 19 / 119
            // = 5.987, rounded to 5.99; net 31.51; unit price 31.51 / 3 = 10.5033.
            decimal _total = Math.Round(pret_tva_nou * cantitate_noua, 2, MidpointRounding.AwayFromZero);
            decimal _valoare_tva = Math.Round(_total * (decimal)tva / (decimal)(100 + tva), 2, MidpointRounding.AwayFromZero);
            drArticol["pret"] = Math.Round((_total - _valoare_tva) / cantitate_noua, 4, MidpointRounding.AwayFromZero);
            drArticol["total"] = _total;
            drArticol["valoare_tva"] = _valoare_tva;
            drArticol["valoare"] = _total - _valoare_tva;
            // Ends the row edit so the total helpers read the new values.
            drArticol.EndEdit();
            // If the total without client discount would go negative, the old values are restored
            // and nothing is written to the database.
            if (this.TOTALPLATA_FARA_DISCOUNT_CLIENT() < decimal.Zero)
            {
                drArticol["tva"] = valoriVechi_TVA;
                drArticol["pret"] = valoriVechi_PretFaraTVA;
                drArticol["pret_tva"] = valoriVechi_PretCuTVA;
                drArticol["cantitate"] = valoriVechi_Cantitate;
                drArticol["valoare"] = valoriVechi_ValoareFaraTVA;
                drArticol["valoare_tva"] = valoriVechi_ValoareTVA;
                drArticol["total"] = valoriVechi_TotalCuTVA;
                drArticol.EndEdit();
                Form_MessageBox.Show("Nu puteti anula acest articol deoarece totalul comenzii va deveni negativ.", ESVGImage.Cancel, null);
            }
            else
            {
                // Order totals are recomputed from the helpers after the line change and then
                // saved with the line.
                DataRowView drComanda = this.bs_Comenzi.Current as DataRowView;
                drComanda["valoare"] = this.VALOARE();
                drComanda["valoare_tva"] = this.TVA();
                drComanda["total"] = this.TOTALPLATA();
                drComanda.EndEdit();
                // An empty name, account or warehouse code keeps the current value; the warehouse
                // changes only on lines with an article code, while um and categorie are always
                // overwritten.
                if (denumire != string.Empty)
                {
                    drArticol["denumire_articol"] = denumire.Trim();
                }
                drArticol["um"] = um;
                if (codGestiune != string.Empty && drArticol["cod_articol"].ToString().Trim() != string.Empty)
                {
                    drArticol["cod_gestiune"] = codGestiune;
                    drArticol["denumire_gestiune"] = denumireGestiune;
                }
                if (contVenituri != string.Empty)
                {
                    drArticol["cont_ven"] = contVenituri.Trim();
                }
                drArticol["categorie"] = categorie.Trim();
                // Both UPDATE statements share one connection and one transaction, so the line and
                // the order totals are committed together or not at all.
                FbCommand cmdUpdate = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
                try
                {
                    try
                    {
                        Functions.OpenConnection(cmdUpdate.Connection);
                        cmdUpdate.Transaction = cmdUpdate.Connection.BeginTransaction();
                        cmdUpdate.CommandText = "UPDATE comenzi_detalii SET denumire_articol=@denumire_articol,um=@um,cod_gestiune=@cod_gestiune,denumire_gestiune=@denumire_gestiune,cont_ven=@cont_ven,categorie=@categorie,tva=@tva,pret=@pret,pret_tva=@pret_tva,cantitate=@cantitate,valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id";
                        cmdUpdate.Parameters.Add("@denumire_articol", FbDbType.VarChar).Value = drArticol["denumire_articol"];
                        cmdUpdate.Parameters.Add("@um", FbDbType.VarChar).Value = drArticol["um"];
                        cmdUpdate.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = drArticol["cod_gestiune"];
                        cmdUpdate.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = drArticol["denumire_gestiune"];
                        cmdUpdate.Parameters.Add("@cont_ven", FbDbType.VarChar).Value = drArticol["cont_ven"];
                        cmdUpdate.Parameters.Add("@categorie", FbDbType.VarChar).Value = drArticol["categorie"];
                        cmdUpdate.Parameters.Add("@tva", FbDbType.VarChar).Value = drArticol["tva"];
                        cmdUpdate.Parameters.Add("@pret", FbDbType.Decimal).Value = drArticol["pret"];
                        cmdUpdate.Parameters.Add("@pret_tva", FbDbType.Decimal).Value = drArticol["pret_tva"];
                        cmdUpdate.Parameters.Add("@cantitate", FbDbType.Decimal).Value = drArticol["cantitate"];
                        cmdUpdate.Parameters.Add("@valoare", FbDbType.Decimal).Value = drArticol["valoare"];
                        cmdUpdate.Parameters.Add("@valoare_tva", FbDbType.Decimal).Value = drArticol["valoare_tva"];
                        cmdUpdate.Parameters.Add("@total", FbDbType.Decimal).Value = drArticol["total"];
                        cmdUpdate.Parameters.Add("@id", FbDbType.Decimal).Value = drArticol["id"];
                        this.modificareLocala = true;
                        cmdUpdate.ExecuteNonQuery();
                        // The parameters are cleared because the second statement reuses the names
                        // @valoare, @valoare_tva and @total with the order's values.
                        cmdUpdate.Parameters.Clear();
                        cmdUpdate.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id_comanda";
                        cmdUpdate.Parameters.Add("@valoare", FbDbType.Decimal).Value = drComanda["valoare"];
                        cmdUpdate.Parameters.Add("@valoare_tva", FbDbType.Decimal).Value = drComanda["valoare_tva"];
                        cmdUpdate.Parameters.Add("@total", FbDbType.Decimal).Value = drComanda["total"];
                        cmdUpdate.Parameters.Add("@id_comanda", FbDbType.VarChar).Value = drComanda["id"];
                        this.modificareLocala = true;
                        cmdUpdate.ExecuteNonQuery();
                        this.modificareLocala = true;
                        cmdUpdate.Transaction.Commit();
                    }
                    catch (Exception Ex)
                    {
                        // Rejecting changes on the whole dataset undoes the in-memory edits made
                        // here; the rollback is attempted, and any error it raises is ignored.
                        this.ds_Data.RejectChanges();
                        try
                        {
                            if (cmdUpdate.Transaction != null)
                            {
                                cmdUpdate.Transaction.Rollback();
                            }
                        }
                        catch
                        {
                        }
                        // The cached server reference is cleared, then the error is shown, and the
                        // method returns without refreshing the labels or the display.
                        globalShare.FbServer = null;
                        Form_MessageBox.Show(Ex.Message, ESVGImage.Cancel, null);
                        return;
                    }
                }
                finally
                {
                    // The connection is closed on success and on failure alike.
                    Functions.CloseConnection(cmdUpdate.Connection);
                }
                this.RefreshInformatiiComanda();
                // Client-discount lines are not echoed on the customer display.
                if (!drArticol["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT"))
                {
                    // The display shows the change, not the new totals. Example: unit price 12.50
                    // with a change of 3 shows quantity 3.000 and value 37.50, in the current
                    // culture's number format.
                    globalShare._customerDisplay.ShowText(drArticol["denumire_articol"].ToString(), deltaCantitate.ToString("N3"), drArticol["um"].ToString(), (decimal.Parse(drArticol["pret_tva"].ToString()) * deltaCantitate).ToString("N2"));
                    if (this._timer != null)
                    {
                        // Stopping and starting again restarts the timer's full interval from now.
                        this._timer.Stop();
                        this._timer.Start();
                    }
                }
            }
        }
    }
}
