/*
 * Handles three parts of the sale screen: switching which article, sold-line or client panel is
 * shown; keeping a secondary customer-facing window in step with the main form; and applying a
 * quantity or price change to one sold line. ShowMainArticolePanel ends by calling
 * ShowDisplayClient, so that window follows each panel switch. ActualizeazaCantitate first
 * validates the change (open order, storno right, fractional sale, stock). It then recomputes the
 * line's VAT figures and the order totals, writes both rows to Firebird in one transaction, and
 * finally refreshes SGR packaging, order info and the pole display. Shared state includes
 * _changingPanelsVisibility, global.frmDisplayClient, ds_Data, bs_Comenzi, modificareLocala and
 * localEvents.
 */
using MarketLine.Classes;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BaseLine.Classes;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using BaseLine.UserControls;

namespace MarketLine.Forms
{
  public partial class Form_MarketSell : Form
  {
    #region Designer

    /// <summary>
    /// _changingPanelsVisibility is raised at the start and lowered only as the last step,
    /// bracketing every visibility change below.
    /// </summary>
    private void ShowMainArticolePanel(Panel panelToShow)
        {
            _changingPanelsVisibility = true;

            foreach (Panel p in panel_MAIN.Controls.OfType<Panel>())
            {
                // panel_MainArticole is skipped here because it is hidden and re-shown explicitly
                // further down, after the target panel has been brought to front.
                if (p == panel_MainArticole) continue;

                p.Visible = false;
            }

            // Both main containers are hidden while their children are toggled and made visible
            // again afterwards.
            panel_MainArticole.Visible = false;
            panel_MainCautare.Visible = false;
            // The for-sale container is visible when the target is either the button view or the
            // list view; this comparison is by Name, while some lines below compare by reference.
            panel_ArticoleDeVanzare.Visible = (panelToShow.Name == panel_ArticoleButtonView.Name || panelToShow.Name == panel_ArticoleListView.Name);
            panel_ArticoleButtonView.Visible = panelToShow.Name == panel_ArticoleButtonView.Name;
            panel_ArticoleListView.Visible = panelToShow.Name == panel_ArticoleListView.Name;
            panel_ArticoleVandute.Visible = panelToShow.Name == panel_ArticoleVandute.Name;
            panel_OperatiiBonComanda.Visible = panel_ArticoleVandute == panelToShow;
            panel_TopButoaneArticoleDeVanzare.Visible = panel_ArticoleButtonView == panelToShow || panel_ArticoleListView == panelToShow;
            // The order-info strip shows for the sold-lines panel and for both for-sale views; the
            // client buttons show only when panel_Clienti is the target.
            panel_TopInformatiiComanda.Visible = panel_ArticoleVandute == panelToShow || (panelToShow.Name == panel_ArticoleButtonView.Name || panelToShow.Name == panel_ArticoleListView.Name);
            panel_TopButoaneClient.Visible = panel_Clienti == panelToShow;
            panelToShow.Visible = true;
            panelToShow.BringToFront();

            panel_MainArticole.Visible = true;
            panel_MainArticole.BringToFront();

            // Layout is suspended so the batch of button visibility changes is laid out once, on
            // the matching ResumeLayout calls.
            panel_MainCautare.SuspendLayout();
            flowLayoutPanel_ButoaneCautare.SuspendLayout();

            // Vinde is always shown in list view. In button view it shows only when selecting a
            // product does not already sell it, i.e. when sell_product_after_select is off.
            vistaButton_Vinde.Visible = (panel_ArticoleListView.Visible || (panel_ArticoleButtonView.Visible && !ConfigGlobal.sell_product_after_select));
            // The global-value checkbox needs both PoateVindeDinGlobalValoric and the sold-lines
            // view.
            vistaCheckBox_GlobalValoric.Visible = PoateVindeDinGlobalValoric() && panel_ArticoleVandute.Visible;
            vistaButton_CampCautare.Visible = panel_ArticoleVandute.Visible;
            vistaButton_CautaArticole.Visible = panel_ArticoleVandute.Visible;
            vistaButton_ReturnArticole.Visible = panel_ArticoleDeVanzare.Visible;
            // panel_MainArticole was made visible above, so the search panel is always shown at
            // this point.
            panel_MainCautare.Visible = panel_MainArticole.Visible;

            flowLayoutPanel_ButoaneCautare.ResumeLayout();
            panel_MainCautare.ResumeLayout();

            // Focus goes to the client search box when the client panel is up, otherwise to the
            // article search control.
            if (panel_Clienti.Visible)
            {
                richTextBox_CautaClient.Focus();
            }
            else
            {
                searchControl.Focus();
            }

            // Creates or re-shows the secondary window so its panel visibility matches the panels
            // just switched.
            ShowDisplayClient();

            txt_CautaArticol.PlaceHolder = panel_ArticoleVandute.Visible ? ConfigGlobal.DefaultSearchFieldDescription : "cod bare, cod articol, cod plu, denumire";

            _changingPanelsVisibility = false;
        }
    #endregion

