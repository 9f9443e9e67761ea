/*
 * Builds the paged button grids of the self-service form. AfiseazaGrupe lists the child groups of
 * the group at the end of arboreGrupe, which GetSubGrupe selects from ARTICOLE_GRUPE, and
 * AfiseazaGestiuni lists the GESTIUNI_SETARI rows. Both size every cell from widthGestiune and
 * SetariGeneraleGrupa, and give each page nrMaxGrupePeColoana * nrMaxGrupePeRand - 1 data cells.
 * Blank labels fill the unused cells, so the half-width back and forward pair always lands in the
 * last cell. The page to show is read from currentPageGrupe or currentPageGestiuni, and the Click
 * handlers wired here receive selection and paging clicks; each method also adds or removes its
 * own tab page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BaseLine.Datasets;
using ControlLibrary2015.Buttons;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        /// <summary>
        /// Rebuilds the group page for the group at the end of arboreGrupe. On page 1 of a subgroup
        /// with codGrupa set, an "up" button takes the first cell.
        /// </summary>
        private void AfiseazaGrupe()
        {
            // Cell sizes are recalculated only after a resize or when the panel has never been
            // filled, and the flag is cleared so later page changes reuse the same sizes.
            if (formHasResized || flowLayoutPanel_Grupe.Controls.Count == 0)
            {
                CalculeazaDetaliiAfisare();
                formHasResized = false;
            }

            // An empty parent code makes GetSubGrupe return the top-level groups.
            var codGrupaParinte = string.Empty;
            if (arboreGrupe.Count > 0)
            {
                codGrupaParinte = arboreGrupe[arboreGrupe.Count - 1].Key;
            }
            dtGrupe = GetSubGrupe(codGrupaParinte);

            flowLayoutPanel_Grupe.SuspendLayout();
            ControlLibrary2015.Functions.GolestePanou(flowLayoutPanel_Grupe, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Font);

            BaseLine.UserControls.VistaRadioButtonGrupa radioButtonGrupa;
            DataRow dr = null;
            var nrCreate = 0;
            var startIndex = 0;

            // With a 3 x 4 grid there are 11 data cells per page. On page 2, startIndex is 11, but
            // if the up button is shown it drops to 10, because page 1 then held only rows 0 to 9.
            // For page 1, Math.Max keeps the shifted index at 0.
            startIndex = (currentPageGrupe - 1) * ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1);
            if (arboreGrupe.Count > 0 && codGrupa != string.Empty)
            {
                startIndex = Math.Max(0, startIndex - 1); // the "up" button takes a slot of page 1
            }
            // When the up button is shown, later pages can span one row more than a page holds;
            // for example, page 2 runs from 10 to 22. The nrCreate check in the loop caps the page
            // at 11 buttons.
            var stopIndex = Math.Min(currentPageGrupe * ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1), dtGrupe.Rows.Count);

            // The conditions repeat the ones used for the shift above, so the up button appears
            // exactly when page 1 lost a cell to it.
            if (arboreGrupe.Count > 0 && startIndex == 0 && codGrupa != string.Empty)
            {
                radioButtonGrupa = new BaseLine.UserControls.VistaRadioButtonGrupa
                {
                    TabStop = false,
                    Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold),
                    LookAndFeel = { CornerRadius = 2, ButtonColor = System.Drawing.Color.WhiteSmoke, BorderColor = System.Drawing.Color.Gray, HoverColor = System.Drawing.Color.Silver, DrawHoverEffect = true },
                    Appearance = Appearance.Button,
                    AutoSize = false,
                    Size = new System.Drawing.Size(widthGestiune, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height),
                    ForeColor = System.Drawing.Color.Black,
                    Margin = new Padding(1),
                    Padding = new Padding(2),
                    Tag = "up",
                    Text = "...",
                };
                // The up button has no properties button; its Tag "up" takes the place of a group
                // code in the shared click handler.
                radioButtonGrupa.vistaButton_Proprietati.Visible = false;
                radioButtonGrupa.Cursor = Cursors.Hand;
                radioButtonGrupa.Click += radioBtnGrupa_Click;
                flowLayoutPanel_Grupe.Controls.Add(radioButtonGrupa);

                // The up button counts against the page's data cells, which is why only 10 group
                // rows fit on page 1 in the 3 x 4 example.
                nrCreate++;
            }

            for (var i = startIndex; i < stopIndex; i++)
            {
                // Stops once every data cell is used, leaving the last cell for the paging pair.
                if (nrCreate == ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1))
                {
                    break;
                }

                dr = dtGrupe.Rows[i];

                // Tag holds the untrimmed group code and the caption shows the name with the
                // article count on a second line. The button is checked when its trimmed code
                // equals the trimmed codGrupa, so the selected group stays highlighted across
                // pages.
                radioButtonGrupa = new BaseLine.UserControls.VistaRadioButtonGrupa
                {
                    TabStop = false,
                    Font = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Font,
                    LookAndFeel = { CornerRadius = 2, ButtonColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ButtonColor, BorderColor = System.Drawing.Color.Gray, HoverColor = System.Drawing.Color.DeepSkyBlue, DrawHoverEffect = true },
                    ForeColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ForeColor,
                    TextGlow = { OutLineColor = System.Drawing.Color.Black },
                    Appearance = Appearance.Button,
                    AutoSize = false,
                    Size = new System.Drawing.Size(widthGestiune, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height),
                    Margin = new Padding(1),
                    Padding = new Padding(2),
                    Tag = dr["cod"].ToString(),
                    Text = dr["denumire"].ToString().Trim(),
                    TextCustom = { Text = Environment.NewLine + dr["nr_articole"] },
                    Cursor = Cursors.Hand,
                    Checked = dr["cod"].ToString().Trim() == codGrupa.Trim(),
                    BackgroundImage = ControlLibrary2015.Functions.ImageFromByte(dr["imagine"])
                };
                radioButtonGrupa.Click += radioBtnGrupa_Click;
                flowLayoutPanel_Grupe.Controls.Add(radioButtonGrupa);

                nrCreate++;
            }

            // An empty panel gets no filler and no paging buttons. This happens when no subgroup
            // rows exist and no up button was made.
            if (flowLayoutPanel_Grupe.Controls.Count > 0)
            {
                Label label = null;
                // Adds one blank label per unused data cell. For example, with 11 cells and 4
                // buttons created, 7 labels are added, so the paging pair always ends up in the
                // same position.
                for (var i = 0; i < (((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1) - nrCreate); i++)
                {
                    label = new Label
                    {
                        AutoSize = false,
                        Size = new System.Drawing.Size(widthGestiune, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height),
                        Margin = new Padding(1),
                        Text = string.Empty
                    };
                    flowLayoutPanel_Grupe.Controls.Add(label);
                }

                // Each paging button is half a cell wide. The back button has no right margin and
                // the forward button has no left margin, so together they take the width of one
                // cell and read as a single split button.
                var vistaButton_PaginaGrupaBack = new ControlLibrary2015.Buttons.VistaButton
                {
                    TabStop = false,
                    Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Bold),
                    LookAndFeel = { CornerRadius = 2, BorderColor = System.Drawing.Color.Gray, BorderStyle = BorderStyles.LeftTopBottom, ButtonColor = System.Drawing.Color.WhiteSmoke, HoverColor = System.Drawing.Color.Silver, DrawHoverEffect = true, PreventFocus = true },
                    AutoSize = false,
                    Size = new System.Drawing.Size(widthGestiune / 2, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height - 1),
                    Margin = new Padding(1, 1, 0, 1),
                    ForeColor = System.Drawing.Color.Black,
                    Tag = "<<",
                    Image = Properties.Resources.chevron_left,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    ImageSize = new System.Drawing.Size(24, 18),
                    Text = string.Empty
                };
                vistaButton_PaginaGrupaBack.Cursor = Cursors.Hand;
                vistaButton_PaginaGrupaBack.Click += vistaButton_PaginaGrupaBack_Click;
                flowLayoutPanel_Grupe.Controls.Add(vistaButton_PaginaGrupaBack);


                var vistaButton_PaginaGrupaForward = new ControlLibrary2015.Buttons.VistaButton
                {
                    TabStop = false,
                    Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Bold),
                    LookAndFeel = { CornerRadius = 2, PreventFocus = true, BorderColor = System.Drawing.Color.Gray, BorderStyle = BorderStyles.RightTopBottom, ButtonColor = System.Drawing.Color.WhiteSmoke, HoverColor = System.Drawing.Color.Silver, DrawHoverEffect = true },
                    AutoSize = false,
                    Size = new System.Drawing.Size(widthGestiune / 2, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height - 1),
                    Margin = new Padding(0, 1, 1, 1),
                    ForeColor = System.Drawing.Color.Black,
                    Padding = new Padding(2),
                    Image = Properties.Resources.chevron_right,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    ImageSize = new System.Drawing.Size(24, 18),
                    Text = string.Empty
                };
                vistaButton_PaginaGrupaForward.Cursor = Cursors.Hand;
                vistaButton_PaginaGrupaForward.Click += vistaButton_PaginaGrupaForward_Click;
                flowLayoutPanel_Grupe.Controls.Add(vistaButton_PaginaGrupaForward);
            }

            // AutoSize is set after the controls are in place, and PerformLayout lets the panel
            // size itself to the new grid.
            flowLayoutPanel_Grupe.ResumeLayout();
            flowLayoutPanel_Grupe.AutoSize = true;
            flowLayoutPanel_Grupe.PerformLayout();

            // The group tab is kept only when the current level has more than one subgroup; it is
            // inserted at index 0 so it stays ahead of the other tab, and it is selected.
            if (dtGrupe.Rows.Count > 1)
            {
                if (!customTabControl_GrupeGestiuni.TabPages.Contains(customTabPage_Grupe))
                {
                    customTabControl_GrupeGestiuni.TabPages.Insert(0, customTabPage_Grupe);
                }
                customTabControl_GrupeGestiuni.SelectedTab = customTabPage_Grupe;
            }
            else
            {
                customTabControl_GrupeGestiuni.TabPages.Remove(customTabPage_Grupe);
            }
        }

        /// <summary>
        /// Returns a copy of the ARTICOLE_GRUPE rows exactly one dot-level below codGrupa, ordered
        /// by prioritate. The row for codGrupa itself is dropped, and an empty codGrupa returns the
        /// top-level codes.
        /// </summary>
        private DataTable GetSubGrupe(string codGrupa)
        {
            // Clone copies the schema only, and the matching rows are then copied into this empty
            // table.
            var dtGroups = ds_Data.Tables["ARTICOLE_GRUPE"].Clone(); // with no group it stays empty
            // With codGrupa "01", "01.02" passes: its remainder after three characters is "02",
            // which has no dot. "01.02.03" leaves "02.03" and fails. "01" passes as itself and is
            // removed below. "01X" fails because it has no dot and differs from the parent. With
            // an empty code, only the first character is removed, so "01" passes and "01.02"
            // fails.
            ds_Data.Tables["ARTICOLE_GRUPE"].AsEnumerable()
                    .Where(grupa =>
                        (codGrupa != string.Empty
                            ? grupa["COD"].ToString().StartsWith(codGrupa)
                            : true)
                        &&
                        (codGrupa != string.Empty
                            ? grupa["COD"].ToString().Contains(".") ||
                                grupa["COD"].ToString().Trim() == codGrupa
                            : true) 
                        &&
                        (!grupa["COD"].ToString()
                            .Remove(0, Math.Min(codGrupa.Length + 1, grupa["COD"].ToString().Length))
                            .Contains("."))
                    )
                    .OrderBy(p => p["prioritate"])
                    .CopyToDataTable(dtGroups, LoadOption.OverwriteChanges);

            // The parent row passes the filter and would appear as its own child, so it is deleted
            // here. Only the first row whose trimmed code matches is deleted.
            if (codGrupa != string.Empty)
            {
                foreach (DataRow dr in dtGroups.Rows)
                {
                    if (dr["cod"].ToString().Trim() == codGrupa)
                    {
                        dr.Delete();
                        break;
                    }
                }
                // AcceptChanges removes the Deleted row from Rows, so the indexed reads in
                // AfiseazaGrupe do not reach a deleted row and the row count is correct.
                dtGroups.AcceptChanges();
            }

            return dtGroups;
        }

        /// <summary>
        /// Rebuilds the current page of GESTIUNI_SETARI buttons. Unlike the group list, it
        /// recalculates cell sizes on every call and has no up button.
        /// </summary>
        private void AfiseazaGestiuni()
        {
            this.CalculeazaDetaliiAfisare();
            this.flowLayoutPanel_Gestiuni.SuspendLayout();
            this.flowLayoutPanel_Gestiuni.Controls.Clear();

            ControlLibrary2015.RadioButtons.VistaRadioButton radioButtonGrupa;
            DataRow dr = null;
            var nrCreate = 0;
            // The page arithmetic matches the group list without the up-button shift: with 11 data
            // cells, page 3 covers rows 22 to 32.
            var startIndex = (currentPageGestiuni - 1) * ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1);
            var stopIndex = Math.Min(
                currentPageGestiuni * ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1), ds_Data.GESTIUNI_SETARI.Rows.Count);
            for (var i = startIndex; i < stopIndex; i++)
            {
                if (nrCreate == ((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1))
                {
                    break;
                }

                dr = ds_Data.GESTIUNI_SETARI.Rows[i];

                radioButtonGrupa = new ControlLibrary2015.RadioButtons.VistaRadioButton
                {
                    TabStop = false,
                    Font = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Font,
                    LookAndFeel = { CornerRadius = 2, ButtonColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ButtonColor, BorderColor = System.Drawing.Color.Gray, HoverColor = System.Drawing.Color.DeepSkyBlue, DrawHoverEffect = true },
                    ForeColor = BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.ForeColor,
                    TextGlow = { OutLineColor = System.Drawing.Color.Black },
                    Appearance = Appearance.Button,
                    AutoSize = false,
                    Size = new System.Drawing.Size(widthGestiune, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height),
                    Margin = new Padding(1),
                    Padding = new Padding(2),
                    Tag = dr["cod_gestiune"].ToString(),
                    Text = dr["denumire_gestiune"].ToString().Trim(),
                    Cursor = Cursors.Hand,
                };
                // The check uses the untrimmed cod_gestiune text, so it must match codGestiune
                // exactly.
                radioButtonGrupa.Checked = radioButtonGrupa.Tag.ToString() == codGestiune;
                radioButtonGrupa.Click += radioBtnGestiune_Click;
                this.flowLayoutPanel_Gestiuni.Controls.Add(radioButtonGrupa);

                nrCreate++;
            }

            // As with the groups, fillers and paging buttons are added only when at least one data
            // button exists.
            if (this.flowLayoutPanel_Gestiuni.Controls.Count > 0)
            {
                Label label = null;
                for (var i = 0; i < (((nrMaxGrupePeColoana * nrMaxGrupePeRand) - 1) - nrCreate); i++)
                {
                    label = new Label
                    {
                        AutoSize = false,
                        Size = new System.Drawing.Size(widthGestiune, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height),
                        Margin = new Padding(1),
                        Text = string.Empty
                    };
                    this.flowLayoutPanel_Gestiuni.Controls.Add(label);
                }

                var vistaButton_PaginaGestiuniBack = new ControlLibrary2015.Buttons.VistaButton
                {
                    TabStop = false,
                    Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold),
                    LookAndFeel = { CornerRadius = 2, BorderColor = System.Drawing.Color.Gray, BorderStyle = BorderStyles.LeftTopBottom, PreventFocus = true, ButtonColor = System.Drawing.Color.WhiteSmoke, HoverColor = System.Drawing.Color.Silver, DrawHoverEffect = true },
                    AutoSize = false,
                    Margin = new Padding(1, 1, 0, 1),
                    Size = new System.Drawing.Size(widthGestiune / 2, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height - 1),
                    ForeColor = System.Drawing.Color.Black,
                    Cursor = Cursors.Hand,
                    Padding = new Padding(2),
                    Tag = "<<",
                    Image = Properties.Resources.chevron_left,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    ImageSize = new System.Drawing.Size(24, 18),
                    Text = string.Empty
                };
                vistaButton_PaginaGestiuniBack.Click += vistaButton_PaginaGestiuniBack_Click;
                this.flowLayoutPanel_Gestiuni.Controls.Add(vistaButton_PaginaGestiuniBack);

                var vistaButton_PaginaGestiuniForward = new ControlLibrary2015.Buttons.VistaButton
                {
                    TabStop = false,
                    Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold),
                    LookAndFeel = { CornerRadius = 2, BorderColor = System.Drawing.Color.Gray, BorderStyle = BorderStyles.RightTopBottom, PreventFocus = true, ButtonColor = System.Drawing.Color.WhiteSmoke, HoverColor = System.Drawing.Color.Silver, DrawHoverEffect = true },
                    AutoSize = false,
                    Margin = new Padding(0, 1, 1, 1),
                    Size = new System.Drawing.Size(widthGestiune / 2, BaseLine.Classes.ConfigGlobal.SetariGeneraleGrupa.Size.Height - 1),
                    ForeColor = System.Drawing.Color.Black,
                    Cursor = Cursors.Hand,
                    Padding = new Padding(2),
                    Tag = ">>",
                    Image = Properties.Resources.chevron_right,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    ImageSize = new System.Drawing.Size(24, 18),
                    Text = string.Empty
                };
                vistaButton_PaginaGestiuniForward.Click += vistaButton_PaginaGestiuniForward_Click;
                this.flowLayoutPanel_Gestiuni.Controls.Add(vistaButton_PaginaGestiuniForward);
            }

            this.flowLayoutPanel_Gestiuni.ResumeLayout();
            this.flowLayoutPanel_Gestiuni.AutoSize = true;
            this.flowLayoutPanel_Gestiuni.PerformLayout();

            // Visibility depends on dtToateGestiunile rather than on the paged GESTIUNI_SETARI
            // table. The tab is appended after the group tab and is not selected.
            if (dtToateGestiunile.Rows.Count > 1)
            {
                if (!this.customTabControl_GrupeGestiuni.TabPages.Contains(this.customTabPage_Gestiuni))
                {
                    this.customTabControl_GrupeGestiuni.TabPages.Add(this.customTabPage_Gestiuni);
                }
            }
            else
            {
                this.customTabControl_GrupeGestiuni.TabPages.Remove(this.customTabPage_Gestiuni);
            }
        }
    }
}
