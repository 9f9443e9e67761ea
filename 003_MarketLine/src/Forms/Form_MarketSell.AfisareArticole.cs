/*
 * Finds an article from the search-box text and adds it to the order, and draws the paged tile
 * grids of groups, gestiuni and articles on the selling form. The search has a client-card path
 * and a fallback for barcodes that carry a PLU and a quantity. CalculeazaDetaliiAfisare turns the
 * current panel sizes into the per-row, per-column and per-page counts and tile widths the grids
 * read. AfiseazaGrupe and AfiseazaGestiuni call it themselves, while AfiseazaArticole relies on
 * counts from an earlier call. Groups form a tree of dotted codes: arboreGrupe holds the path from
 * the top, and GetSubGrupe returns the children of its last entry. The article grid keeps its
 * buttons between calls and rebinds each one to a row of bs_Articole.
 */
#region references
using ControlLibrary2015;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.Forms;
using ControlLibrary2015.RadioButtons;
using ControlLibrary2015.TextBoxes;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.UserControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
#endregion

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        #region cautare artcole cod/denumire/global valoric

        /// <summary>
        /// Returns true only when something was applied: a client set on the receipt, or one
        /// article added to the order. On false the caller keeps the typed text; on several matches
        /// the user is also warned.
        /// </summary>
        public bool CautaSiVindeArticol()
        {
            // In client mode the text is read only as a client card, and article matching is
            // skipped entirely. A miss leaves the mode on "client". A hit restores the previous
            // search field and its menu check.
            if (BaseLine.Classes.ConfigGlobal.default_search_field == "client")
            {
                if (Ean13.IsEan13Valid(txt_CautaArticol.Text.ToLower().Trim()))
                {
                    // Clients are re-read before Find so the card lookup sees current data, and
                    // Find on cb_card gives the position to select.
                    CitesteClienti(false);
                    int pozitieClient = bs_Clienti.Find("cb_card", txt_CautaArticol.Text.ToLower().Trim());
                    if (pozitieClient > -1)
                    {
                        bs_Clienti.Position = pozitieClient;
                        UpdateClientBon();
                        BaseLine.Classes.ConfigGlobal.default_search_field = oldSearchField;
                        CheckSearchFieldMenuItem();
                        return true;
                    }
                }
                return false;
            }

            bs_Articole.Sort = BaseLine.Classes.ConfigGlobal.default_search_field.ToUpper(); // Mono matches the sort column by its case (DS_Data: upper)
            string textCautat = txt_CautaArticol.Text.ToLower().Trim();
            if (BaseLine.Classes.ConfigGlobal.default_search_field == "cod_bare")
            {
                // Leading zeros are dropped from the typed code only, not from stored codes.
                // Typing "000123" matches a stored "123" but not a stored "000123".
                textCautat = textCautat.Trim().TrimStart('0');
            }

            // A linear scan over every article row, independent of the sort above. It compares the
            // chosen column exactly after lowercasing and trimming both sides.
            List<DS_Data.ARTICOLERow> articoleCautate = ds_Data.ARTICOLE.Where(articolCautat =>
           articolCautat[BaseLine.Classes.ConfigGlobal.default_search_field].ToString().ToLower().Trim() == textCautat).ToList();

            ArticolVandut articolVandut = null;

            switch (articoleCautate.Count())
            {
                // No exact barcode match: the text is tried as a scale barcode. Its PLU part,
                // stripped of leading zeros, is compared to cod_plu, which is trimmed but not
                // lowercased.
                case 0:
                    if (BaseLine.Classes.ConfigGlobal.default_search_field == "cod_bare")
                    {
                        BarCodeScales BarCode = new BarCodeScales(txt_CautaArticol.Text.Trim());
                        if (Ean13.IsEan13Valid(BarCode.BarCode))
                        {
                            articoleCautate = ds_Data.ARTICOLE.Where(articolCautat =>
                            articolCautat["cod_plu"].ToString().Trim() == BarCode.PluCode.Trim().TrimStart('0')).ToList(); 


                            if (articoleCautate.Count() == 1)
                            {
                                articolVandut = ArticolVandut.FromDataRow(articoleCautate[0], false);

                                // The barcode quantity is read in thousandths, so "01250" gives
                                // 1.25. Text that decimal.Parse rejects throws here.
                                articolVandut.Cantitate = decimal.Parse(BarCode.Cantitate) / 1000;

                                AdaugaArticolLaComanda(articolVandut);

                                return true;
                            }
                            else if (articoleCautate.Count() > 1)
                            {
                                Form_MessageBox.Show("Mai multe articole se potrivesc." + Environment.NewLine + "Alegeti articolul corespunzator.", ESVGImage.Warning);
                                return false;
                            }
                        }
                    }
                    return false;
                case 1:
                    articolVandut = ArticolVandut.FromDataRow(articoleCautate[0], false);
                    // A single match takes the quantity field as typed. decimal.Parse follows the
                    // current culture and throws on text it cannot read.
                    articolVandut.Cantitate = decimal.Parse(txt_Cantitate.Text);
                    AdaugaArticolLaComanda(articolVandut);
                    return true;
                default:
                    Form_MessageBox.Show("Mai multe articole se potrivesc."+Environment.NewLine+"Alegeti articolul corespunzator.", ESVGImage.Warning);
                    return false;
            }


        }

        #endregion cautare articole cod/denumire/global valoric

        #region mod global valoric articole

        /// <summary>
        /// Switches between the text search box and the global-value combo box, with searchControl
        /// always pointing at the one in use. Focus goes to it at the end in both directions.
        /// </summary>
        private void vistaCheckBox_GlobalValoric_CheckedChanged(object sender, EventArgs e)
        {
            if (vistaCheckBox_GlobalValoric.Checked)
            {
                CitesteArticoleGlobalValoric();
                searchControl = multiColumnComboboxEx_ArticoleGlobalValoric;
                txt_CautaArticol.Visible = false;
                vistaButton_CampCautare.Visible = false;
                vistaButton_CautaArticole.Visible = false;
                // Hiding the search buttons changes which edges of the discount button are drawn.
                // The border style is switched in each branch to match.
                vistaButton_Discount.LookAndFeel.BorderStyle = BorderStyles.Left;

                // Paging of both grids goes back to the first page, and the group path is cleared
                // so the group grid starts again at the top level.
                currentPageGrupe = 1;
                currentPageGestiuni = 1;
                arboreGrupe.Clear();

                // Only when the sold-articles panel is not already showing: the quantity goes back
                // to 1.000 and the selection is cleared before the panel is shown.
                if (!panel_ArticoleVandute.Visible)
                {
                    txt_Cantitate.Text = "1.000";
                    SelectedArticol = null;
                    ShowMainArticolePanel(panel_ArticoleVandute);
                }
            }
            else
            {
                txt_CautaArticol.Visible = true;
                vistaButton_CampCautare.Visible = true;
                vistaButton_CautaArticole.Visible = true;
                searchControl = txt_CautaArticol;
                multiColumnComboboxEx_ArticoleGlobalValoric.Visible = false;
                vistaButton_Discount.LookAndFeel.BorderStyle = BorderStyles.Top | BorderStyles.Right;
            }

            searchControl.Visible = true;
            searchControl.BringToFront();
            searchControl.Focus();
        }

        #endregion mod global valoric articole

        #region grupe gestiuni paginare

        private void CalculeazaDetaliiAfisare()
        {
            // Each tile takes its width plus a 2-pixel right margin. For a 500-wide panel and
            // 120-wide groups, 500/122 gives 4 per row. At least 2 per row are kept even when they
            // do not fit.
            nrMaxGrupePeRand = Math.Max(2, flowLayoutPanel_GrupeGestiuni.DisplayRectangle.Width / (ConfigGlobal.SetariGeneraleGrupa.Size.Width + 2));
            nrMaxGrupePeColoana = flowLayoutPanel_GrupeGestiuni.DisplayRectangle.Height / ConfigGlobal.SetariGeneraleGrupa.Size.Height;

            // Gestiuni counts use the same formula and group sizes as the group counts.
            // AfiseazaGestiuni reads the group counts anyway.
            nrMaxGestiuniPeRand = Math.Max(2, flowLayoutPanel_GrupeGestiuni.DisplayRectangle.Width / (ConfigGlobal.SetariGeneraleGrupa.Size.Width + 2));
            nrMaxGestiuniPeColoana = flowLayoutPanel_GrupeGestiuni.DisplayRectangle.Height / ConfigGlobal.SetariGeneraleGrupa.Size.Height;

            // Leftover width is spread over the tiles of a row. With 500 and 4×122 the 12 spare
            // pixels add 3 to minimumWidthGrupa. When the Max(2) floor applies, the leftover is
            // negative: a 200-wide panel gives (200-244)/2 = -22.
            widthGrupa = minimumWidthGrupa + (flowLayoutPanel_GrupeGestiuni.DisplayRectangle.Width - nrMaxGrupePeRand * (ConfigGlobal.SetariGeneraleGrupa.Size.Width + 2)) / nrMaxGrupePeRand;

            nrMaxArticolePeRand = Math.Max(1, flowLayoutPanel_Articole.DisplayRectangle.Width / (ConfigGlobal.SetariGeneraleArticol.Size.Width + 2));
            widthArticol = minimumWidthArticol + (flowLayoutPanel_Articole.DisplayRectangle.Width - nrMaxArticolePeRand * (ConfigGlobal.SetariGeneraleArticol.Size.Width + 2)) / nrMaxArticolePeRand;

            // Article rows are counted by stacking tiles plus 2 pixels of vertical margin until
            // the next would reach Height. With padding 10, tiles 60 and Height 200 the sums are
            // 72, 134, 196, giving 3 rows.
            int height = flowLayoutPanel_Articole.Padding.Top + flowLayoutPanel_Articole.Padding.Bottom;

            nrMaxArticolePeColoana = 0;
            while (height + 2 + ConfigGlobal.SetariGeneraleArticol.Size.Height < flowLayoutPanel_Articole.Height)
            {
                height += 2 + ConfigGlobal.SetariGeneraleArticol.Size.Height;
                nrMaxArticolePeColoana++;
            }

            nrTotalPaginiArticole = 0; ;
            nrMaxArticolePePagina = nrMaxArticolePeRand * nrMaxArticolePeColoana;

            // With no rows fitting or no articles the page count stays 0. Otherwise it rounds up:
            // 25 articles at 12 per page give 3 pages.
            if (nrMaxArticolePePagina > 0 && bs_Articole.Count > 0)
            {
                nrTotalPaginiArticole = (int)Math.Ceiling((decimal)bs_Articole.Count / nrMaxArticolePePagina);
            }

            nrMaxPaginiPeRand = Math.Max(1, flowLayoutPanel_Pagini.DisplayRectangle.Width / (ConfigGlobal.SetariGeneralePagina.Size.Width + 2));
            widthPagina = minimumWidthPagina + (flowLayoutPanel_Pagini.DisplayRectangle.Width - nrMaxPaginiPeRand * (ConfigGlobal.SetariGeneralePagina.Size.Width + 2)) / nrMaxPaginiPeRand;

            // Two slots come off the page-button count after widthPagina was computed from the
            // full count. With only one slot fitting, the result is -1.
            nrMaxPaginiPeRand -= 2;
        }

        private void AfiseazaGrupe()
        {
            // Recording the mode tells later handlers which kind of buttons the shared panel
            // currently holds.
            _currentGrupeGestiuniViewMode = GrupeGestiuniViewMode.Grupe;
            CalculeazaDetaliiAfisare();

            string parent_grupa = string.Empty;

            if (arboreGrupe.Count > 0)
            {
                // The last entry of arboreGrupe is the group being browsed. With an empty path the
                // top level is shown.
                parent_grupa = arboreGrupe[arboreGrupe.Count - 1].Key;
            }

            DataTable dtGrupa = GetSubGrupe(parent_grupa);

            // The subgroup table is kept in dtGrupe for code outside this method.
            dtGrupe = dtGrupa;

            // Layout is suspended while the panel is refilled and run once after all buttons are
            // added.
            flowLayoutPanel_GrupeGestiuni.SuspendLayout();
            Functions.GolestePanou(flowLayoutPanel_GrupeGestiuni, ConfigGlobal.SetariGeneraleGrupa.Font);

            BaseLine.UserControls.VistaRadioButtonGrupa btn;
            DataRow r = null;

            int j = 0, i = 0;
            Padding padding = new Padding(0, 1, 2, 1);
            // Inside a subgroup, the first page spends one slot on the "..." button. So later
            // pages start one row earlier. With 8 slots, page 1 shows "..." and rows 0–6, page 2
            // starts at row 7.
            int start = (currentPageGrupe - 1) * (nrMaxGrupePeColoana * nrMaxGrupePeRand);
            if (arboreGrupe.Count > 0)
            {
                start = Math.Max(0, start - 1);
            }
            int end = Math.Min(currentPageGrupe * (nrMaxGrupePeColoana * nrMaxGrupePeRand), dtGrupe.Rows.Count);
            // The "..." button, tagged "up", appears only on the first page of a subgroup and
            // counts toward the page's slot limit through i.
            if (arboreGrupe.Count > 0 && start == 0 && codGrupa != string.Empty)
            {
                btn = new VistaRadioButtonGrupa();
                btn.TabStop = false;
                btn.Font = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
                btn.LookAndFeel.CornerRadius = 0;

                btn.Appearance = Appearance.Button;
                btn.AutoSize = false;

                btn.Size = new System.Drawing.Size(widthGrupa, ConfigGlobal.SetariGeneraleGrupa.Size.Height);
                btn.ForeColor = System.Drawing.Color.Black;
                btn.Margin = padding;
                btn.Padding = new Padding(2);

                btn.Tag = "up";
                btn.Text = "...";
                btn.vistaButton_Proprietati.Visible = false;

                btn.Cursor = Cursors.Hand;
                btn.Click += radioBtnGrupa_Click;

                flowLayoutPanel_GrupeGestiuni.Controls.Add(btn);

                i++;
                j++;
            }

            for (int index = start; index < end; index++)
            {
                // The slot limit, not end, caps each page. On page 2 with 8 slots end is 16, but
                // only rows 7–14 are drawn.
                if (i == nrMaxGrupePeColoana * nrMaxGrupePeRand)
                {
                    break;
                }

                r = dtGrupa.Rows[index];

                btn = new VistaRadioButtonGrupa();
                btn.TabStop = false;
                btn.Font = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Font;
                btn.LookAndFeel.CornerRadius = 0;
                btn.LookAndFeel.ButtonColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ButtonColor;
                btn.LookAndFeel.PreventFocus = true;
                btn.ForeColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ForeColor;
                btn.TextGlow.OutLineColor = Color.Black;

                btn.Appearance = Appearance.Button;
                btn.AutoSize = false;

                btn.Size = new System.Drawing.Size(widthGrupa, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height);
                btn.Margin = padding;
                btn.Padding = new Padding(2);

                btn.Tag = r["cod"].ToString();

                btn.Text = r["denumire"].ToString().Trim();
                btn.TextCustom.Text = Environment.NewLine + r["nr_articole"].ToString();

                btn.Cursor = Cursors.Hand;
                // Marks the button of the current group, comparing trimmed codes.
                btn.Checked = r["cod"].ToString().Trim() == this.codGrupa.Trim();

                btn.BackgroundImage = ControlLibrary2015.Functions.ImageFromByte(r["imagine"]);
                btn.Click += radioBtnGrupa_Click;

                flowLayoutPanel_GrupeGestiuni.Controls.Add(btn);

                i++;
                j++;

                if (j >= nrMaxGrupePeRand)
                {
                    j = 0;
                }

                // Per-row colors from the data override the configured defaults. Any exception is
                // swallowed, so the button keeps whatever colors were set before the failure.
                try
                {
                    if (!r["buttoncolor"].IsNullOrEmpty())
                    {
                        btn.LookAndFeel.ButtonColor = Color.FromName(r["buttoncolor"].ToString());
                    }

                    if (!r["forecolor"].IsNullOrEmpty())
                    {
                        btn.ForeColor = Color.FromName(r["forecolor"].ToString());
                    }
                }
                catch { }
            }

            flowLayoutPanel_GrupeGestiuni.ResumeLayout();
            flowLayoutPanel_GrupeGestiuni.PerformLayout();
        }

        DataTable GetSubGrupe(string codGrupa)
        {
            // Group codes form a tree with '.' as separator. This keeps the direct children of
            // codGrupa plus the parent row itself. For "01", the code "01.02" is kept and
            // "01.02.03" is not. At top level, codes with no '.' after their first character are
            // kept, so "01" stays and "01.02" goes. The rows come out ordered by prioritate; with
            // no group the table is empty.
            DataTable rslt = ds_Data.Tables["ARTICOLE_GRUPE"].Clone();
            ds_Data.Tables["ARTICOLE_GRUPE"].AsEnumerable()
                .Where(grupa => (codGrupa == string.Empty ? true : grupa["COD"].ToString().StartsWith(codGrupa))
                    && (codGrupa == string.Empty ? true : grupa["COD"].ToString().Contains(".") || grupa["COD"].ToString().Trim() == codGrupa)
                    && (!grupa["COD"].ToString().Remove(0, Math.Min(codGrupa.Length + 1, grupa["COD"].ToString().Length)).Contains(".")))
                .OrderBy(p => p["prioritate"]).CopyToDataTable(rslt, LoadOption.OverwriteChanges);

            // The filter also lets the parent row through. It is deleted here, and AcceptChanges
            // then removes it from Rows. Without that, the deleted row would still be counted in
            // Rows.Count, and reading its fields during paging would throw.
            if (codGrupa != string.Empty)
            {
                foreach (DataRow r in rslt.Rows)
                {
                    if (r["cod"].ToString().Trim() == codGrupa)
                    {
                        r.Delete();
                        break;
                    }
                }

                rslt.AcceptChanges();
            }

            return rslt;
        }

        /// <summary>
        /// Fills the shared panel with one radio button per gestiuni row, paged with the group
        /// counts. The current one is checked by exact, untrimmed comparison of cod_gestiune.
        /// </summary>
        private void AfiseazaGestiuni()
        {
            _currentGrupeGestiuniViewMode = GrupeGestiuniViewMode.Gestiuni;
            CalculeazaDetaliiAfisare();
            flowLayoutPanel_GrupeGestiuni.SuspendLayout();
            flowLayoutPanel_GrupeGestiuni.Controls.Clear();

            Padding padding = new Padding(0, 1, 2, 1);

            VistaRadioButton btn;
            DataRow r = null;

            int j = 0;


            // Same paging as the group grid, but with no "..." slot, so pages start at plain
            // multiples of the page size.
            int start = (currentPageGestiuni - 1) * (nrMaxGrupePeColoana * nrMaxGrupePeRand);
            int end = Math.Min(currentPageGestiuni * (nrMaxGrupePeColoana * nrMaxGrupePeRand), ds_Data.GESTIUNI_SETARI.Rows.Count);

            int numarColoanei = 0;

            for (int index = start; index < end; index++)
            {
                if (j == nrMaxGrupePeColoana * nrMaxGrupePeRand)
                {
                    break;
                }

                r = ds_Data.GESTIUNI_SETARI.Rows[index];

                btn = new VistaRadioButton();
                btn.TabStop = false;
                btn.Font = ConfigGlobal.SetariGeneraleGrupa.Font;
                btn.LookAndFeel.CornerRadius = 0;
                btn.LookAndFeel.ButtonColor = ConfigGlobal.SetariGeneraleGrupa.ButtonColor;
                btn.ForeColor = ConfigGlobal.SetariGeneraleGrupa.ForeColor;
                btn.TextGlow.OutLineColor = Color.Black;
                btn.Appearance = Appearance.Button;
                btn.AutoSize = false;

                btn.Size = new System.Drawing.Size(widthGrupa, ConfigGlobal.SetariGeneraleGrupa.Size.Height);
                btn.Margin = padding;
                btn.Padding = new Padding(2);
                btn.Tag = r["cod_gestiune"].ToString();

                btn.Text = r["denumire_gestiune"].ToString().Trim();

                btn.Cursor = Cursors.Hand;
                btn.Checked = (string)btn.Tag == this.codGestiune;
                btn.Click += radioBtnGestiune_Click;

                flowLayoutPanel_GrupeGestiuni.Controls.Add(btn);

                j++;
                numarColoanei++;

                if (numarColoanei >= nrMaxGrupePeRand)
                {
                    numarColoanei = 0;
                }
            }

            flowLayoutPanel_GrupeGestiuni.ResumeLayout();
            flowLayoutPanel_GrupeGestiuni.PerformLayout();
        }

        /// <summary>
        /// Existing buttons are reused between calls: only missing ones are created and extra ones
        /// removed, then each is rebound to the row at start+index. Size is set only when a button
        /// is created.
        /// </summary>
        private void AfiseazaArticole()
        {
            _selectedArticol = null;
            ShowHideLabelNothingToShow();

            if (bs_Articole.Count == 0)
            {
                flowLayoutPanel_Articole.Controls.Clear();
                return;
            }

            // After a resize all buttons are dropped so they are rebuilt at the new widthArticol.
            // Reused buttons would keep their old size.
            if (formHasResized)
            {
                formHasResized = false;
                flowLayoutPanel_Articole.Controls.Clear();
            }

            VistaButtonArticol btn;
            DataRowView r = null;
            ArticolVandut articol_src = null;
            Padding padding = new Padding(0, 1, 2, 1);

            int start = (currentPageArticole - 1) * nrMaxArticolePePagina;
            int end = Math.Min(currentPageArticole * nrMaxArticolePePagina, bs_Articole.Count);

            // A page past the end clamps start to end, so diff is 0 and every button is removed.
            // With 20 articles, 12 per page and page 3, start 24 becomes 20.
            start = Math.Min(start, end);
            int diff = end - start;

            if (diff > flowLayoutPanel_Articole.Controls.Count)
            {
                Control[] controale = new Control[diff - flowLayoutPanel_Articole.Controls.Count];
                int j = 0;

                for (int index = flowLayoutPanel_Articole.Controls.Count; index < diff; index++)
                {
                    btn = new VistaButtonArticol();

                    btn.TabStop = false;

                    btn.Font = ConfigGlobal.SetariGeneraleArticol.Font;
                    btn.TextAlign = ContentAlignment.TopLeft;
                    btn.Margin = padding;
                    btn.Size = new System.Drawing.Size(widthArticol, ConfigGlobal.SetariGeneraleArticol.Size.Height);
                    btn.LookAndFeel.CornerRadius = 0;
                    btn.LookAndFeel.ButtonColor = ConfigGlobal.SetariGeneraleArticol.ButtonColor;
                    btn.ForeColor = ConfigGlobal.SetariGeneraleArticol.ForeColor;

                    btn.Cursor = Cursors.Hand;
                    btn.Click += radioBtnArticol_Click;

                    btn.GetInfoArticolRequest +=RadioBtnArticol_GetInfoArticolRequest;
                   
                    controale[j++] = btn;
                }

                // The panel stays hidden while the new buttons are added, and is shown again at
                // the end of the method.
                flowLayoutPanel_Articole.Visible = false;

                flowLayoutPanel_Articole.WrapContents = false;
                flowLayoutPanel_Articole.Controls.AddRange(controale.ToArray());
                flowLayoutPanel_Articole.WrapContents = true;
            }
            else
            {
                while (flowLayoutPanel_Articole.Controls.Count > diff)
                {
                    flowLayoutPanel_Articole.Controls.RemoveAt(flowLayoutPanel_Articole.Controls.Count - 1);
                }
            }

            for (int index = 0; index < flowLayoutPanel_Articole.Controls.Count; index++)
            {
                btn = flowLayoutPanel_Articole.Controls[index] as VistaButtonArticol;

                try
                {
                    // If reading the row fails, the method returns at once. Buttons not yet
                    // rebound keep their previous articles.
                    r = bs_Articole[start + index] as DataRowView;
                }
                catch
                {
                    return;
                }

                // Each tile gets a fresh ArticolVandut built from its row, with the row kept for
                // later use.
                articol_src = new ArticolVandut(r["cod"].ToString(), r["denumire"].ToString().Trim());
                articol_src.Row = r.Row;
                articol_src.CodGestiune = r["cod_gestiune"].ToString();
                articol_src.DenumireGestiune = r["denumire_gestiune"].ToString();
                articol_src.CodGrupa = r["cod_grupa"].ToString().Trim();

                articol_src.Tva = Convert.ToInt32(r["tva"]);

                // Prices are rounded to 4 decimals away from zero, so 1.23455 becomes 1.2346.
                articol_src.Pret = Math.Round(Decimal.Parse(r["pret"].ToString()), 4, MidpointRounding.AwayFromZero);
                articol_src.Pret_TVA = Math.Round(Decimal.Parse(r["pret_tva"].ToString()), 4, MidpointRounding.AwayFromZero);

                articol_src.Stoc = Decimal.Parse(r["stoc"].ToString());

                articol_src.Um = r["um"].ToString().Trim();
                articol_src.DenumireTip = r["den_tip"].ToString().Trim();

                articol_src.ContVenituri = r["cont_ven"].ToString().Trim();
                articol_src.ContCheltuieli =r["cont_che"].ToString().Trim();


                // The tile itself carries a quantity of 0 and no specifications.
                articol_src.Cantitate = 0;
                articol_src.Nestocat = r["nestocat"].ParseBoolObject();
                articol_src.Produs = r["produs"].ParseBoolObject();
                articol_src.Specificatii = string.Empty;
                articol_src.Categorie = r["categorie"].ToString();
                articol_src.Cod_SGR = r["cod_sgr"].ToString(); 

                btn.Articol = articol_src;

                // setam culorile introduse in baza de date
                // info pe labelul de gestiune
                if (BaseLine.Classes.ConfigGlobal.show_gestiune)
                {
                    btn.TextCustom.ForeColor = Color.LightYellow;
                    btn.TextCustom.Text = articol_src.DenumireGestiune;
                    btn.TextCustom.Font = btn.Font;
                }

                // Colors are reset to the defaults first because buttons are reused. Otherwise a
                // previous article's custom colors would carry over. The info button takes the
                // default color before any row override.
                btn.ForeColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleArticol.ForeColor;
                btn.LookAndFeel.ButtonColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleArticol.ButtonColor;
                btn.vistaButton_Info.LookAndFeel.ButtonColor = btn.LookAndFeel.ButtonColor;

                try
                {
                    if (!r["buttoncolor"].IsNullOrEmpty())
                    {
                        btn.LookAndFeel.ButtonColor = Color.FromName(r["buttoncolor"].ToString());
                    }

                    if (!r["forecolor"].IsNullOrEmpty())
                    {
                        btn.ForeColor = Color.FromName(r["forecolor"].ToString());
                    }
                }
                catch { }

                // setam imaginea
                try
                {
                    if(!r["imagine"].IsNullOrDBNull())
                    {
                        btn.BackgroundImage = ControlLibrary2015.Functions.ImageFromByte(r["imagine"]);
                        
                    }
                    else
                    {
                        // Clearing the image matters for the same reason: a reused button would
                        // otherwise keep the last article's picture.
                        btn.BackgroundImage = null;
                        btn.LookAndFeel.DrawButtonColor = true;
                    }
                }
                catch { }
            }

            flowLayoutPanel_Articole.ResumeLayout();
            
            // After a rebind the view scrolls back to the top.
            this.flowLayoutPanel_Articole.VerticalScroll.Value = 0;

            flowLayoutPanel_Articole.Visible = true;
        }

        /// <summary>
        /// When an article button asks for its info, it is first given the client of the current
        /// receipt.
        /// </summary>
        private void RadioBtnArticol_GetInfoArticolRequest(object sender, EventArgs e)
        {
            (sender as VistaButtonArticol).Client = _bon.ClientBon;
        }
        #endregion grupe gestiuni paginare
    }
}