    #region Functions
        /// <summary>
        /// Runs only when the window exists and the setting is on. Location and size are saved
        /// before closing, so ShowDisplayClient reopens the window at the same place and size. The
        /// global reference is cleared so the next show builds a new form.
        /// </summary>
        private void HideDisplayClient()
        {
            if (global.frmDisplayClient != null && BaseLine.Properties.Settings.Default.ShowDisplayClient)
            {
                BaseLine.Properties.Settings.Default.DisplayClientLocation = global.frmDisplayClient.Location;
                BaseLine.Properties.Settings.Default.DisplayClientSize = global.frmDisplayClient.Size;
                BaseLine.Properties.Settings.Default.Save();

                global.frmDisplayClient.Close();
                global.frmDisplayClient = null;
            }
        }

        /// <summary>
        /// Does nothing when the display setting is off or there is no current receipt. The form is
        /// built once, or again if disposed. It reuses the main grid's data source and event
        /// handlers so rows look the same, and its labels are data-bound to the main form's labels
        /// so their text follows automatically.
        /// </summary>
        private void ShowDisplayClient()
        {
            if (!BaseLine.Properties.Settings.Default.ShowDisplayClient || bonCurent == null)
            {
                return;
            }

            if (global.frmDisplayClient == null || global.frmDisplayClient.IsDisposed)
            {
                global.frmDisplayClient = new Form_DisplayClient();

                global.frmDisplayClient.extendedDataGridView_ArticoleVandute.AutoGenerateColumns = false;
                global.frmDisplayClient.extendedDataGridView_ArticoleVandute.RequestCustomColor += new CustomColorEventHandler(extendedDataGridView_ArticoleVandute_RequestCustomColor);
                global.frmDisplayClient.extendedDataGridView_ArticoleVandute.RowPostPaint += new DataGridViewRowPostPaintEventHandler(extendedDataGridView_ArticoleVandute_RowPostPaint);
                global.frmDisplayClient.extendedDataGridView_ArticoleVandute.CellFormatting += new DataGridViewCellFormattingEventHandler(extendedDataGridView_ArticoleVandute_CellFormatting);
                global.frmDisplayClient.extendedDataGridView_ArticoleVandute.DataSource = extendedDataGridView_ArticoleVandute.DataSource;
                // The total label is bound to bonCurent.TextCustom, so the binding captures the
                // receipt current when the form is first built.
                global.frmDisplayClient.label_TotalPlata.DataBindings.Add("Text", bonCurent.TextCustom, "Text");
                global.frmDisplayClient.lbl_Client.DataBindings.Add("Text", lbl_Client, "Text");
                global.frmDisplayClient.lbl_Incasat.DataBindings.Add("Text", label_TotalIncasari, "Text");
                global.frmDisplayClient.lbl_Rest.DataBindings.Add("Text", label_RestClient, "Text");
                global.frmDisplayClient.lbl_DenumireProdusCantar.DataBindings.Add("Text", lbl_DenumireProdusCantar, "Text");
                global.frmDisplayClient.lbl_PretUnitarProdusCantar.DataBindings.Add("Text", lbl_PretUnitarProdusCantar, "Text");
                global.frmDisplayClient.lbl_CantitateCantar.DataBindings.Add("Text", lbl_CantitateCantar, "Text");
                global.frmDisplayClient.lbl_TotalProdusCantar.DataBindings.Add("Text", lbl_TotalProdusCantar, "Text");

                // Manual start position is needed for the saved Location to take effect instead of
                // the default placement.
                global.frmDisplayClient.StartPosition = FormStartPosition.Manual;
                global.frmDisplayClient.Size = BaseLine.Properties.Settings.Default.DisplayClientSize;
                global.frmDisplayClient.Location = BaseLine.Properties.Settings.Default.DisplayClientLocation;
            }

            // The client panel shows only when the receipt's client has a non-empty name.
            global.frmDisplayClient.panel_Client.Visible = !_bon.ClientBon.Denumire.IsNullOrEmpty();

            // The paid and change panels mirror panel_Incasare, and the scale panel mirrors the
            // main form's scale panel.
            global.frmDisplayClient.panel_Incasat.Visible = panel_Incasare.Visible;
            global.frmDisplayClient.panel_Rest.Visible = panel_Incasare.Visible;
            global.frmDisplayClient.panel_CitireCantitateCantar.Visible = panel_CitireCantitateCantar.Visible;
            global.frmDisplayClient.Show();
        }

