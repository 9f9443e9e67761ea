/*
 * Builds and drives the paging and selection controls of the sale form for articles, product
 * groups and stock locations (gestiuni). AfiseazaPaginiArticole rebuilds the strip of page-number
 * radio buttons from the shared fields firstPage, currentPageArticole, nrMaxPaginiPeRand and
 * nrTotalPaginiArticole. The click handlers change those fields and then redraw the strip and the
 * articles. Group clicks keep a breadcrumb path in arboreGrupe and nivelArbore, and any change of
 * group or gestiune reloads articles through CitesteArticoleFirebird before the search or the page
 * display is rerun. Other handlers switch between button and list views and move a chosen quantity
 * into the current order.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using BaseLine;
using System.Drawing.Drawing2D;
using BaseLine.Classes;
using BaseLine.UserControls;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.RadioButtons;
using ControlLibrary2015.SVG;
using System.Drawing.Text;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        #region Articole
        void AfiseazaPaginiArticole()
        {
            // Refreshes the layout values, such as widthPagina and the page counts, before the
            // strip is sized from them.
            CalculeazaDetaliiAfisare();

            VistaRadioButton pagina;

            int        index       = 0;
            Padding    margin      = new Padding(0, 1, 2, 1);
            // firstPage is 1-based, so start is the 0-based index of the first visible page. With
            // firstPage 6, 5 per row and 12 pages in total, the loop runs i = 5..9, which is pages
            // 6 to 10.
            int        start       = firstPage - 1;
            int        end         = Math.Min(start + nrMaxPaginiPeRand, nrTotalPaginiArticole);

            // Suspending layout while the panel is emptied and refilled avoids a relayout for
            // every added control. ResumeLayout and PerformLayout at the end apply everything at
            // once.
            flowLayoutPanel_Pagini.SuspendLayout();
            Functions.GolestePanou(flowLayoutPanel_Pagini, ConfigGlobal.SetariGeneralePagina.Font);

            for (int i = start; i < end; i++)
            {
                // end is already capped at nrMaxPaginiPeRand pages, so this break is a second
                // limit on the count.
                if (index == nrMaxPaginiPeRand) break;

                // Each page button shows its 1-based number, zero-padded to the digit count of the
                // total. With 12 pages, page 8 shows "08", and
                // vistaRadioButton_PaginaArticole_Click parses that back to 8.
                pagina = new VistaRadioButton
                {
                    TabStop = false, 
                    LookAndFeel =
                    {
                        CornerRadius = 0
                    },
                    ForeColor = Color.Black,
                    Font = ConfigGlobal.SetariGeneralePagina.Font,
                    Text = (i + 1).ToString("D" + nrTotalPaginiArticole.ToString().Length),
                    Size = new Size(widthPagina, ConfigGlobal.SetariGeneralePagina.Size.Height),
                    Margin = margin,
                    Cursor = Cursors.Hand
                };

                pagina.Click += vistaRadioButton_PaginaArticole_Click;
                flowLayoutPanel_Pagini.Controls.Add(pagina);
                index++;
            }
            
            // The selector for the current page sits at offset currentPageArticole - firstPage in
            // the strip. This offset is only valid while the current page lies inside the visible
            // window.
            if (flowLayoutPanel_Pagini.Controls.Count >= 1)
            {
                ((VistaRadioButton) flowLayoutPanel_Pagini.Controls[currentPageArticole - firstPage]).Checked = true;

                Label spacer = null;

                // Width left over after the page buttons, each widthPagina plus its 2-pixel right
                // margin, and the two arrow buttons. With width 500, widthPagina 40 and 5 pages,
                // this gives 500 - 210 - 82 - 2 = 206. The spacer fills that gap so the arrows sit
                // after it.
                int spaceBetween = flowLayoutPanel_Pagini.DisplayRectangle.Width - (index * (widthPagina + 2)) - (2 * widthPagina + 2) - 2;
                if (spaceBetween > 0)
                {
                    spacer = new Label
                        {
                            AutoSize = false, 
                            Margin = new Padding(1),
                            Size = new Size(spaceBetween, ConfigGlobal.SetariGeneralePagina.Size.Height), 
                            Text = ""
                        };
                    flowLayoutPanel_Pagini.Controls.Add(spacer);
                }

                // The back and forward arrows step one page at a time through
                // vistaButton_PaginaArticoleBack_Click and
                // vistaButton_PaginaArticoleForward_Click.
                VistaButton vistaButton_PaginaArticoleBack = new VistaButton
                {
                    TabStop = false,
                    Font = new Font("Arial", 8.25f, FontStyle.Bold),
                    LookAndFeel =
                    {
                        CornerRadius = 0,
                        PreventFocus = true,
                        BorderColor = Color.Gray,
                        DrawHoverEffect = true
                    },
                    AutoSize = false, 
                    Size = new Size(widthPagina - 2, ConfigGlobal.SetariGeneralePagina.Size.Height),
                    Margin = margin,
                    ForeColor = Color.Black,
                    Tag = "<<",
                    Text = "",
                    Image = Properties.Resources.chevron_left,
                    ImageAlign = ContentAlignment.MiddleCenter,
                    ImageSize = new Size(24, 18),
                    Cursor = Cursors.Hand
                };
                vistaButton_PaginaArticoleBack.Click += vistaButton_PaginaArticoleBack_Click;
                flowLayoutPanel_Pagini.Controls.Add(vistaButton_PaginaArticoleBack);
                
                VistaButton vistaButton_PaginaArticoleForward = new VistaButton
                {
                    TabStop = false,
                    Font = new Font("Arial", 8.25f, FontStyle.Bold),
                    LookAndFeel =
                    {
                        CornerRadius = 0,
                        PreventFocus = true
                    },
                    AutoSize = false, 
                    Size = new Size(widthPagina - 2, ConfigGlobal.SetariGeneralePagina.Size.Height),
                    Margin = margin,
                    ForeColor = Color.Black,
                    Image = Properties.Resources.chevron_right,
                    ImageAlign = ContentAlignment.MiddleCenter,
                    ImageSize = new Size(24, 18),
                    Cursor = Cursors.Hand
                };
                vistaButton_PaginaArticoleForward.Click += vistaButton_PaginaArticoleForward_Click;
                flowLayoutPanel_Pagini.Controls.Add(vistaButton_PaginaArticoleForward);
            }
            flowLayoutPanel_Pagini.ResumeLayout();
            flowLayoutPanel_Pagini.PerformLayout();
        }
        #endregion
        #region ActionsClick
        #region vistaButton_ButtonView_CheckedChanged
        private void vistaButton_ButtonView_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the toggle while _loading is set, so setting the control's state during form
            // setup does not switch views.
            if (_loading) return;

            // Toggles between the two article views. The current mode decides the direction, not
            // the button's checked state.
            if (_currentArticoleViewMode == ArticoleViewMode.ListView) // from list view to button view
            {
                _currentArticoleViewMode = ArticoleViewMode.ButtonView;
                ((SVGImage) vistaButton_ChangeViewArticole.SVGImage).SVGPath = "MarketLine.Resources.SVG.fa_grid.svg";
                ShowMainArticolePanel(panel_ArticoleButtonView);
                panel_ControlsButtonViewArticole.BringToFront();
                CalculeazaDetaliiAfisare();

                // Redraws the navigation for whichever of groups or gestiuni is active, because
                // that panel is shown only in button view.
                switch (_currentGrupeGestiuniViewMode)
                {
                    case GrupeGestiuniViewMode.Grupe:
                        AfiseazaGrupe();
                        break;
                    case GrupeGestiuniViewMode.Gestiuni:
                        AfiseazaGestiuni();
                        break;
                }
                // Article buttons and pages are built only the first time, when the panel is still
                // empty. The search click that follows then applies any search text.
                if (flowLayoutPanel_Articole.Controls.Count == 0)
                {
                    AfiseazaPaginiArticole();
                    AfiseazaArticole();
                }
                vistaButton_CautaArticole.PerformClick();
            }
            else // from button view to list view
            {
                _currentArticoleViewMode = ArticoleViewMode.ListView;
                ((SVGImage) vistaButton_ChangeViewArticole.SVGImage).SVGPath = "MarketLine.Resources.SVG.fa_grip_dots.svg";
                ShowMainArticolePanel(panel_ArticoleListView);
                panel_ControlsListViewArticole.BringToFront();

                // The list view loads from the database only when the ARTICOLE table is empty. It
                // first takes the group code from the row currently selected in bs_ArticoleGrupe.
                if (ds_Data.ARTICOLE.Count == 0)
                {
                    DataRowView grupa = bs_ArticoleGrupe.Current as DataRowView;
                    if (grupa != null) codGrupa = grupa["cod"].ToString().Trim();
                    CitesteArticoleFirebird(true);
                }
            }
            panel_ControlsButtonViewArticole.Visible = (_currentArticoleViewMode == ArticoleViewMode.ButtonView);
            panel_ControlsListViewArticole.Visible   = (_currentArticoleViewMode == ArticoleViewMode.ListView);

            // The group and gestiune navigation panel is visible exactly when button view is
            // active.
            panel_ButoaneNavigareGrupeGestiuni.Visible = panel_ControlsButtonViewArticole.Visible;

            searchControl.Focus();

            ShowHideLabelNothingToShow();
        }
        #endregion 
        #region vistaButton_Vinde_Click
        private void vistaButton_Vinde_Click(object sender, EventArgs e)
        {
            // In button view the quantity applies to the selected article button. Nothing happens
            // if no button is selected or the quantity text does not parse as a decimal.
            if (_currentArticoleViewMode == ArticoleViewMode.ButtonView)
            {
                if (SelectedArticol == null) return;
                decimal cantitateVanduta;
                if (!decimal.TryParse(txt_Cantitate.Text, out cantitateVanduta)) return;

                SelectedArticol.Articol.Specificatii = "";
                SelectedArticol.Articol.Cantitate    = cantitateVanduta;
                AdaugaArticolLaComanda(SelectedArticol.Articol);
                // Clearing the selection after the add means a second click adds nothing until
                // another article is chosen.
                SelectedArticol                = null;
            }
            else
            {
                // _alreadyAdded is a one-shot flag. When it is set, this click only clears it and
                // adds nothing.
                if (_alreadyAdded)
                {
                    _alreadyAdded = false;
                    return;
                }
                DataRowView current = bs_Articole.Current as DataRowView;
                if (current != null)
                {
                    decimal cantitateVanduta;
                    if (!decimal.TryParse(txt_Cantitate.Text, out cantitateVanduta)) return;
                    // Builds the sold item from the list row currently selected in bs_Articole,
                    // then overrides its quantity with the typed value.
                    ArticolVandut articolVandut = ArticolVandut.FromDataRow(current.Row, false);
                    articolVandut.Cantitate = cantitateVanduta;
                    AdaugaArticolLaComanda(articolVandut);
                }
            }
        }
        #endregion
        #region radioBtnGrupa_Click
        private void radioBtnGrupa_Click(object sender, EventArgs e)
        {
            VistaRadioButton pagina = sender as VistaRadioButton;
            // Reacts only when the radio button ends up checked, so clicks that uncheck it are
            // ignored.
            if (!pagina.Checked) return;

            Functions.GolestePanou(flowLayoutPanel_Pagini, ConfigGlobal.SetariGeneralePagina.Font);

            // Se verifica daca este sub grupa corespondenta butonului apasat
            codGrupa = pagina.Tag.ToString().Trim();
            string grupa = pagina.Text.Trim();

            // Select current
            int position = bs_ArticoleGrupe.Find("cod", codGrupa);
            if (position > -1) bs_ArticoleGrupe.Position = position;

            // arboreGrupe is the breadcrumb of (code, name) pairs from the top down, and
            // nivelArbore is the current depth.
            switch (codGrupa)
            {
                case "":
                    nivelArbore = 0;
                    arboreGrupe.Clear();
                    break;
                // Going up drops the last breadcrumb entry and makes the new last entry the active
                // group. From the path [(G1, A), (G2, B)], this leaves [(G1, A)] with codGrupa
                // "G1"; an empty path gives codGrupa "".
                case "up":
                    nivelArbore--;
                    if (arboreGrupe.Count > 0)
                        arboreGrupe.RemoveAt(arboreGrupe.Count - 1);
                    codGrupa = arboreGrupe.Count > 0 ? arboreGrupe.Last().Key : string.Empty;
                    AfiseazaGrupe();
                    break;
                default:
                    DataTable aux = GetSubGrupe(codGrupa);
                    // When the path already ends at this depth with a different code, that sibling
                    // is removed so the clicked group can take its place.
                    int nivelMaxim = arboreGrupe.Count - 1;
                    if (nivelMaxim == nivelArbore && arboreGrupe[nivelArbore].Key != codGrupa)
                        arboreGrupe.RemoveAt(nivelArbore);

                    // The view descends only into groups that have subgroups. A group without
                    // subgroups is selected but not added to the path, so the group buttons stay
                    // as they are.
                    if (aux.Rows.Count >= 1)
                    {
                        nivelArbore++;
                        currentPageGrupe = 1;
                        arboreGrupe.Add(new KeyValuePair<string, string>(codGrupa, grupa));
                        AfiseazaGrupe();
                    }
                    break;
            }

            // Rebuilds the breadcrumb caption from scratch: each path name followed by " \ ".
            vistaRadioButton_ViewGrupa.Text            = @"Grupa";
            vistaRadioButton_ViewGrupa.TextCustom.Text = "";
            foreach (var k in arboreGrupe)
            {
                vistaRadioButton_ViewGrupa.TextCustom.Text += k.Value + @" \ ";
            }
            if (arboreGrupe.Count == 0)
            {
                // With an empty path, the caption shows "Toate grupele" for the all-groups button,
                // or else the clicked group's name.
                vistaRadioButton_ViewGrupa.TextCustom.Text += codGrupa == string.Empty ? "Toate grupele" : grupa;
            }
            else
            {
                grupa = pagina.Text.Trim();
                // A clicked leaf group is not in the path, so its name is appended after the path
                // names.
                if (arboreGrupe.Last().Key != codGrupa)
                {
                    vistaRadioButton_ViewGrupa.TextCustom.Text += pagina.Text.Trim() + @" \ ";
                }
            }
            // Passes the breadcrumb through VFP.RIGHT with a length of 34 before display.
            vistaRadioButton_ViewGrupa.TextCustom.Text = VFP.RIGHT(vistaRadioButton_ViewGrupa.TextCustom.Text, 34);
            CitesteArticoleFirebird(false);
            // With search text present, the reloaded articles are filtered. Otherwise the page
            // strip and article buttons are rebuilt from the current paging fields.
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
                FiltreazaArticole();
            else
            {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }
        #endregion
        #region vistaButton_PaginaGrupaBack_Click
        private void vistaButton_PaginaGrupaBack_Click(object sender, EventArgs e)
        {
            if (currentPageGrupe > 1)
            {
                currentPageGrupe = Math.Max(currentPageGrupe - 1, 1);
                AfiseazaGrupe();
            }
        }
        #endregion
        #region vistaButton_PaginaGrupaForward_Click
        private void vistaButton_PaginaGrupaForward_Click(object sender, EventArgs e)
        {
            // Here a page holds one group fewer than the grid has cells. With 3 columns and 4 rows
            // that is 11, and 23 groups give ceil(23 / 11) = 3 pages.
            int nrMaxGrupePeBtn = nrMaxGrupePeColoana * nrMaxGrupePeRand - 1;
            // The decimal division keeps the remainder, so Math.Ceiling counts a partly filled
            // last page.
            int nrTotal = (int)Math.Ceiling((decimal)dtGrupe.Rows.Count / nrMaxGrupePeBtn);
            if (currentPageGrupe < nrTotal)
            {
                currentPageGrupe = Math.Min(currentPageGrupe + 1, nrTotal);
                AfiseazaGrupe();
            }
        }
        #endregion
        #region GoBackOnePageGrupe
        private void GoBackOnePageGrupe()
        {
            if (currentPageGrupe > 1)
            {
                currentPageGrupe = Math.Max(currentPageGrupe - 1, 1);
                AfiseazaGrupe();
            }
        }
        #endregion
        #region GoForwardOnePageGrupe
        private void GoForwardOnePageGrupe()
        {
            // Unlike the forward button, this helper counts every grid cell as a group slot. With
            // 12 cells, 23 groups give 2 pages.
            int nrMaxGrupePeVedere = nrMaxGrupePeColoana * nrMaxGrupePeRand;
            int nrTotal = (int)Math.Ceiling((decimal)dtGrupe.Rows.Count / nrMaxGrupePeVedere);
            if (currentPageGrupe < nrTotal)
            {
                currentPageGrupe = Math.Min(currentPageGrupe + 1, nrTotal);
                AfiseazaGrupe();
            }
        }
        #endregion


        #region radioBtnGestiune_Click
        private void radioBtnGestiune_Click(object sender, EventArgs e)
        {
            VistaRadioButton pagina = sender as VistaRadioButton;
            if (!pagina.Checked) return;
            // The button's Tag holds the gestiune code. The matching settings row is made current
            // so its name can be shown.
            codGestiune = pagina.Tag.ToString().Trim();
            // Select current
            int position = bs_GestiuniSetari.Find("cod_gestiune", codGestiune);
            if (position > -1) bs_GestiuniSetari.Position = position;

            // Assumes the settings row is found. If Find returns -1, Current is whatever row was
            // already current.
            vistaRadioButton_ViewGestiune.TextCustom.Text = (bs_GestiuniSetari.Current as DataRowView)["denumire_gestiune"].ToString().Trim();
            CitesteArticoleFirebird(false);
            
            // Unlike the group handler, an active search is rerun through the search button's
            // click rather than FiltreazaArticole.
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
                vistaButton_CautaArticole.PerformClick();
            else
            {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }
        #endregion
        #region vistaButton_PaginaGestiuniBack_Click
        private void vistaButton_PaginaGestiuniBack_Click(object sender, EventArgs e)
        {
            if (currentPageGestiuni > 1)
            {
                currentPageGestiuni = Math.Max(currentPageGestiuni - 1, 1);
                AfiseazaGestiuni();
            }
        }
        #endregion
        #region vistaButton_PaginaGestiuniForward_Click
        private void vistaButton_PaginaGestiuniForward_Click(object sender, EventArgs e)
        {
            // Same paging rule as for groups: one fewer gestiune per page than the grid has cells.
            int nrMaxGestiuniPeBtn = nrMaxGestiuniPeColoana * nrMaxGestiuniPeRand - 1;
            int nrTotal = (int)Math.Ceiling((decimal)ds_Data.GESTIUNI_SETARI.Rows.Count / nrMaxGestiuniPeBtn);
            if (currentPageGestiuni < nrTotal)
            {
                currentPageGestiuni = Math.Min(currentPageGestiuni + 1, nrTotal);
                AfiseazaGestiuni();
            }
        }
        #endregion
        #region GoBackOnePageGestiuni
        private void GoBackOnePageGestiuni()
        {
            if (currentPageGestiuni > 1)
            {
                currentPageGestiuni = Math.Max(currentPageGestiuni - 1, 1);
                AfiseazaGestiuni();
            }
        }
        #endregion
        #region GoForwardOnePageGestiuni
        private void GoForwardOnePageGestiuni()
        {
            // The page size here comes from the group grid dimensions, nrMaxGrupePeColoana and
            // nrMaxGrupePeRand.
            int nrMaxArticolePeVedere = nrMaxGrupePeColoana * nrMaxGrupePeRand;
            int nrTotal = (int)Math.Ceiling((decimal)ds_Data.GESTIUNI_SETARI.Rows.Count / nrMaxArticolePeVedere);
            if (currentPageGestiuni < nrTotal)
            {
                currentPageGestiuni = Math.Min(currentPageGestiuni + 1, nrTotal);
                AfiseazaGestiuni();
            }
        }
        #endregion

        #region radioBtnArticol_Click
        private void radioBtnArticol_Click(object sender, EventArgs e)
        {
            // The event args are cast to MouseEventArgs, so this handler expects to be raised by a
            // mouse click. The left button selects or adds; any other button decreases the
            // quantity.
            if (((MouseEventArgs) e).Button == MouseButtons.Left)
            {
                VistaButtonArticol articol = sender as VistaButtonArticol;

                // Clicking a new article selects it. Clicking the already selected one adds 1 to
                // its quantity.
                if (SelectedArticol != articol)
                {
                    SelectedArticol = articol;
                }
                else
                {
                    SelectedArticol.Articol.Cantitate += decimal.One;
                }

                // In sell-on-select mode the article goes into the order right away, with the
                // quantity from the text box.
                if (ConfigGlobal.sell_product_after_select)
                {
                    try {
                        decimal cantitate = decimal.Parse(txt_Cantitate.Text);
                        if (cantitate != decimal.Zero)
                        {
                            SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text);
                        }
                    }
                    catch
                    {
                        // A quantity that cannot be parsed is reset to "1.000" so the parse below
                        // has valid text.
                        txt_Cantitate.Text = "1.000";
                    }

                    SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text);
                    // When the add succeeds and leave_table_after_valid_order is set, the view
                    // switches to the panel of sold articles.
                    if (AdaugaArticolLaComanda(SelectedArticol.Articol) && ConfigGlobal.leave_table_after_valid_order)
                    {
                        ShowMainArticolePanel(panel_ArticoleVandute);
                    }
                }
                else
                {
                    // Without sell-on-select, the quantity box mirrors the selected article's
                    // quantity with three decimals.
                    txt_Cantitate.Text = SelectedArticol.Articol.Cantitate.ToString("N3");
                }
            }
            else
            {
                VistaButtonArticol articol = sender as VistaButtonArticol;
                // The quantity drops by 1 only for the article already selected and only while it
                // is above 1, so it never goes below 1. Invalidate repaints the button with the
                // new value.
                if (_selectedArticol != null && _selectedArticol == articol)
                {
                    if (_selectedArticol.Articol.Cantitate > decimal.One)
                    {
                        _selectedArticol.Articol.Cantitate = _selectedArticol.Articol.Cantitate - decimal.One;
                        txt_Cantitate.Text = _selectedArticol.Articol.Cantitate.ToString("N3");
                        _selectedArticol.Invalidate();
                    }
                }
            }
        }
        #endregion

        #region vistaButton_ArticolePageBack_Click
        private void vistaButton_ArticolePageBack_Click(object sender, EventArgs e)
        {
            // Moves the visible window back by a whole block of nrMaxPageSelectorsVisible pages,
            // not below page 1, and selects the block's first page. With 5 per block, firstPage 6
            // becomes 1.
            firstPage = Math.Max(firstPage - nrMaxPageSelectorsVisible, 1);
            currentPageArticole = firstPage;
            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }
        #endregion
        #region vistaButton_ArticolePageForward_Click
        private void vistaButton_ArticolePageForward_Click(object sender, EventArgs e)
        {
            // On the last page nothing moves, but the strip and articles are still redrawn.
            if (currentPageArticole < nrTotalPaginiArticole)
            {
                // firstPage is capped at the total page count, so the window never starts past the
                // last page.
                firstPage            = Math.Min(firstPage + nrMaxPageSelectorsVisible, nrTotalPaginiArticole);
                currentPageArticole  = firstPage;
            }
            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }
        #endregion
        #region vistaRadioButton_PaginaArticole_Click
        private void vistaRadioButton_PaginaArticole_Click(object sender, EventArgs e)
        {
            // The page number is read back from the button's zero-padded text.
            currentPageArticole = int.Parse((sender as VistaRadioButton).Text);
            AfiseazaArticole();
        }
        #endregion
        #region vistaButton_PaginaArticoleBack_Click
        private void vistaButton_PaginaArticoleBack_Click(object sender, EventArgs e)
        {
            // Steps back one page, not below 1. When the page leaves the window, the window shifts
            // so the page becomes its last slot. With 5 per row, firstPage 6 and current 6,
            // current becomes 5 and firstPage 1.
            currentPageArticole = Math.Max(currentPageArticole - 1, 1);
            if (currentPageArticole < firstPage)
            {
                firstPage = Math.Max(currentPageArticole - nrMaxPaginiPeRand + 1, 1);
            }
            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }
        #endregion
        #region vistaButton_PaginaArticoleForward_Click
        private void vistaButton_PaginaArticoleForward_Click(object sender, EventArgs e)
        {
            // When all pages fit in one row, the selector for the next page is clicked, and its
            // handler loads the articles. Its index is current - 1 because the window starts at
            // page 1.
            if ((nrMaxPaginiPeRand >= nrTotalPaginiArticole) && ( currentPageArticole <= nrTotalPaginiArticole))
            {
                currentPageArticole = Math.Min(currentPageArticole + 1, nrTotalPaginiArticole);
                VistaRadioButton page = flowLayoutPanel_Pagini.Controls[currentPageArticole - 1] as VistaRadioButton;
                page.PerformClick();
            }
            else
            {
                if (currentPageArticole < nrTotalPaginiArticole) currentPageArticole = Math.Min(currentPageArticole + 1, nrTotalPaginiArticole);
                // When the next page falls past the window, the window restarts at it. With
                // firstPage 1 and 5 per row, page 6 sets firstPage to 6.
                if (currentPageArticole >= firstPage + nrMaxPaginiPeRand)
                {
                    firstPage = currentPageArticole;
                }

                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }
        #endregion
        #endregion


        #region txt_Cantitate_KeyDown
        private void txt_Cantitate_KeyDown(object sender, KeyEventArgs e)
        {
            // In list view, Up and Down move through the article list with wrap-around, and the
            // arrow keys do not reach the text box. With 4 rows, Up at position 0 goes to 3.
            if (panel_ArticoleListView.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        bs_Articole.Position = bs_Articole.Position <= 0 ? bs_Articole.Count-1 : bs_Articole.Position - 1;
                        e.SuppressKeyPress = true;
                        // Returning here skips the Return handling below, which does not apply to
                        // arrow keys.
                        return;
                    case Keys.Down:
                        bs_Articole.Position = bs_Articole.Position == bs_Articole.Count - 1 ? 0 : bs_Articole.Position + 1;
                        e.SuppressKeyPress = true;
                        return;
                }
            }
            // Up and Down do the same wrap-around navigation in the list of sold articles.
            if (panel_ArticoleVandute.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        bs_ComenziDetalii.Position = bs_ComenziDetalii.Position <= 0 ? bs_ComenziDetalii.Count-1 : bs_ComenziDetalii.Position - 1;
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Down:
                        bs_ComenziDetalii.Position = bs_ComenziDetalii.Position == bs_ComenziDetalii.Count - 1 ? 0 : bs_ComenziDetalii.Position + 1;
                        e.SuppressKeyPress = true;
                        break;
                }
            }
            // Enter moves focus to the search box and copies the typed quantity onto the selected
            // article button. Text that does not parse leaves the quantity unchanged.
            if (e.KeyCode == Keys.Return)
            {
                searchControl.Focus();
                if (SelectedArticol != null)
                {
                    try
                    {
                        SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text.Trim());
                        SelectedArticol.Invalidate();
                    }
                    catch
                    {

                    }
                }
                // Suppressing the key keeps Enter from also reaching the text box.
                e.SuppressKeyPress = true;
                e.Handled          = true;
            }
        }
        #endregion

        #region multiColumnCombobox_Grupe_SelectionChangeCommitted
        private void multiColumnComboboxEx_Grupe_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A committed combo box choice sets the group code and reloads articles. An active
            // search is then rerun.
            codGrupa = cbo_Grupe.SelectedValue.ToString().Trim();
            CitesteArticoleFirebird(false);
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
                vistaButton_CautaArticole.PerformClick();
        }
        #endregion
        #region multiColumnCombobox_Gestiuni_SelectionChangeCommitted
        private void multiColumnComboboxEx_Gestiuni_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Same as the group combo box, but for the gestiune code.
            codGestiune = cbo_Gestiuni.SelectedValue.ToString().Trim();
            CitesteArticoleFirebird(false);
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
                vistaButton_CautaArticole.PerformClick();
        }
        #endregion
    }
}
