/*
 * Narrows the article list to rows whose name, barcode, code or PLU contains the typed search
 * text, optionally restricted to a product group and a warehouse. When nothing matches, the text
 * is read as a scale barcode; if its barcode is valid EAN-13, the search also matches its PLU and,
 * on a hit, fills the quantity box. The method resets paging before filtering and then redraws the
 * button pages or clears the tiles, depending on which view is visible. The file also opens the
 * cash-count dialog, reloads history when the date changes, and shows the current user's open
 * receipts in a popup.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using BaseLine.Forms;
using BaseLine.UserControls;
using ControlLibrary2015;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Datagrids;
using FirebirdSql.Data.FirebirdClient;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        private void FiltreazaArticole() {
            string strSearchVocabulary = (searchControl as TextBoxBase).Text.Trim();
            // Any new filter starts again from page one, so an old page index can't point past the
            // shorter list.
            firstPage = 1;
            currentPageArticole = 1;
            
            if (strSearchVocabulary == "") {
                RemoveArticoleFilter();
                ShowHideLabelNothingToShow();
                return;
            }

            SelectedArticol = null;
            string filteredSearchVocabulary = BaseLine.Classes.globalShare.GetFormatedFilter(strSearchVocabulary);
            string mySecondaryFilter = string.Empty;

            // Matches the group and its dotted subgroups: "3" matches "3" and "3.1" but not "31".
            if (codGrupa != string.Empty) {
                mySecondaryFilter = "and (cod_grupa = '" + codGrupa + "' or cod_grupa like '" + codGrupa + ".%')";
            }
            
            if (codGestiune != string.Empty) {
                mySecondaryFilter += "and cod_gestiune= '" + codGestiune + "'";
            }
            
            // Leading zeros are stripped for the barcode test only, so "0059" searches "59"; an
            // all-zero text such as "000" would strip to empty, so it is kept whole.
            bs_Articole.Filter = "(denumire like '%" + filteredSearchVocabulary + "%' or Convert(cod_bare,System.String) " +
                                 "like '%" + (filteredSearchVocabulary.TrimStart(new[] { '0' }) == "" ? filteredSearchVocabulary : filteredSearchVocabulary.TrimStart(new[] { '0' })) + "%' or cod like '%" + filteredSearchVocabulary + "%'" + 
                                 " or Convert(cod_plu,System.String) like '%" + filteredSearchVocabulary + "%') " + mySecondaryFilter;
            
            if (bs_Articole.Count == 0) {
                // Runs only when the plain search found nothing.
                var datePeCod = new BaseLine.Classes.BarCodeScales(strSearchVocabulary);

                if (Ean13.IsEan13Valid((datePeCod.BarCode))) {
                    // Joined with "or", so the earlier terms still match; the group and warehouse still apply.
                    bs_Articole.Filter = "(" + bs_Articole.Filter + " or Convert(cod_plu,System.String) like '%" + datePeCod.PluCode.Trim().TrimStart('0') + "%') " + mySecondaryFilter;
                    // The scale's quantity is read in thousandths: "01500" becomes 1.500.
                    if (bs_Articole.Count > 0)
                        txt_Cantitate.Text = (decimal.Parse(datePeCod.Cantitate) / 1000).ToString("N3");
                }
            }

            extendedDataGridView_Articole.ShowHideScrollBarHelperColumn();
            
            // The filter must be set before the page counts are recalculated.
            if (panel_ArticoleButtonView.Visible) {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
            else {
                flowLayoutPanel_Articole.Controls.Clear();
            }

            ShowHideLabelNothingToShow();
        }

        private void complexDateTimeCustom1_ValueChanged(ControlLibrary2015.DateTimePickers.ValueChangedEventArgs e)
        {
            CitesteIstoric();
        }

        private void toolStripMenuItemCustomText_Monetar_Click(object sender, EventArgs e)
        {
            Form_Monetar formMonetar = new Form_Monetar();
            formMonetar.ShowDialog(this);
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            formMonetar.Dispose();
        }

        #region Control Methods

        private void vistaButton_BonuriDeschise_Click(object sender, EventArgs e)
        {
            // Loads the current user's orders with state 'D' and table -1, newest first, into a
            // field before the popup, which is given this form, is built.
            var query = new FbCommand("", BaseLine.Classes.globalShare.GetDataConnectionServer());
            query.CommandText = "SELECT * " +
                                "FROM comenzi " +
                                "WHERE cod_ospatar=@cod_ospatar and stare_comanda='D' and cod_masa=-1 " +
                                "order by data_comanda desc";
            query.Parameters.AddWithValue("@cod_ospatar", BaseLine.Classes.globalShare.currentUser.Cod);

            dtBonuriDeschiseTemp = new DataTable();
            dtBonuriDeschiseTemp.LoadUsingDataAdapter(query);
            query.Dispose();

            PopupControl.Popup popup = new PopupControl.Popup(new UserControl_BonuriDeschise(this)) {
                AnimationDuration = 0,
                ShowingAnimation = PopupControl.PopupAnimations.None,
                DefaultDropDownDirection = ToolStripDropDownDirection.BelowLeft,
                Resizable = true
            };
            // Anchors the popup at the top-right corner of the main panel, opening down and to the
            // left.
            popup.Show(panel_MAIN, new Point(panel_MAIN.Width, 0), ToolStripDropDownDirection.BelowLeft);
        }
        #endregion

        /// <summary>
        /// Frees the designer components before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