        /// <summary>
        /// Takes the sold line's DataRow from articol.Row and changes it in place. Any failed check
        /// returns without changing it. Otherwise new prices and totals are written to the row and
        /// to the current order row, then persisted. On success ds_Data changes are accepted; on a
        /// database error all pending ds_Data changes are rejected.
        /// </summary>
        private void ActualizeazaCantitate(ArticolVandut articol, int tva, decimal pret_unitar_nou, decimal pret_tva_nou, decimal cantitate_noua, string denumire, string um, string codGestiune, string denumireGestiune, string contVenituri, string categorie, string id_leg = "-1")
        {
            #region Verifica
            DataRow rDetaliu = articol.Row;
            // cantitateAdaugata is the change shown later on the pole display; for example, old 2
            // and new 5 gives 3. Client-discount lines force it to -1. It is computed before the
            // zero-quantity rewrite below, so a request for 0 keeps 0 minus the old quantity here.
            decimal cantitateVeche = decimal.Parse(rDetaliu["cantitate"].ToString());
            decimal cantitateAdaugata = cantitate_noua - cantitateVeche;
            if (rDetaliu["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT"))
                cantitateAdaugata = -1;
            // An order id of 0 means no receipt is open, so nothing is changed.
            if (_bon.IdComanda == 0)
            {
                Form_MessageBox.Show("Bonul nu este deschis.", ESVGImage.Error);
                return;
            }

            if (rDetaliu == null)
                return;

            // A negative VAT-inclusive price is silently rejected unless the line is a client
            // discount.
            if (pret_tva_nou < 0 && !rDetaliu["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT"))
                return;

            // A requested quantity of zero is never stored. If the old quantity is positive it
            // becomes -1 (a storno); if the old quantity is zero or negative it becomes 1. For
            // example, old 3 and new 0 gives -1.
            if (cantitate_noua == 0)
            {
                if (cantitate_noua < cantitateVeche)
                    cantitate_noua = -1;
                else
                    cantitate_noua = 1;
            }

            // A negative new or old quantity counts as a storno and needs the
            // InregistreazaStornari right. The request text carries the name and the quantity with
            // three decimals.
            if ((cantitate_noua < 0 || cantitateVeche < 0))
            {
                if (!globalShare.currentUser.RequestRight(EActionRights.InregistreazaStornari, string.Concat("Stornare articol ", denumire, Environment.NewLine, "Cantitate: ", cantitate_noua.ToString("N3"))))
                {
                    return;
                }
            }
            // When fractional sale is not allowed the method returns without a message of its own
            // here.
            if (!articol.PoateVindeFractionat())
            {
                return;
            }

            bool isDiscount = rDetaliu["denumire_articol"].ToString() == "DISCOUNT" || rDetaliu["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT") || rDetaliu["denumire_articol"].ToString() == "ADAOS";
            // Daca cantitatea este multa si cantitatea adaugata (adica in plus) este mai mare decat stocul => NU PERMIT
            if (articol.Cod != string.Empty && cantitate_noua > articol.Cantitate && !articol.IsAmbalajSGR && !ConfigGlobal.allow_negative_stock)
            {
                // Verificare numai daca nu este ambalaj sgr
                FbCommand verificaStoc = new FbCommand("", globalShare.GetDataConnectionServer());
                // Checked only for lines with an article code whose new quantity exceeds
                // articol.Cantitate, that are not SGR packaging, and only when negative stock is
                // disallowed. The query returns stock minus temporary reserved stock for a stocked
                // article. It excludes management units linked in ospatari_gestiuni to waiter code
                // 0.
                verificaStoc.CommandText = "SELECT (a.stoc-coalesce(a.stoc_tmp,0)) as stoc FROM articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=0 WHERE (og.cod_gestiune is null) AND a.nestocat=0 AND a.cod=@cod AND a.cod_gestiune=@cod_gestiune";
                verificaStoc.Parameters.AddWithValue("@cod", articol.Cod);
                verificaStoc.Parameters.AddWithValue("@cod_gestiune", articol.CodGestiune);
                object verificaStocResult;
                try
                {
                    verificaStoc.Connection.OpenConnection();
                    verificaStocResult = verificaStoc.ExecuteScalar();
                }
                finally
                {
                    verificaStoc.Connection.CloseConnection();
                    verificaStoc.Dispose();
                }
                // With no matching row the check is skipped. A value that fails to parse leaves
                // the stock at 0. For example, stock 4, Cantitate 2 and new 7 gives 4 - (7 - 2) =
                // -1, so the sale is refused.
                if (verificaStocResult != null)
                {
                    decimal stocResult;
                    decimal.TryParse(verificaStocResult.ToString(), out stocResult);
                    articol.Stoc = stocResult;
                    if (articol.Stoc - (cantitate_noua - articol.Cantitate) < 0)
                    {
                        Form_MessageBox.Show("Nu este permisa vanzarea pe stoc negativ." + Environment.NewLine + "Stocul actual al articolului este " + stocResult.ToString() + " " + articol.Um + ".", ESVGImage.Information);
                        return;
                    }
                }
            }

            #endregion

            #region Memoreaza Vechile Valori
            int tvaVeche = int.Parse(rDetaliu["tva"].ToString());
            decimal pretVechi = decimal.Parse(rDetaliu["pret"].ToString());
            decimal pretTvaVechi = decimal.Parse(rDetaliu["pret_tva"].ToString());
            decimal cantitateVechiLocal = decimal.Parse(rDetaliu["cantitate"].ToString());
            decimal valoareVeche = decimal.Parse(rDetaliu["valoare"].ToString());
            decimal valoareTvaVeche = decimal.Parse(rDetaliu["valoare_tva"].ToString());
            decimal totalVechi = decimal.Parse(rDetaliu["total"].ToString());
            #endregion

            #region Calculeaza noile valori
            // pret_tva is written here from the argument and overwritten below by the value
            // recomputed from the net price. The argument is used only for the negative check
            // above and this first write.
            rDetaliu["tva"] = tva;
            rDetaliu["pret_tva"] = pret_tva_nou;
            rDetaliu["cantitate"] = cantitate_noua;

            //Calculeaza TVA
            pret_tva_nou = Math.Round(pret_unitar_nou * (100 + tva) / 100, 2, MidpointRounding.AwayFromZero);

            decimal valoare_noua_tva = Math.Round(pret_tva_nou * cantitate_noua, 2, MidpointRounding.AwayFromZero);
            // The unit price is re-derived from the rounded total so price times quantity matches
            // it. Quantity 0.333 gives 3.96, then 11.89, then 3.96 again. The division never sees
            // zero because a zero quantity was replaced above.
            pret_tva_nou = Math.Round(valoare_noua_tva / cantitate_noua, 2, MidpointRounding.AwayFromZero);
            valoare_noua_tva = Math.Round(pret_tva_nou * cantitate_noua, 2, MidpointRounding.AwayFromZero);
            decimal tva_nou = Math.Round(valoare_noua_tva * tva / (tva + 100), 2, MidpointRounding.AwayFromZero);

            rDetaliu["pret"] = pret_unitar_nou;
            rDetaliu["pret_tva"] = pret_tva_nou;
            rDetaliu["total"] = valoare_noua_tva;
            rDetaliu["valoare_tva"] = tva_nou;
            rDetaliu["valoare"] = valoare_noua_tva - tva_nou;
            rDetaliu.EndEdit();
            #endregion

            #region Actualizeaza Total, Valoare si TVA in Comanda Curenta
            // VALOARE, TVA and TOTALPLATA are recomputed after the line row is ended, so the order
            // totals include the new line values.
            DataRowView currentComanda = bs_Comenzi.Current as DataRowView;

            currentComanda["valoare"] = VALOARE();
            currentComanda["valoare_tva"] = TVA();
            currentComanda["total"] = TOTALPLATA();
            currentComanda.EndEdit();
            #endregion

            #region Actualizeaza restul campurilor
            // An empty name keeps the existing one. The management unit changes only when a
            // non-empty code is given and the line has an article code.
            if (denumire != string.Empty)
            {
                rDetaliu["denumire_articol"] = denumire.Trim();
            }

            rDetaliu["um"] = um;
            if (codGestiune != string.Empty && rDetaliu["cod_articol"].ToString().Trim() != string.Empty)
            {
                rDetaliu["cod_gestiune"] = codGestiune;
                rDetaliu["denumire_gestiune"] = denumireGestiune;
            }
            if (contVenituri != string.Empty)
            {
                rDetaliu["cont_ven"] = contVenituri.Trim();
            }
            rDetaliu["categorie"] = categorie.Trim();
            #endregion

            #region Salveaza in baza de date
            // Both updates run in one transaction. On any exception, all pending ds_Data changes
            // are rejected and a rollback is attempted. FbServer is then cleared, the error is
            // shown, and the method returns before the SGR and display steps.
            FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer());
            try
            {
                cmd.Connection.OpenConnection();
                cmd.Transaction = cmd.Connection.BeginTransaction();

                cmd.CommandText = "UPDATE comenzi_detalii SET denumire_articol=@denumire_articol,um=@um,cod_gestiune=@cod_gestiune,denumire_gestiune=@denumire_gestiune,cont_ven=@cont_ven,categorie=@categorie,tva=@tva,pret=@pret,pret_tva=@pret_tva,cantitate=@cantitate,valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id";
                cmd.Parameters.Add("@denumire_articol", FbDbType.VarChar).Value = rDetaliu["denumire_articol"];
                cmd.Parameters.Add("@um", FbDbType.VarChar).Value = rDetaliu["um"];
                cmd.Parameters.Add("@cod_gestiune", FbDbType.Integer).Value = rDetaliu["cod_gestiune"];
                cmd.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = rDetaliu["denumire_gestiune"];
                cmd.Parameters.Add("@cont_ven", FbDbType.VarChar).Value = rDetaliu["cont_ven"];
                cmd.Parameters.Add("@categorie", FbDbType.VarChar).Value = rDetaliu["categorie"];
                cmd.Parameters.Add("@tva", FbDbType.Integer).Value = rDetaliu["tva"];
                cmd.Parameters.Add("@pret", FbDbType.Numeric).Value = rDetaliu["pret"];
                cmd.Parameters.Add("@pret_tva", FbDbType.Numeric).Value = rDetaliu["pret_tva"];
                cmd.Parameters.Add("@cantitate", FbDbType.Numeric).Value = rDetaliu["cantitate"];
                cmd.Parameters.Add("@valoare", FbDbType.Numeric).Value = rDetaliu["valoare"];
                cmd.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = rDetaliu["valoare_tva"];
                cmd.Parameters.Add("@total", FbDbType.Numeric).Value = rDetaliu["total"];
                cmd.Parameters.Add("@id", FbDbType.Numeric).Value = rDetaliu["id"];
                // The local-change flag and event counter are set before executing; the counter is
                // decremented again in the catch block.
                modificareLocala = true;
                localEvents += 1;
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();

                cmd.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id_comanda";
                cmd.Parameters.Add("@valoare", FbDbType.Numeric).Value = currentComanda["valoare"];
                cmd.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = currentComanda["valoare_tva"];
                cmd.Parameters.Add("@total", FbDbType.Numeric).Value = currentComanda["total"];
                cmd.Parameters.Add("@id_comanda", FbDbType.Integer).Value = currentComanda["id"];
                modificareLocala = true;
                cmd.ExecuteNonQuery();

                modificareLocala = true;
                cmd.Transaction.Commit();

                rDetaliu.EndEdit();

                // AcceptChanges after commit makes the edited rows the new baseline, so a later
                // RejectChanges will not undo this change.
                ds_Data.AcceptChanges();
            }
            catch (Exception ex)
            {
                localEvents -= 1;
                // RejectChanges reverts every pending change in ds_Data, including the line and
                // order totals edited above.
                ds_Data.RejectChanges();

                if (cmd.Transaction != null)
                {
                    try
                    {
                        cmd.Transaction.Rollback();
                    }
                    catch
                    {

                    }
                }

                globalShare.FbServer = null;
                Form_MessageBox.Show(ex.Message, ESVGImage.Information);
                return;
            }
            finally
            {
                cmd.Connection.CloseConnection();
            }
            #endregion

