/*
 * Drives article search and quantity entry on a self-service sales form. It reads weight from an
 * electronic scale, filters the article binding source as the user types, and adds a matched
 * article to the order. A scale-printed EAN-13 barcode is split by BarCodeScales into a PLU code
 * and a quantity in thousandths, and that quantity becomes the sold amount. The quantity box also
 * accepts such a barcode when focus leaves it. codGrupa and codGestiune narrow every article
 * filter, and CalculeazaDetaliiAfisare sizes the paged button grid that is rebuilt after each
 * filter change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Forms;
using ControlLibrary2015.TextBoxes;
using BaseLine.UserControls;
using BaseLine.Classes;
using BaseLine.Datasets;
namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        /// <summary>
        /// Reads the scale only when its configuration is valid; otherwise a warning is shown and
        /// the quantity box is left unchanged.
        /// </summary>
        private void vistaButton_CitesteGreutateCantar_Click(object sender, EventArgs e)
        {
            if (!globalShare.CantarElectronic.IsConfigValid)
            {
                Form_MessageBox.Show("Configurati cantarul electronic.", ControlLibrary2015.Forms.ESVGImage.Attention);
                return;
            }
            decimal cantitate = globalShare.CantarElectronic.ReadWeight(0);
            txt_Cantitate.Text = cantitate.ToString("N3");
            // The weight goes into the box with three decimals, and focus returns to the search
            // control so the next scan lands there.
            searchControl.Focus();
        }
        private void richTextBox_Cauta_Enter(object sender, EventArgs e)
        {
            // Shared Enter handler for the search boxes: selecting all text lets the next
            // keystroke or scan replace it, and only the quantity box opens the virtual keyboard.
            TextBoxBase control = sender as TextBoxBase;
            control.SelectAll();
            if (control == txt_Cantitate)
            {
                Form_VirtualKeyboard.ShowKeyboard(control, Form_VirtualKeyboard.KeyboardFormat.Cantitate, Form_VirtualKeyboard.KeyboardPreferredPosition.Corner);
            }
        }

        private void richTextBox_Cauta_Leave(object sender, EventArgs e)
        {
            if ((sender as TextBoxBase).Name == txt_Cantitate.Name)
            {
                // Text that fails to parse leaves 0, which is then treated like an explicit 0 and
                // becomes 1, so "abc" ends up as one unit.
                decimal cantitate;
                decimal.TryParse(txt_Cantitate.Text.Trim(), out cantitate);
                if (cantitate == 0)
                    cantitate = 1;

                // A 13-digit value that passes the EAN-13 check is a barcode scanned into the
                // quantity box, not a real quantity.
                if (cantitate.ToString().Length == 13 && Ean13.IsEan13Valid(cantitate.ToString()))
                {
                    //exista articol cu codul de bare cantitatea
                    if (ConfigGlobal.default_search_field == "cod_bare")
                    {
                        // Looks for an exact match of the box text in the default search field;
                        // the stored value is lowercased and trimmed first.
                        var articole = ds_Data.ARTICOLE.Where(articol => articol[ConfigGlobal.default_search_field].ToString().ToLower().Trim() == txt_Cantitate.Text.Trim()).ToList();
                        // Both no match and several matches fall through to decoding the text as a
                        // scale barcode.
                        if (articole.Count() != 1)
                        {
                            BarCodeScales datePeCod = new BarCodeScales(txt_Cantitate.Text.Trim());
                            //nu exista articol cu codul de bare, de aceea verificam daca cantitatea respecta formatul pentru cod de bare de cantar, cod plu si cantitatea vanduta
                            articole = ds_Data.ARTICOLE.Where(articol => articol["cod_plu"].ToString().Trim() == datePeCod.PluCode.Trim().TrimStart('0')).ToList();
                            if (articole.Count() == 1)
                            {
                                //am gasit articolul dupa cod Plu
                                ArticolVandut articolAdaugat = ArticolVandut.FromDataRow(articole[0], false);
                                // The barcode quantity is in thousandths: a Cantitate of "01250"
                                // becomes 1.25.
                                articolAdaugat.Cantitate = decimal.Parse(datePeCod.Cantitate) / 1000;
                                // The box goes back to 1 because the scanned weight was applied to
                                // the added article, not to the next entry.
                                cantitate = 1;
                                AdaugaArticolLaComanda(articolAdaugat);
                            }
                            else
                            {
                                // Reached when the PLU matches no article or several articles.
                                Form_MessageBox.Show("Cantitatea introdusa nu este valida.", globalShare.messageBoxTitle, ControlLibrary2015.Forms.Form_MessageBox.MessageBoxButtons.OK, ControlLibrary2015.Forms.ESVGImage.Attention);
                                cantitate = 1;
                            }
                        }
                        else
                        {
                            // A single exact barcode match is added as one unit.
                            ArticolVandut articolAdaugat = ArticolVandut.FromDataRow(articole[0], false);
                            articolAdaugat.Cantitate = 1;
                            cantitate = 1;
                            AdaugaArticolLaComanda(articolAdaugat);
                        }
                    }
                    else
                    {
                        // A valid 13-digit barcode is only accepted in the quantity box when
                        // searching by barcode.
                        Form_MessageBox.Show("Cantitatea introdusa nu este valida.", globalShare.messageBoxTitle, ControlLibrary2015.Forms.Form_MessageBox.MessageBoxButtons.OK, ControlLibrary2015.Forms.ESVGImage.Attention);
                        cantitate = 1;
                    }
                }
                // Every exit path rewrites the box in N3 form, which is what the search button
                // later parses.
                txt_Cantitate.Text = string.Format("{0:N3}", cantitate);
            }
        }
        #region keyEvents
        private void richTextBox_Cauta_MouseClick(object sender, MouseEventArgs e)
        {
            (sender as TextBoxBase).SelectAll();
        }
        /// <summary>
        /// Up and Down move the selection cyclically. On a list of 5, Down at position 4 goes to 0,
        /// and Up at position 0 or below goes to 4.
        /// </summary>
        private void richTextBox_Cauta_KeyDown(object sender, KeyEventArgs e)
        {
            if (panel_ArticoleListView.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        bs_Articole.Position = bs_Articole.Position == bs_Articole.Count - 1 ? 0 : bs_Articole.Position + 1;
                        // Suppressing the key press keeps the caret of the search box from moving
                        // as well.
                        e.SuppressKeyPress = true;
                        // Returning here means the sold-items list is not also moved when both
                        // panels are visible.
                        return;
                    case Keys.Up:
                        bs_Articole.Position = bs_Articole.Position <= 0 ? bs_Articole.Count - 1 : bs_Articole.Position - 1;
                        e.SuppressKeyPress = true;
                        return;
                }
            }
            // Same cyclic navigation for the sold-items list when the article list is hidden.
            if (panel_ArticoleVandute.Visible)
            {
                switch (e.KeyCode)
            {
                case Keys.Down:
                    bs_ComenziDetalii.Position = bs_ComenziDetalii.Position == bs_ComenziDetalii.Count - 1 ? 0 : bs_ComenziDetalii.Position + 1;
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Up:
                    bs_ComenziDetalii.Position = bs_ComenziDetalii.Position <= 0 ? bs_ComenziDetalii.Count - 1 : bs_ComenziDetalii.Position - 1;
                    e.SuppressKeyPress = true;
                    break;
            }
            }
        }
        /// <summary>
        /// Rebuilds the article filter on every key release except the arrows, which KeyDown
        /// already handles.
        /// </summary>
        private void richTextBox_Cauta_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                return;
            if (panel_ArticoleListView.Visible || panel_ArticoleButtonView.Visible)
            {
                string denumire = (sender as TextBoxBase).Text.Trim();
                // Empty text or either placeholder form counts as no search, so only the group and
                // gestiune restrictions remain.
                if (denumire == "" || denumire == ConfigGlobal.DefaultSearchFieldDescription || denumire == "Introduceti " + ConfigGlobal.DefaultSearchFieldDescription)
                {
                    RemoveArticoleFilter();
                    ShowHideLabelNothingToShow();
                    return;
                }
                // Any typed text invalidates the previously selected article.
                SelectedArticol = null;
                if (denumire != string.Empty)
                {
                    // The text is passed through GetFormatedFilter before being embedded in the
                    // LIKE patterns below.
                    string denumireFormatata = globalShare.GetFormatedFilter(denumire);
                    string filter = string.Empty;
                    if (codGrupa != string.Empty)
                    {
                        // Matches the group and its subgroups by the "code." prefix: "01" matches
                        // "01" and "01.03" but not "010".
                        filter = "and (cod_grupa = '" + codGrupa + "' or cod_grupa like '" + codGrupa + ".%')";
                    }
                    if (codGestiune != string.Empty)
                    {
                        filter += "and cod_gestiune= '" + codGestiune + "'";
                    }
                    // Matches the text anywhere in the name, barcode, code or PLU, with barcode
                    // and PLU converted to strings for LIKE. Barcode text loses its leading zeros
                    // unless nothing would remain: "0059" searches "59", while "000" stays "000".
                    bs_Articole.Filter = "(denumire like '%" + denumireFormatata + "%' or Convert(cod_bare,System.String) like '%" + (denumireFormatata.TrimStart('0') == "" ? denumireFormatata : denumireFormatata.TrimStart('0')) + "%' or cod like '%" + denumireFormatata + "%' or Convert(cod_plu,System.String) like '%" + denumireFormatata + "%') " + filter;
                    // Only when nothing matches is the text tried as a scale barcode.
                    if (bs_Articole.Count == 0)
                    {
                        BarCodeScales datePeCod = new BarCodeScales(denumire);
                        if (Ean13.IsEan13Valid(datePeCod.BarCode))
                        {
                            // Widens the previous filter with an OR on the PLU. The group and
                            // gestiune conditions are repeated inside that branch so they still
                            // apply.
                            bs_Articole.Filter = "(" + bs_Articole.Filter + ") or (Convert(cod_plu,System.String) like '%" + datePeCod.PluCode.Trim().TrimStart('0') + "%' " + filter + ")";
                            if (bs_Articole.Count > 0)
                            {
                                // A PLU hit pre-fills the quantity with the barcode weight in
                                // thousandths.
                                txt_Cantitate.Text = (decimal.Parse(datePeCod.Cantitate) / 1000).ToString("N3");
                            }
                        }
                    }
                }
                else
                {
                    bs_Articole.RemoveFilter();
                    txt_Cantitate.Text = "1.000";
                }
                extendedDataGridView_Articole.ShowHideScrollBarHelperColumn();
                // The button view depends on the filtered count, so its paging is recomputed and
                // redrawn.
                if (panel_ArticoleButtonView.Visible)
                {
                    CalculeazaDetaliiAfisare();
                    AfiseazaPaginiArticole();
                    AfiseazaArticole();
                }
            }
            // Runs even when neither article panel is visible, so the label still tracks the
            // current count.
            ShowHideLabelNothingToShow();
        }

        /// <summary>
        /// Keeps only the group and gestiune restrictions joined with AND; when both are empty the
        /// filter is an empty string and every article shows.
        /// </summary>
        private void RemoveArticoleFilter()
        {
            List<string> lst = new List<string>();
            if (codGrupa != string.Empty)
            {
                lst.Add("(cod_grupa = '" + codGrupa + "' or cod_grupa like '" + codGrupa + ".%')");
            }
            if (codGestiune != string.Empty)
            {
                lst.Add("cod_gestiune= '" + codGestiune + "'");
            }
            bs_Articole.Filter = string.Join(" AND ", lst);
            if (panel_ArticoleButtonView.Visible)
            {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }
        private void ShowHideLabelNothingToShow()
        {
            if (panel_ArticoleListView.Visible)
            {
                // Removing and re-adding the label moves it into whichever article panel is
                // visible; it shows only when the binding source is empty.
                panel_ArticoleListViewSecondary.Controls.Remove(lbl_NothingToShow);
                panel_ArticoleListViewSecondary.Controls.Add(lbl_NothingToShow);
                lbl_NothingToShow.Visible = bs_Articole.Count == 0;
            }
            else
            {
                panel_ArticoleButtonView.Controls.Remove(lbl_NothingToShow);
                panel_ArticoleButtonView.Controls.Add(lbl_NothingToShow);
                lbl_NothingToShow.Visible = bs_Articole.Count == 0;
            }
            lbl_NothingToShow.BringToFront();
            // The view-mode panel is raised after the label so it stays on top of it.
            panel_ModVizualizareArticole.BringToFront();
        }

        #endregion
        #region events
        /// <summary>
        /// Search button: clears the selection and does nothing more for empty text.
        /// </summary>
        private void vistaButton_Cauta_Click(object sender, EventArgs e)
        {
            SelectedArticol = null;
            if (ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
            {
                return;
            }
            // In client mode the text must be a valid EAN-13 card code. Clients are reloaded and
            // located by cb_card; on a hit the receipt client is set and the previous search field
            // is restored.
            if (ConfigGlobal.default_search_field == "client")
            {
                if (Ean13.IsEan13Valid(txt_CautaArticol.Text.ToLower().Trim()))
                {
                    CitesteClienti(false);
                    var pozitieRow = bs_Clienti.Find("cb_card", txt_CautaArticol.Text.ToLower().Trim());
                    if (pozitieRow > -1)
                    {
                        bs_Clienti.Position = pozitieRow;
                        UpdateClientBon();
                        ConfigGlobal.default_search_field = oldSearchField;
                        CheckSearchFieldMenuItem();
                    }
                }
                // Client mode never falls through to article search, whether or not a card was
                // found.
                return;
            }
            if (panel_ArticoleVandute.Visible)
            {
                bs_Articole.Sort = ConfigGlobal.default_search_field.ToUpper(); // Mono matches the sort column by its case (DS_Data: upper)
                var searchText = txt_CautaArticol.Text.ToLower().Trim();
                // Leading zeros are dropped from barcode search text before the exact comparison.
                if (ConfigGlobal.default_search_field == "cod_bare")
                    searchText = searchText.Trim().TrimStart('0');
                var articole = ds_Data.ARTICOLE.Where(articol => articol[ConfigGlobal.default_search_field].ToString().ToLower().Trim() == searchText).ToList();
                if (articole.Count() > 0)
                {
                    if (articole.Count() == 1)
                    {
                        ArticolVandut articolAdaugat = ArticolVandut.FromDataRow(articole[0], false);
                        // The quantity comes from the quantity box, which the Leave handler keeps
                        // in N3 form.
                        articolAdaugat.Cantitate = decimal.Parse(txt_Cantitate.Text);
                        AdaugaArticolLaComanda(articolAdaugat);
                        return;
                    }
                    else
                    {
                        // Several matches open the article list so the user can pick one.
                        Form_MessageBox.Show("Mai multe articole se potrivesc." + Environment.NewLine + "Alegeti articolul corespunzator.", ControlLibrary2015.Forms.ESVGImage.Warning);
                        vistaButton_Articole.PerformClick();
                    }
                }
                else
                {
                    // With no direct match in barcode mode, the text is tried as a scale barcode,
                    // as in the quantity box.
                    if (ConfigGlobal.default_search_field == "cod_bare")
                    {
                        BarCodeScales datePeCod = new BarCodeScales(txt_CautaArticol.Text.Trim());
                        if (Ean13.IsEan13Valid(datePeCod.BarCode))
                        {
                            articole = ds_Data.ARTICOLE.Where(articol => articol["cod_plu"].ToString().Trim() == datePeCod.PluCode.Trim().TrimStart('0')).ToList();
                            if (articole.Count() == 1)
                            {
                                ArticolVandut articolAdaugat = ArticolVandut.FromDataRow(articole[0], false);
                                articolAdaugat.Cantitate = decimal.Parse(datePeCod.Cantitate) / 1000;
                                AdaugaArticolLaComanda(articolAdaugat);
                                return;
                            }
                            else if (articole.Count() > 1)
                            {
                                Form_MessageBox.Show("Mai multe articole se potrivesc." + Environment.NewLine + "Alegeti articolul corespunzator.", ControlLibrary2015.Forms.ESVGImage.Warning);
                                vistaButton_Articole.PerformClick();
                            }
                        }
                    }
                }
                // With no match at all, including a failed barcode decode, the article list is
                // opened. After several matches it was already opened above.
                if (articole.Count() == 0)
                {
                    vistaButton_Articole.PerformClick();
                }
                // The search text is reselected so the next scan replaces it.
                txt_CautaArticol.SelectAll();
                txt_CautaArticol.Focus();
                return;
            }

            // When the sold-items panel is hidden, the button only moves focus to the quantity box
            // if the filter found something.
            if (bs_Articole.Count > 0)
            {
                txt_Cantitate.Focus();
            }
        }
        #endregion

        #region Pagini
        /// <summary>
        /// Items per row is the usable width divided by item width plus a 2 px margin, with a
        /// minimum of 1. Leftover pixels are spread over the row. For 980 px usable and 120 px
        /// items: 980/122 = 8 per row, leftover 4, 4/8 = 0 extra width.
        /// </summary>
        private void CalculeazaDetaliiAfisare()
        {
            nrMaxGrupePeRand = Math.Max(1, (flowLayoutPanel_Grupe.Width - flowLayoutPanel_Grupe.Padding.Left - flowLayoutPanel_Grupe.Padding.Right) / (ConfigGlobal.SetariGeneraleGrupa.Size.Width + 2));
            widthGestiune = minimumWidthGrupa + (flowLayoutPanel_Grupe.Width - flowLayoutPanel_Grupe.Padding.Left - flowLayoutPanel_Grupe.Padding.Right - nrMaxGrupePeRand * (ConfigGlobal.SetariGeneraleGrupa.Size.Width + 2)) / nrMaxGrupePeRand;
            nrMaxArticolePeRand = Math.Max(1, (flowLayoutPanel_Articole.Width - flowLayoutPanel_Articole.Padding.Left - flowLayoutPanel_Articole.Padding.Right) / (ConfigGlobal.SetariGeneraleArticol.Size.Width + 2));
            widthArticol = minimumWidthArticol + (flowLayoutPanel_Articole.Width - flowLayoutPanel_Articole.Padding.Left - flowLayoutPanel_Articole.Padding.Right - nrMaxArticolePeRand * (ConfigGlobal.SetariGeneraleArticol.Size.Width + 2)) / nrMaxArticolePeRand;

            int heightAux = flowLayoutPanel_Articole.Padding.Top + flowLayoutPanel_Articole.Padding.Bottom;
            nrMaxArticolePeColoana = 0;
            // Counts rows while one more row plus its 2 px still fits strictly inside the height.
            // For height 500, no padding and 100 px items: 102, 204, 306 and 408 fit, while 510
            // does not, giving 4 rows.
            while (heightAux + 2 + ConfigGlobal.SetariGeneraleArticol.Size.Height < flowLayoutPanel_Articole.Height)
            {
                heightAux += (2 + ConfigGlobal.SetariGeneraleArticol.Size.Height);
                nrMaxArticolePeColoana++;
            }
            
            // Paging restarts at page 1 on every call, so each filter change returns to the first
            // page.
            nrPaginiArticole = 0;
            firstPage = 1;
            currentPageArticole = 1;
            nrMaxArticolePePagina = nrMaxArticolePeRand * nrMaxArticolePeColoana;
            if (nrMaxArticolePePagina > 0 && (bs_Articole.Count > 0))
            {
                // Pages are rounded up: 45 articles at 16 per page give 3. With zero per page or
                // no articles the count stays 0.
                nrPaginiArticole = (int)Math.Ceiling(((decimal)bs_Articole.Count / (decimal)nrMaxArticolePePagina));
            }


            // Page buttons per row use no margin, unlike groups and articles.
            nrMaxPaginiPeRand = Math.Max(1, (flowLayoutPanel_Pagini.Width - flowLayoutPanel_Pagini.Padding.Left - flowLayoutPanel_Pagini.Padding.Right) / ConfigGlobal.SetariGeneralePagina.Size.Width);

            widthPagina = ConfigGlobal.SetariGeneralePagina.Size.Width + (flowLayoutPanel_Pagini.Width - flowLayoutPanel_Pagini.Padding.Left - flowLayoutPanel_Pagini.Padding.Right - nrMaxPaginiPeRand * ConfigGlobal.SetariGeneralePagina.Size.Width) / nrMaxPaginiPeRand;
            // The count kept is two less than what fits, so 6 fitting page buttons leave 4.
            nrMaxPaginiPeRand -= 2;
        }

        #endregion
    }
}
