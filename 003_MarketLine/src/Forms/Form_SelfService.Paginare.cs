/*
 * Drives the paged item catalogue of the self-service form. AfiseazaArticole binds a reusable set
 * of VistaButtonArticol buttons to the bs_Articole rows of the current page, and
 * AfiseazaPaginiArticole rebuilds the row of page selectors with back and forward arrows. Clicks
 * on group, gestiune, page and item buttons update shared fields such as codGrupa, codGestiune,
 * arboreGrupe, nivelArbore, currentPageArticole and firstPage. After a filter change the usual
 * order is CitesteArticoleFirebird, then CalculeazaDetaliiAfisare, AfiseazaPaginiArticole and
 * AfiseazaArticole. When search text is present, the search path runs instead of that redraw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using BaseLine;
using BaseLine.Classes;
using BaseLine.Forms;
using BaseLine.UserControls;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.RadioButtons;
using MarketLine.Classes;


namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        #region Articole

        #region Private Methods

        /// <summary>
        /// Reuses the buttons already in flowLayoutPanel_Articole, creates only the missing ones or
        /// removes the surplus, and then rebinds each button to a row of the current page. Example:
        /// with nrMaxArticolePePagina 20, currentPageArticole 3 and 45 rows, the range is 40..45,
        /// so 5 buttons are shown.
        /// </summary>
        void AfiseazaArticole()
        {
            // Buttons are about to be rebound to other rows, so a kept selection would point at a
            // button showing a different item.
            _selectedArticol = null;
            ShowHideLabelNothingToShow();

            // With no rows, every button is removed and the page math below is skipped.
            if (bs_Articole.Count == 0)
            {
                flowLayoutPanel_Articole.Controls.Clear();
                return;
            }
            // After a resize, or when existing buttons no longer match widthArticol, all buttons
            // are dropped so they are recreated at the new size. The resize flag is cleared here
            // as well.
            if (formHasResized || (flowLayoutPanel_Articole.Controls.Count > 0 && flowLayoutPanel_Articole.Controls[0].Width != widthArticol))
            {
                formHasResized = false;
                flowLayoutPanel_Articole.Controls.Clear();
            }
            VistaButtonArticol btn;
            DataRowView dr = null;
            ArticolVandut articolCurent = null;

            // Pages are 1-based, so page 1 starts at row index 0.
            int minBtnToShow = (currentPageArticole - 1) * nrMaxArticolePePagina;
            int maxBtnToShow = Math.Min(currentPageArticole * nrMaxArticolePePagina, bs_Articole.Count);

            // Clamps the start when currentPageArticole lies past the last page. Example: 45 rows,
            // page 4 of size 20 gives min 60 and max 45, which becomes 45..45. Zero buttons are
            // shown instead of a negative count.
            minBtnToShow = Math.Min(minBtnToShow, maxBtnToShow);


            int nrMaxBtn = maxBtnToShow - minBtnToShow;
            // Grow branch: only the shortfall is built. Example: 3 existing buttons and 5 needed
            // gives an array of 2 new buttons.
            if (nrMaxBtn > flowLayoutPanel_Articole.Controls.Count)
            {
                Control[] ctrls = new Control[nrMaxBtn - flowLayoutPanel_Articole.Controls.Count];

                int itr = 0;
                for (int i = flowLayoutPanel_Articole.Controls.Count; i < nrMaxBtn; i++)
                {
                    btn = new VistaButtonArticol();

                    btn.TabStop = false;
                    btn.Font = ConfigGlobal.SetariGeneraleArticol.Font;
                    btn.TextAlign = ContentAlignment.TopLeft;
                    btn.Margin = new Padding(1);
                    btn.Size = new Size(widthArticol, ConfigGlobal.SetariGeneraleArticol.Size.Height);
                    btn.LookAndFeel.ButtonColor = ConfigGlobal.SetariGeneraleArticol.ButtonColor;
                    btn.LookAndFeel.DrawHoverEffect = true;
                    btn.LookAndFeel.BorderColor = Color.Gray;
                    btn.LookAndFeel.BorderStyle = BorderStyles.Solid;
                    btn.ForeColor = ConfigGlobal.SetariGeneraleArticol.ForeColor;
                    btn.TextGlow.OutLineColor = Color.Black;
                    btn.TextGlow.OutLinePenWidth = 3f;

                    btn.Cursor = Cursors.Hand;
                    // Handlers are attached only when a button is created. Reused buttons keep
                    // them, so the rebinding loop below must not attach them again.
                    btn.Click += new EventHandler(radioBtnArticol_Click);
                    btn.GetInfoArticolRequest += RadioBtnArticol_GetInfoArticolRequest;

                    ctrls[itr++] = btn;
                }
                // Hiding the panel and turning off wrapping while the batch is added avoids
                // repeated re-layout. Visible is restored at the end of the method.
                flowLayoutPanel_Articole.Visible = false;
                flowLayoutPanel_Articole.WrapContents = false;
                flowLayoutPanel_Articole.Controls.AddRange(ctrls.ToArray());
                flowLayoutPanel_Articole.WrapContents = true;
            }
            else
            {
                // Removing from the end keeps each remaining button at the index that maps to row
                // minBtnToShow + i.
                while (flowLayoutPanel_Articole.Controls.Count > nrMaxBtn)
                {
                    flowLayoutPanel_Articole.Controls.RemoveAt(flowLayoutPanel_Articole.Controls.Count - 1);
                }
            }

            // The control count now equals nrMaxBtn, so minBtnToShow + i stays below maxBtnToShow
            // and inside bs_Articole.
            for (int i = 0; i < flowLayoutPanel_Articole.Controls.Count; i++)
            {
                btn = flowLayoutPanel_Articole.Controls[i] as VistaButtonArticol;

                dr = bs_Articole[minBtnToShow + i] as DataRowView;
                // A fresh ArticolVandut is built on every redraw, with Cantitate 0 and empty
                // Specificatii. A quantity changed on a button therefore does not survive a page
                // change.
                articolCurent = new ArticolVandut(dr["cod"].ToString(), dr["denumire"].ToString().Trim());
                articolCurent.Row = dr.Row;

                articolCurent.CodGestiune = dr["cod_gestiune"].ToString();
                articolCurent.DenumireGestiune = dr["denumire_gestiune"].ToString();
                articolCurent.CodGrupa = dr["cod_grupa"].ToString().Trim();
                // Convert.ToInt32 and decimal.Parse throw on DBNull or non-numeric text.
                // decimal.Parse uses the current culture.
                articolCurent.Tva = Convert.ToInt32(dr["tva"]);
                // Prices are rounded to 4 decimals with midpoints away from zero, so 1.23455
                // becomes 1.2346.
                articolCurent.Pret = Math.Round(decimal.Parse(dr["pret"].ToString()), 4, MidpointRounding.AwayFromZero);
                articolCurent.Pret_TVA = Math.Round(decimal.Parse(dr["pret_tva"].ToString()), 4, MidpointRounding.AwayFromZero);
                articolCurent.Stoc = decimal.Parse(dr["stoc"].ToString());
                articolCurent.Um = dr["um"].ToString().Trim();
                articolCurent.DenumireTip = dr["den_tip"].ToString().Trim();
                articolCurent.ContVenituri = dr["cont_ven"].ToString().Trim();
                articolCurent.ContCheltuieli = dr["cont_che"].ToString().Trim();
                articolCurent.Cantitate = 0;
                articolCurent.Nestocat = Functions.ParseBoolObject(dr["nestocat"]);
                articolCurent.Produs = Functions.ParseBoolObject(dr["produs"]);
                articolCurent.Specificatii = string.Empty;
                articolCurent.Categorie = dr["categorie"].ToString();
                btn.Articol = articolCurent;

                // TextCustom is filled only when show_gestiune is set. Otherwise it is left
                // untouched.
                if (BaseLine.Classes.ConfigGlobal.show_gestiune)
                {
                    // denumire gestiune buton
                    btn.TextCustom.ForeColor = Color.LightYellow;
                    btn.TextCustom.Text = articolCurent.DenumireGestiune;
                    btn.TextCustom.Font = btn.Font;
                }

                // Colours are reapplied on every rebind, and the info sub-button takes the same
                // colour as its parent button.
                btn.ForeColor = ConfigGlobal.SetariGeneraleArticol.ForeColor;
                btn.LookAndFeel.ButtonColor = ConfigGlobal.SetariGeneraleArticol.ButtonColor;
                btn.vistaButton_Info.LookAndFeel.ButtonColor = btn.LookAndFeel.ButtonColor;

                // If image bytes are missing or fail to decode, the button falls back to a plain
                // coloured face instead of failing the whole page.
                try
                {
                    if (!dr["imagine"].IsNullOrDBNull())
                    {
                        btn.BackgroundImage = Functions.ImageFromByte(dr["imagine"]);
                    }
                    else
                    {
                        btn.BackgroundImage = null;
                        btn.LookAndFeel.DrawButtonColor = true;
                    }
                }
                catch
                {
                    btn.BackgroundImage = null;
                    btn.LookAndFeel.DrawButtonColor = true;
                }

            }
            flowLayoutPanel_Articole.ResumeLayout();
            // Scrolls back to the top so each page starts at its first row.
            flowLayoutPanel_Articole.VerticalScroll.Value = 0;
            flowLayoutPanel_Articole.Visible = true;
        }
        /// <summary>
        /// Answers a button's request by giving it _bon.ClientBon as it is at the moment of the
        /// request, not a client captured when the button was created.
        /// </summary>
        private void RadioBtnArticol_GetInfoArticolRequest(object sender, EventArgs e)
        {
            VistaButtonArticol btn = sender as VistaButtonArticol;
            btn.Client = _bon.ClientBon;
        }
        /// <summary>
        /// Disposes detached selector controls. For a VistaButton that is not a VistaRadioButton
        /// and whose font differs from DefaultFont, the font is captured first and disposed after
        /// the control. The arrow buttons get a new Font on each rebuild, and this frees it.
        /// </summary>
        private void DisposePagini(Control[] ctrls)
        {
            foreach (Control c in ctrls)
            {
                Font f = (c is VistaButton && !(c is VistaRadioButton) && c.Font != DefaultFont) ? c.Font : null;
                c.Dispose();
                if (f != null)
                {
                    f.Dispose();
                }
            }
        }
        /// <summary>
        /// Rebuilds the selector row from scratch: up to nrMaxPaginiPeRand page radio buttons
        /// starting at the current page, blank labels as padding, then the back and forward arrows.
        /// </summary>
        void AfiseazaPaginiArticole()
        {
            // Layout is recomputed on the first build or after a resize, and the flag is cleared.
            // A following AfiseazaArticole then relies on its width check to notice stale buttons.
            if (formHasResized == true || flowLayoutPanel_Pagini.Controls.Count == 0)
            {
                CalculeazaDetaliiAfisare();
                formHasResized = false;
            }

            VistaRadioButton rdb;
            int i = 0;
            // The row starts at the current page, not at firstPage. Example: current page 7, 5
            // selectors per row and 9 pages gives k 6..8, labelled 7 to 9.
            int itr = currentPageArticole - 1;
            int maxBtnToShow = Math.Min(itr + nrMaxPaginiPeRand, nrPaginiArticole);

            flowLayoutPanel_Pagini.SuspendLayout();
            // Old controls are detached now but disposed only when the queued BeginInvoke call
            // runs. A selector or arrow whose Click led here therefore stays alive until that
            // handler returns.
            Control[] vechi = flowLayoutPanel_Pagini.Controls.Cast<Control>().ToArray();
            flowLayoutPanel_Pagini.Controls.Clear();
            if (vechi.Length > 0)
            {
                BeginInvoke(new Action(() => DisposePagini(vechi)));
            }
            for (int k = itr; k < maxBtnToShow; k++)
            {
                if (i == nrMaxPaginiPeRand) { break; }
                rdb = new VistaRadioButton();

                rdb.TabStop = false;
                (rdb.LookAndFeel as LookAndFeel).CornerRadius = 2;
                (rdb.LookAndFeel as LookAndFeel).BorderStyle = BorderStyles.Top | BorderStyles.Bottom;
                (rdb.LookAndFeel as LookAndFeel).ButtonColor = Color.WhiteSmoke;
                (rdb.LookAndFeel as LookAndFeel).BorderColor = Color.Gray;
                (rdb.LookAndFeel as LookAndFeel).HoverColor = Color.Silver;
                rdb.ForeColor = Color.Black;

                rdb.Font = ConfigGlobal.SetariGeneralePagina.Font;
                // Labels are zero-padded to the digit count of nrPaginiArticole, so with 120 pages
                // page 7 reads "007". vistaRadioButton_PaginaArticole_Click parses the label back
                // with int.Parse, which accepts the leading zeros.
                rdb.Text = (k + 1).ToString("D" + nrPaginiArticole.ToString().Length.ToString());
                rdb.Size = new Size(widthPagina, ConfigGlobal.SetariGeneralePagina.Size.Height);
                rdb.Margin = new Padding(0);

                rdb.Cursor = Cursors.Hand;
                rdb.Click += new EventHandler(vistaRadioButton_PaginaArticole_Click);

                flowLayoutPanel_Pagini.Controls.Add(rdb);
                ++i;
            }
            // Decorations are added only when at least one page exists. The first selector, which
            // is the current page, is checked, and the outer borders close the row at both ends.
            if (flowLayoutPanel_Pagini.Controls.Count >= 1)
            {
                // First page
                (flowLayoutPanel_Pagini.Controls[0] as VistaRadioButton).Checked = true;
                ((flowLayoutPanel_Pagini.Controls[0] as VistaRadioButton).LookAndFeel as LookAndFeel).BorderStyle = BorderStyles.Left | BorderStyles.Top | BorderStyles.Bottom;

                // Last page
                ((flowLayoutPanel_Pagini.Controls[flowLayoutPanel_Pagini.Controls.Count - 1] as VistaRadioButton).LookAndFeel as LookAndFeel).BorderStyle |= BorderStyles.Right;

                Label lbl = null;
                // Pads the row to the full selector count so the arrows keep a fixed position. The
                // 3-selector example above gets 2 blank labels.
                for (int k = 0; k < nrMaxPaginiPeRand - i; k++)
                {
                    lbl = new Label();
                    lbl.AutoSize = false;
                    lbl.Margin = new Padding(0);
                    lbl.Size = new Size(widthPagina, ConfigGlobal.SetariGeneralePagina.Size.Height);
                    lbl.Text = "";
                    flowLayoutPanel_Pagini.Controls.Add(lbl);
                }

                // Back arrow. It shows only an image and calls
                // vistaButton_PaginaArticoleBack_Click.
                VistaButton btn = new VistaButton();
                btn.TabStop = false;
                // A new Font is created on each rebuild. DisposePagini frees it when the row is
                // next replaced.
                btn.Font = new Font("Arial", 8.25F, FontStyle.Bold);
                btn.LookAndFeel.CornerRadius = 2;
                btn.AutoSize = false;
                btn.Size = new Size(widthPagina, ConfigGlobal.SetariGeneralePagina.Size.Height);
                btn.Margin = new Padding(0);
                btn.LookAndFeel.PreventFocus = true;
                btn.LookAndFeel.BorderColor = Color.Gray;
                btn.LookAndFeel.BorderStyle = BorderStyles.Left | BorderStyles.Top | BorderStyles.Bottom;
                btn.LookAndFeel.ButtonColor = Color.WhiteSmoke;
                btn.LookAndFeel.HoverColor = Color.Silver;
                btn.LookAndFeel.DrawHoverEffect = true;
                btn.ForeColor = Color.Black;
                btn.Tag = "<<";

                btn.Text = "";
                btn.Image = Properties.Resources.chevron_left;
                btn.ImageAlign = ContentAlignment.MiddleCenter;
                btn.ImageSize = new System.Drawing.Size(24, 18);

                btn.Cursor = Cursors.Hand;
                btn.Click += new EventHandler(vistaButton_PaginaArticoleBack_Click);

                flowLayoutPanel_Pagini.Controls.Add(btn);


                // Forward arrow, built like the back arrow with mirrored borders. It calls
                // vistaButton_PaginaArticoleForward_Click.
                btn = new VistaButton();
                btn.TabStop = false;
                btn.Font = new Font("Arial", 8.25F, FontStyle.Bold);
                btn.LookAndFeel.CornerRadius = 2;
                btn.AutoSize = false;
                btn.Size = new Size(widthPagina, ConfigGlobal.SetariGeneralePagina.Size.Height);
                btn.Margin = new Padding(0);
                btn.LookAndFeel.PreventFocus = true;
                btn.ForeColor = Color.Black;

                btn.LookAndFeel.ButtonColor = Color.WhiteSmoke;
                btn.LookAndFeel.BorderColor = Color.Gray;
                btn.LookAndFeel.BorderStyle = BorderStyles.Top | BorderStyles.Right | BorderStyles.Bottom;
                btn.LookAndFeel.HoverColor = Color.Silver;
                btn.LookAndFeel.DrawHoverEffect = true;

                btn.Image = Properties.Resources.chevron_right;
                btn.ImageAlign = ContentAlignment.MiddleCenter;
                btn.ImageSize = new System.Drawing.Size(24, 18);

                btn.Cursor = Cursors.Hand;
                btn.Click += new EventHandler(vistaButton_PaginaArticoleForward_Click);

                flowLayoutPanel_Pagini.Controls.Add(btn);
            }
            // Pairs with the SuspendLayout at the start of the method, so the whole row is laid
            // out once.
            flowLayoutPanel_Pagini.ResumeLayout();
            flowLayoutPanel_Pagini.PerformLayout();
        }

        #endregion
        #region Events

        /// <summary>
        /// Both view radio buttons share this handler. Only the one becoming checked acts, and
        /// changes made while _loading are ignored.
        /// </summary>
        private void vistaButton_ButtonView_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
            {
                return;
            }
            VistaRadioButton rdb = sender as VistaRadioButton;
            if (rdb.Checked)
            {
                if (rdb == vistaButton_ButtonView)
                {
                    _viewMode = ArticoleViewMode.ButtonView;
                    ShowMainArticolePanel(panel_ArticoleButtonView);

                    // Button view recomputes layout. Groups, gestiuni and the item pages are built
                    // only when their panels are empty, so returning to this view keeps earlier
                    // state.
                    CalculeazaDetaliiAfisare();
                    if (flowLayoutPanel_Grupe.Controls.Count == 0)
                    {
                        AfiseazaGrupe();
                    }
                    if (flowLayoutPanel_Gestiuni.Controls.Count == 0)
                    {
                        AfiseazaGestiuni();
                    }

                    if (flowLayoutPanel_Articole.Controls.Count == 0)
                    {
                        AfiseazaPaginiArticole();
                        AfiseazaArticole();
                    }
                    if (flowLayoutPanel_Articole.Controls.Count == 0)
                    {
                        AfiseazaPaginiArticole();
                        AfiseazaArticole();
                    }

                    // Clicking search applies any current search text to the button view.
                    vistaButton_Cauta.PerformClick();
                }
                else
                {
                    _viewMode = ArticoleViewMode.ListView;
                    ShowMainArticolePanel(panel_ArticoleListView);

                    // List view loads items for the current row of bs_ArticoleGrupe only when the
                    // ARTICOLE table is empty.
                    if (ds_Data.ARTICOLE.Count == 0)
                    {
                        DataRowView drv = bs_ArticoleGrupe.Current as DataRowView;
                        codGrupa = drv["cod"].ToString().Trim();

                        CitesteArticoleFirebird();
                    }

                    // Simulates a Return key in the search box so the list filter is reapplied.
                    richTextBox_Cauta_KeyUp(txt_CautaArticol, new KeyEventArgs(Keys.Return));
                }
                panel_ModVizualizareArticole.BringToFront();

                searchControl.Focus();
            }
        }


        /// <summary>
        /// Adds an item using the quantity typed in txt_Cantitate. If that text is not a valid
        /// decimal, nothing is added. Button view uses the selected button's item and clears the
        /// selection, while list view builds the item from the current bs_Articole row.
        /// </summary>
        private void vistaButton_Vinde_Click(object sender, EventArgs e)
        {
            if (_viewMode == ArticoleViewMode.ButtonView)
            {
                if (SelectedArticol == null)
                {
                    return;
                }

                SelectedArticol.Articol.Specificatii = "";
                decimal cantitate;
                if (!decimal.TryParse(txt_Cantitate.Text, out cantitate))
                {
                    return;
                }
                SelectedArticol.Articol.Cantitate = cantitate;
                AdaugaArticolLaComanda(SelectedArticol.Articol);
                SelectedArticol = null;
            }
            else
            {
                // The _alreadyAdded flag swallows exactly one click and is reset here.
                if (_alreadyAdded)
                {
                    _alreadyAdded = false;
                    return;
                }

                DataRowView drv = bs_Articole.Current as DataRowView;
                if (drv != null)
                {
                    ArticolVandut articol = ArticolVandut.FromDataRow(drv.Row, false);
                    decimal cantitate;
                    if (!decimal.TryParse(txt_Cantitate.Text, out cantitate))
                    {
                        return;
                    }
                    articol.Cantitate = cantitate;

                    AdaugaArticolLaComanda(articol);
                }
            }
        }

        #endregion

        #endregion
        #region Grupe

        #region Events
        /// <summary>
        /// The group code comes from the button Tag. "" resets the breadcrumb, "up" goes back one
        /// level, and any other code descends if the group has subgroups. After that the tab
        /// caption is rebuilt and items are reloaded and redrawn.
        /// </summary>
        private void radioBtnGrupa_Click(object sender, EventArgs e)
        {
            VistaRadioButton frdb = sender as VistaRadioButton;
            if (!frdb.Checked)
            {
                return;
            }

            // Selectors are disposed right away here, since the sender is a group button and not
            // one of them.
            Control[] vechi = flowLayoutPanel_Pagini.Controls.Cast<Control>().ToArray();
            flowLayoutPanel_Pagini.Controls.Clear();
            DisposePagini(vechi);

            codGrupa = frdb.Tag.ToString().Trim();
            string denumireGrupa = frdb.Text.Trim();

            // The grouping binding source moves only when the code is found.
            int pos = bs_ArticoleGrupe.Find("cod", codGrupa);
            if (pos > -1)
            {
                bs_ArticoleGrupe.Position = pos;
            }

            switch (codGrupa)
            {
                case "":
                    nivelArbore = 0;
                    arboreGrupe.Clear();
                    break;
                case "up":
                    // Pops the last breadcrumb entry. codGrupa becomes the new last key, or empty
                    // at the root, so items below reload for the parent. Example: [A, B] becomes
                    // [A] with codGrupa A.
                    nivelArbore--;

                    if (arboreGrupe.Count > 0)
                    {
                        arboreGrupe.RemoveAt(arboreGrupe.Count - 1);
                    }
                    if (arboreGrupe.Count > 0)
                    {
                        codGrupa = arboreGrupe.Last().Key;
                    }
                    else
                    {
                        codGrupa = string.Empty;
                    }
                    AfiseazaGrupe();
                    break;
                default:
                    DataTable dtbl = GetSubGrupe(codGrupa);

                    // If the breadcrumb's last entry sits at index nivelArbore and holds a
                    // different code, it is dropped before any new entry is pushed.
                    if (arboreGrupe.Count - 1 == nivelArbore)
                    {
                        if (arboreGrupe[nivelArbore].Key != codGrupa)
                        {
                            arboreGrupe.RemoveAt(nivelArbore);
                        }
                    }

                    // Descends only into a group with subgroups: the level rises, group paging
                    // restarts at 1 and the entry is pushed. A leaf group keeps the group buttons
                    // as they are, and only the items reload.
                    if (dtbl.Rows.Count >= 1)
                    {
                        nivelArbore++;
                        currentPageGrupe = 1;
                        arboreGrupe.Add(new KeyValuePair<string, string>(codGrupa, denumireGrupa));
                        AfiseazaGrupe();
                    }
                    break;
            }
            // Text for tabpage

            customTabPage_Grupe.Text = "Grupa - ";
            // Builds the caption from the breadcrumb. Entries X and Y give "Grupa - X \ Y \ ", and
            // a selected leaf Z then adds "Z \".
            foreach (KeyValuePair<string, string> g in arboreGrupe)
            {
                customTabPage_Grupe.Text = customTabPage_Grupe.Text.Trim() + " " + g.Value + " \\ ";
            }
            // With an empty breadcrumb the caption shows "Toate grupele" for the empty code, or
            // the clicked group's name otherwise.
            if (arboreGrupe.Count == 0)
            {
                customTabPage_Grupe.Text = customTabPage_Grupe.Text.Trim() + " " +
                    ((codGrupa == string.Empty) ? "Toate grupele" : denumireGrupa);
            }
            else
            {
                denumireGrupa = frdb.Text.Trim();
                if (arboreGrupe.Last().Key != codGrupa)
                {
                    customTabPage_Grupe.Text = customTabPage_Grupe.Text.Trim() + " " + frdb.Text.Trim() + " \\";
                }
            }

            // Reloads items for the new group. currentPageArticole is not reset here, and
            // AfiseazaArticole clamps a page that lies past the new end.
            CitesteArticoleFirebird();

            // With search text present, a simulated Space keyup and a search click filter within
            // the new group. Otherwise layout, selectors and items are redrawn.
            if (!txt_CautaArticol.Text.IsNullOrEmpty())
            {
                richTextBox_Cauta_KeyUp(txt_CautaArticol, new KeyEventArgs(Keys.Space));
                vistaButton_Cauta.PerformClick();
            }
            else
            {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }

        }
        #endregion

        #region Paginare Grupe

        /// <summary>
        /// Steps group paging back one page, never below page 1.
        /// </summary>
        private void vistaButton_PaginaGrupaBack_Click(object sender, EventArgs e)
        {
            if (currentPageGrupe > 1)
            {
                currentPageGrupe = Math.Max(--currentPageGrupe, 1);
                AfiseazaGrupe();
            }
        }

        private void vistaButton_PaginaGrupaForward_Click(object sender, EventArgs e)
        {
            // Capacity per page is the grid size minus one slot, and the row count gains one when
            // inside a subgroup. Example: 20 rows in a subgroup gives 21, and a 4×3 grid gives 11
            // per page, so ceil(21/11) = 2 pages.
            int nrMaxPageGrupe = (int)Math.Ceiling(((decimal)(dtGrupe.Rows.Count + (arboreGrupe.Count > 0 && codGrupa != string.Empty ? 1 : 0)) / (decimal)(nrMaxGrupePeColoana * nrMaxGrupePeRand - 1)));
            if (currentPageGrupe < nrMaxPageGrupe)
            {
                currentPageGrupe = Math.Min(++currentPageGrupe, nrMaxPageGrupe);
                AfiseazaGrupe();
            }
        }
        #endregion

        #endregion
        #region Gestiuni
        #region Events
        /// <summary>
        /// The Tag gives codGestiune. The caption is read from the current row of
        /// bs_GestiuniSetari, which moves only if Find succeeds.
        /// </summary>
        private void radioBtnGestiune_Click(object sender, EventArgs e)
        {
            VistaRadioButton frdb = sender as VistaRadioButton;
            if (!frdb.Checked)
            {
                return;
            }
            codGestiune = frdb.Tag.ToString().Trim();

            int pos = bs_GestiuniSetari.Find("cod_gestiune", codGestiune);
            if (pos > -1)
            {
                bs_GestiuniSetari.Position = pos;
            }
            customTabPage_Gestiuni.Text = "Gestiune - " + (bs_GestiuniSetari.Current as DataRowView)["denumire_gestiune"].ToString().Trim();

            // Reload and redraw follow the same search-or-redraw rule as a group click.
            CitesteArticoleFirebird();

            if (!txt_CautaArticol.Text.IsNullOrEmpty())
            {
                richTextBox_Cauta_KeyUp(txt_CautaArticol, new KeyEventArgs(Keys.Space));
                vistaButton_Cauta.PerformClick();
            }
            else
            {
                CalculeazaDetaliiAfisare();
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }

        #endregion

        #region Paginare Gestiuni

        /// <summary>
        /// After paging, the first gestiune button is clicked so the selection and the item list
        /// follow the visible page. This happens even when the page did not change.
        /// </summary>
        private void vistaButton_PaginaGestiuniBack_Click(object sender, EventArgs e)
        {
            if (currentPageGestiuni > 1)
            {
                currentPageGestiuni = Math.Max(--currentPageGestiuni, 1);
                AfiseazaGestiuni();
            }
            if (flowLayoutPanel_Gestiuni.Controls.Count > 0)
            {
                (flowLayoutPanel_Gestiuni.Controls[0] as VistaRadioButton).PerformClick();
            }
        }

        private void vistaButton_PaginaGestiuniForward_Click(object sender, EventArgs e)
        {
            int nrMaxPageGestiuni;

            try
            {
                // A divisor of zero makes decimal division throw DivideByZeroException. The catch
                // treats that, or any other failure, as a single page.
                nrMaxPageGestiuni = (int)Math.Ceiling(((decimal)ds_Data.GESTIUNI_SETARI.Count / (decimal)(nrMaxGrupePeColoana * nrMaxArticolePeRand - 1)));
            }
            catch
            {
                nrMaxPageGestiuni = 1;
            }

            if (currentPageGestiuni < nrMaxPageGestiuni)
            {
                currentPageGestiuni = Math.Min(currentPageGestiuni + 1, nrMaxPageGestiuni);
                AfiseazaGestiuni();
            }
            if (flowLayoutPanel_Gestiuni.Controls.Count > 0)
            {
                (flowLayoutPanel_Gestiuni.Controls[0] as VistaRadioButton).PerformClick();
            }
        }

        #endregion        
        #endregion
        #region Articole

        #region Events
        /// <summary>
        /// A left click selects a button, or adds one to its quantity if it is already selected.
        /// With sell_product_after_select the item is added at once using the quantity box;
        /// otherwise the box shows the quantity. Any other button steps the selected item's
        /// quantity down.
        /// </summary>
        void radioBtnArticol_Click(object sender, EventArgs e)
        {
            MouseEventArgs mouse = e as MouseEventArgs;
            if (mouse.Button == MouseButtons.Left)
            {
                VistaButtonArticol frdb = sender as VistaButtonArticol;
                if (SelectedArticol != frdb)
                {
                    SelectedArticol = frdb;
                }
                else
                {
                    SelectedArticol.Articol.Cantitate += 1;
                }

                if (BaseLine.Classes.ConfigGlobal.sell_product_after_select)
                {
                    try
                    {
                        // A non-zero parsed value is taken. Unparsable text resets the box to 1 in
                        // "N3" format, whose separators follow the current culture.
                        if (decimal.Parse(txt_Cantitate.Text) != 0)
                        {
                            SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text);
                        }
                    }
                    catch
                    {
                        txt_Cantitate.Text = 1m.ToString("N3");
                    }

                    // Overwrites any quantity set above, so in this mode the box value always wins
                    // over the click increment.
                    SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text);
                    AdaugaArticolLaComanda(SelectedArticol.Articol);

                    // After a sale the view can switch to the sold-items panel.
                    if (BaseLine.Classes.ConfigGlobal.leave_table_after_valid_order)
                    {
                        ShowMainArticolePanel(panel_ArticoleVandute);
                    }
                }
                else
                {
                    // Without auto-sell the box mirrors the button's quantity with three decimals.
                    txt_Cantitate.Text = SelectedArticol.Articol.Cantitate.ToString("N3");
                }
            }
            else
            {
                VistaButtonArticol frdb = sender as VistaButtonArticol;
                // Only the already selected button reacts to a non-left click.
                if (_selectedArticol == null || _selectedArticol != frdb)
                {
                    return;
                }
                // Stops once the quantity is at or below 1. A fractional value such as 1.5 still
                // steps down to 0.5.
                if (_selectedArticol.Articol.Cantitate <= 1)
                {
                    return;
                }
                _selectedArticol.Articol.Cantitate -= 1;
                txt_Cantitate.Text = _selectedArticol.Articol.Cantitate.ToString("N3");
                // Repaints the button so it reflects the new quantity.
                _selectedArticol.Invalidate();
            }
        }
        #endregion
        #region Paginare Articole

        /// <summary>
        /// Moves the selector window back by nrMaxPageSelectorsVisible, not below 1, and opens its
        /// first page. Example: firstPage 11 with step 10 goes to 1.
        /// </summary>
        private void vistaButton_ArticolePageBack_Click(object sender, EventArgs e)
        {
            firstPage = Math.Max(firstPage - nrMaxPageSelectorsVisible, 1);
            currentPageArticole = firstPage;
            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }

        /// <summary>
        /// Moves forward only when not on the last page. The jump is clamped: 25 pages, firstPage
        /// 21 and step 10 give 25.
        /// </summary>
        private void vistaButton_ArticolePageForward_Click(object sender, EventArgs e)
        {
            if (currentPageArticole < nrPaginiArticole)
            {
                firstPage = Math.Min(firstPage + nrMaxPageSelectorsVisible, nrPaginiArticole);
                currentPageArticole = firstPage;
            }

            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }
        /// <summary>
        /// Reads the page number from the padded label. Only the items are redrawn, and the
        /// selector row stays as it is.
        /// </summary>
        private void vistaRadioButton_PaginaArticole_Click(object sender, EventArgs e)
        {
            currentPageArticole = int.Parse((sender as VistaRadioButton).Text);
            AfiseazaArticole();
        }
        /// <summary>
        /// Handler for the back arrow built in AfiseazaPaginiArticole. It uses the same window step
        /// as vistaButton_ArticolePageBack_Click.
        /// </summary>
        private void vistaButton_PaginaArticoleBack_Click(object sender, EventArgs e)
        {
            firstPage = Math.Max(firstPage - nrMaxPageSelectorsVisible, 1);
            currentPageArticole = firstPage;
            AfiseazaPaginiArticole();
            AfiseazaArticole();
        }
        private void vistaButton_PaginaArticoleForward_Click(object sender, EventArgs e)
        {
            // When every page fits in one row, this advances one page, held at the last page, and
            // clicks the selector at index currentPageArticole - 1. That click sets the page from
            // its label and redraws the items. Example: current page 2 of 4 becomes 3, and index 2
            // is clicked.
            if (nrMaxPaginiPeRand >= nrPaginiArticole && currentPageArticole <= nrPaginiArticole)
            {
                currentPageArticole = Math.Min(currentPageArticole + 1, nrPaginiArticole);
                (flowLayoutPanel_Pagini.Controls[currentPageArticole - 1] as VistaRadioButton).PerformClick();
            }
            else
            {
                // Otherwise the window jumps by nrMaxPaginiPeRand, clamped to the last page, and
                // the row is rebuilt starting at the new page.
                if (currentPageArticole < nrPaginiArticole)
                {
                    firstPage = Math.Min(firstPage + nrMaxPaginiPeRand, nrPaginiArticole);
                    currentPageArticole = firstPage;
                }
                AfiseazaPaginiArticole();
                AfiseazaArticole();
            }
        }
        #endregion

        #endregion
    }
}