            #region Actualizeaza ambalaj SGR (daca este cazul)
            // A packaging line stops here. A standard article with ID above -1 gets its linked
            // packaging line updated from the edited row.
            if (articol.IsAmbalajSGR)
            {
                //Este ambalaj SGR
                return;
            }
            //Daca esta articol standard
            if (articol.ID>-1)
            {
                ActualizeazaAmbalajSGR(rDetaliu);
            }
            #endregion

            // The order information is refreshed only after a successful save.
            RefreshInformatiiComanda();

            #region Actualizeaza Customer Display
            // Se pune verificare sa nu aparem in customer display daca cantitate_noua==0 si se apasa pe un discount
            // sau se schimba pretul in 0 la un articol ce are cantitatea cantitate_noua==1.
            // Practic toate noile inregistrari in + sau -
            if (rDetaliu["denumire_articol"].ToString().StartsWith("DISCOUNT CLIENT") == false)
            {
                // Shows the name, the quantity change, the unit, and pret_tva times the change.
                // For example, going from 2 to 5 at 11.90 shows 3.000 and 35.70. The timer, if
                // present, is restarted.
                globalShare._customerDisplay.ShowText(rDetaliu["denumire_articol"].ToString(), cantitateAdaugata.ToString("N3"), rDetaliu["um"].ToString(), (decimal.Parse(rDetaliu["pret_tva"].ToString()) * cantitateAdaugata).ToString("N2"));
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Start();
                }
            }
            #endregion
        }

    #endregion
  }
}
