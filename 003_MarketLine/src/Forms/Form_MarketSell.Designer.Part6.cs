/*
 * Sets display, binding and style properties for grid columns, several read-only grids and the
 * special-operations context menu.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// Each grid gets its own new cell style objects, so no two grids share one.
        /// </summary>
        private void InitializeComponentPart6()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_MarketSell));
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N4";
            dataGridViewCellStyle2.NullValue = null;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column2.HeaderText = "Pret cu TVA";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 80;
            this.Column3.DataPropertyName = "cont_ven";
            this.Column3.HeaderText = "Cont";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 80;
            this.ColumnVindeGlobalValoric.HeaderText = "Vinde";
            this.ColumnVindeGlobalValoric.MinimumWidth = 70;
            this.ColumnVindeGlobalValoric.Name = "ColumnVindeGlobalValoric";
            this.ColumnVindeGlobalValoric.ReadOnly = true;
            this.ColumnVindeGlobalValoric.Text = "Vinde";
            this.ColumnVindeGlobalValoric.UseColumnTextForButtonValue = true;
            this.ColumnVindeGlobalValoric.Width = 70;
            // 
            // dataGridViewScrollBarHelperColumn7
            // 
            this.dataGridViewScrollBarHelperColumn7.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn7.Name = "dataGridViewScrollBarHelperColumn7";
            this.dataGridViewScrollBarHelperColumn7.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn7.Width = 17;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "COD";
            this.dataGridViewTextBoxColumn2.HeaderText = "COD";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // extendedDataGridView2
            // 
            this.extendedDataGridView2.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView2.AutoGenerateColumns = true;
            this.extendedDataGridView2.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView2.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView2.ColumnHeadersHeight = 4;
            this.extendedDataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView2.DefaultCellStyle = dataGridViewCellStyle3;
            this.extendedDataGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView2.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView2.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView2.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView2.Name = "extendedDataGridView2";
            this.extendedDataGridView2.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.extendedDataGridView2.RowHeadersWidth = 25;
            this.extendedDataGridView2.RowTemplateEx.Height = 20;
            this.extendedDataGridView2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView2.Size = new System.Drawing.Size(248, 163);
            this.extendedDataGridView2.TabIndex = 0;
            // 
            // extendedDataGridView3
            // 
            this.extendedDataGridView3.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView3.AutoGenerateColumns = true;
            this.extendedDataGridView3.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView3.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView3.ColumnHeadersHeight = 4;
            this.extendedDataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView3.DefaultCellStyle = dataGridViewCellStyle5;
            this.extendedDataGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView3.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView3.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView3.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView3.Name = "extendedDataGridView3";
            this.extendedDataGridView3.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView3.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.extendedDataGridView3.RowHeadersWidth = 25;
            this.extendedDataGridView3.RowTemplateEx.Height = 20;
            this.extendedDataGridView3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView3.Size = new System.Drawing.Size(248, 163);
            this.extendedDataGridView3.TabIndex = 0;
            // 
            // extendedDataGridView4
            // 
            this.extendedDataGridView4.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView4.AutoGenerateColumns = true;
            this.extendedDataGridView4.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView4.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView4.ColumnHeadersHeight = 4;
            this.extendedDataGridView4.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView4.DefaultCellStyle = dataGridViewCellStyle7;
            this.extendedDataGridView4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView4.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView4.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView4.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView4.Name = "extendedDataGridView4";
            this.extendedDataGridView4.ReadOnly = true;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView4.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.extendedDataGridView4.RowHeadersWidth = 25;
            this.extendedDataGridView4.RowTemplateEx.Height = 20;
            this.extendedDataGridView4.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView4.Size = new System.Drawing.Size(168, 163);
            this.extendedDataGridView4.TabIndex = 0;
            // 
            // extendedDataGridView5
            // 
            this.extendedDataGridView5.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView5.AutoGenerateColumns = true;
            this.extendedDataGridView5.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.extendedDataGridView5.ColumnHeadersHeight = 4;
            this.extendedDataGridView5.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.extendedDataGridView5.ColumnHeadersVisible = false;
            this.extendedDataGridView5.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4,
            this.Column5,
            this.dataGridViewScrollBarHelperColumn9});
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView5.DefaultCellStyle = dataGridViewCellStyle9;
            this.extendedDataGridView5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView5.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView5.Name = "extendedDataGridView5";
            this.extendedDataGridView5.ReadOnly = true;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView5.RowHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.extendedDataGridView5.RowHeadersVisible = false;
            this.extendedDataGridView5.RowTemplateEx.Height = 25;
            this.extendedDataGridView5.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView5.Size = new System.Drawing.Size(198, 158);
            this.extendedDataGridView5.TabIndex = 0;
            this.extendedDataGridView5.UseScrollBarHelperColumn = true;
            // 
            // Column4
            // 
            this.Column4.DataPropertyName = "cod";
            this.Column4.HeaderText = "Column4";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Width = 30;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.DataPropertyName = "descriere";
            this.Column5.HeaderText = "Column5";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // dataGridViewScrollBarHelperColumn9
            // 
            this.dataGridViewScrollBarHelperColumn9.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn9.Name = "dataGridViewScrollBarHelperColumn9";
            this.dataGridViewScrollBarHelperColumn9.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn9.Width = 17;
            // 
            // extendedDataGridView12
            // 
            this.extendedDataGridView12.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView12.AutoGenerateColumns = true;
            this.extendedDataGridView12.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView12.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView12.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView12.ColumnHeadersHeight = 4;
            this.extendedDataGridView12.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView12.DefaultCellStyle = dataGridViewCellStyle11;
            this.extendedDataGridView12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView12.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView12.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView12.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView12.MultiSelect = false;
            this.extendedDataGridView12.Name = "extendedDataGridView12";
            this.extendedDataGridView12.ReadOnly = true;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView12.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.extendedDataGridView12.RowTemplateEx.Height = 20;
            this.extendedDataGridView12.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView12.Size = new System.Drawing.Size(250, 163);
            this.extendedDataGridView12.TabIndex = 0;
            // 
            // dataGridViewScrollBarHelperColumn6
            // 
            this.dataGridViewScrollBarHelperColumn6.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn6.Name = "dataGridViewScrollBarHelperColumn6";
            this.dataGridViewScrollBarHelperColumn6.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn6.Width = 17;
            // 
            // dataGridViewScrollBarHelperColumn5
            // 
            this.dataGridViewScrollBarHelperColumn5.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn5.Name = "dataGridViewScrollBarHelperColumn5";
            this.dataGridViewScrollBarHelperColumn5.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn5.Width = 17;
            // 
            // extendedDataGridView8
            // 
            this.extendedDataGridView8.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView8.AutoGenerateColumns = true;
            this.extendedDataGridView8.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView8.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView8.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView8.ColumnHeadersHeight = 4;
            this.extendedDataGridView8.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView8.DefaultCellStyle = dataGridViewCellStyle13;
            this.extendedDataGridView8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView8.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView8.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView8.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView8.MultiSelect = false;
            this.extendedDataGridView8.Name = "extendedDataGridView8";
            this.extendedDataGridView8.ReadOnly = true;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView8.RowHeadersDefaultCellStyle = dataGridViewCellStyle14;
            this.extendedDataGridView8.RowTemplateEx.Height = 20;
            this.extendedDataGridView8.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView8.Size = new System.Drawing.Size(250, 163);
            this.extendedDataGridView8.TabIndex = 0;
            // 
            // extendedDataGridView10
            // 
            this.extendedDataGridView10.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView10.AutoGenerateColumns = true;
            this.extendedDataGridView10.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView10.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView10.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView10.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView10.DefaultCellStyle = dataGridViewCellStyle15;
            this.extendedDataGridView10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView10.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView10.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView10.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView10.MultiSelect = false;
            this.extendedDataGridView10.Name = "extendedDataGridView10";
            this.extendedDataGridView10.ReadOnly = true;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView10.RowHeadersDefaultCellStyle = dataGridViewCellStyle16;
            this.extendedDataGridView10.RowTemplateEx.Height = 20;
            this.extendedDataGridView10.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView10.Size = new System.Drawing.Size(241, 165);
            this.extendedDataGridView10.TabIndex = 0;
            // 
            // extendedDataGridView11
            // 
            this.extendedDataGridView11.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView11.AutoGenerateColumns = true;
            this.extendedDataGridView11.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView11.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView11.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView11.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView11.DefaultCellStyle = dataGridViewCellStyle17;
            this.extendedDataGridView11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView11.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView11.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView11.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView11.MultiSelect = false;
            this.extendedDataGridView11.Name = "extendedDataGridView11";
            this.extendedDataGridView11.ReadOnly = true;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView11.RowHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.extendedDataGridView11.RowTemplateEx.Height = 20;
            this.extendedDataGridView11.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView11.Size = new System.Drawing.Size(241, 165);
            this.extendedDataGridView11.TabIndex = 0;
            // 
            // extendedDataGridView14
            // 
            this.extendedDataGridView14.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView14.AutoGenerateColumns = true;
            this.extendedDataGridView14.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView14.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView14.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView14.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView14.DefaultCellStyle = dataGridViewCellStyle19;
            this.extendedDataGridView14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView14.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView14.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView14.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView14.MultiSelect = false;
            this.extendedDataGridView14.Name = "extendedDataGridView14";
            this.extendedDataGridView14.ReadOnly = true;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView14.RowHeadersDefaultCellStyle = dataGridViewCellStyle20;
            this.extendedDataGridView14.RowTemplateEx.Height = 20;
            this.extendedDataGridView14.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView14.Size = new System.Drawing.Size(250, 163);
            this.extendedDataGridView14.TabIndex = 0;
            // 
            // extendedDataGridView16
            // 
            this.extendedDataGridView16.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView16.AutoGenerateColumns = true;
            this.extendedDataGridView16.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView16.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView16.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView16.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle21.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle21.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle21.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle21.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView16.DefaultCellStyle = dataGridViewCellStyle21;
            this.extendedDataGridView16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView16.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView16.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView16.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView16.MultiSelect = false;
            this.extendedDataGridView16.Name = "extendedDataGridView16";
            this.extendedDataGridView16.ReadOnly = true;
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle22.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle22.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView16.RowHeadersDefaultCellStyle = dataGridViewCellStyle22;
            this.extendedDataGridView16.RowTemplateEx.Height = 20;
            this.extendedDataGridView16.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView16.Size = new System.Drawing.Size(250, 163);
            this.extendedDataGridView16.TabIndex = 0;
            // 
            // extendedDataGridView17
            // 
            this.extendedDataGridView17.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView17.AutoGenerateColumns = true;
            this.extendedDataGridView17.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView17.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // 
            // 
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.extendedDataGridView17.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView17.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle23.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle23.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle23.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle23.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle23.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView17.DefaultCellStyle = dataGridViewCellStyle23;
            this.extendedDataGridView17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDataGridView17.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.extendedDataGridView17.LookAndFeel.CurrentCellColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView17.LookAndFeel.CurrentRowColor = System.Drawing.Color.PeachPuff;
            this.extendedDataGridView17.MultiSelect = false;
            this.extendedDataGridView17.Name = "extendedDataGridView17";
            this.extendedDataGridView17.ReadOnly = true;
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle24.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle24.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle24.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle24.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle24.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView17.RowHeadersDefaultCellStyle = dataGridViewCellStyle24;
            this.extendedDataGridView17.RowTemplateEx.Height = 20;
            this.extendedDataGridView17.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.extendedDataGridView17.Size = new System.Drawing.Size(250, 163);
            this.extendedDataGridView17.TabIndex = 0;
            // 
            // extendedDataGridView20
            // 
            this.extendedDataGridView20.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView20.AutoGenerateColumns = true;
            this.extendedDataGridView20.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView20.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle25.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle25.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle25.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle25.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView20.DefaultCellStyle = dataGridViewCellStyle25;
            this.extendedDataGridView20.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView20.Name = "extendedDataGridView20";
            dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle26.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle26.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle26.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle26.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle26.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView20.RowHeadersDefaultCellStyle = dataGridViewCellStyle26;
            this.extendedDataGridView20.Size = new System.Drawing.Size(240, 150);
            this.extendedDataGridView20.TabIndex = 0;
            // 
            // cODGESTIUNEDataGridViewTextBoxColumn
            // 
            this.cODGESTIUNEDataGridViewTextBoxColumn.DataPropertyName = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn.HeaderText = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn.Name = "cODGESTIUNEDataGridViewTextBoxColumn";
            // 
            // iMPRIMANTADataGridViewTextBoxColumn
            // 
            this.iMPRIMANTADataGridViewTextBoxColumn.DataPropertyName = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn.HeaderText = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn.Name = "iMPRIMANTADataGridViewTextBoxColumn";
            // 
            // cATEGORIEDataGridViewTextBoxColumn
            // 
            this.cATEGORIEDataGridViewTextBoxColumn.DataPropertyName = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn.HeaderText = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn.Name = "cATEGORIEDataGridViewTextBoxColumn";
            // 
            // cODGESTIUNEDataGridViewTextBoxColumn1
            // 
            this.cODGESTIUNEDataGridViewTextBoxColumn1.DataPropertyName = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn1.HeaderText = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn1.Name = "cODGESTIUNEDataGridViewTextBoxColumn1";
            // 
            // iMPRIMANTADataGridViewTextBoxColumn1
            // 
            this.iMPRIMANTADataGridViewTextBoxColumn1.DataPropertyName = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn1.HeaderText = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn1.Name = "iMPRIMANTADataGridViewTextBoxColumn1";
            // 
            // cATEGORIEDataGridViewTextBoxColumn1
            // 
            this.cATEGORIEDataGridViewTextBoxColumn1.DataPropertyName = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn1.HeaderText = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn1.Name = "cATEGORIEDataGridViewTextBoxColumn1";
            // 
            // cODDataGridViewTextBoxColumn3
            // 
            this.cODDataGridViewTextBoxColumn3.DataPropertyName = "COD";
            this.cODDataGridViewTextBoxColumn3.HeaderText = "COD";
            this.cODDataGridViewTextBoxColumn3.Name = "cODDataGridViewTextBoxColumn3";
            // 
            // cODDataGridViewTextBoxColumn4
            // 
            this.cODDataGridViewTextBoxColumn4.DataPropertyName = "COD";
            this.cODDataGridViewTextBoxColumn4.HeaderText = "COD";
            this.cODDataGridViewTextBoxColumn4.Name = "cODDataGridViewTextBoxColumn4";
            // 
            // dENUMIREDataGridViewTextBoxColumn3
            // 
            this.dENUMIREDataGridViewTextBoxColumn3.DataPropertyName = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn3.HeaderText = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn3.Name = "dENUMIREDataGridViewTextBoxColumn3";
            // 
            // nrarticoleDataGridViewTextBoxColumn
            // 
            this.nrarticoleDataGridViewTextBoxColumn.DataPropertyName = "nr_articole";
            this.nrarticoleDataGridViewTextBoxColumn.HeaderText = "nr_articole";
            this.nrarticoleDataGridViewTextBoxColumn.Name = "nrarticoleDataGridViewTextBoxColumn";
            // 
            // cODGESTIUNEDataGridViewTextBoxColumn2
            // 
            this.cODGESTIUNEDataGridViewTextBoxColumn2.DataPropertyName = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn2.HeaderText = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn2.Name = "cODGESTIUNEDataGridViewTextBoxColumn2";
            // 
            // dENUMIREGESTIUNEDataGridViewTextBoxColumn2
            // 
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn2.DataPropertyName = "DENUMIRE_GESTIUNE";
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn2.HeaderText = "DENUMIRE_GESTIUNE";
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn2.Name = "dENUMIREGESTIUNEDataGridViewTextBoxColumn2";
            // 
            // prioritateDataGridViewTextBoxColumn
            // 
            this.prioritateDataGridViewTextBoxColumn.DataPropertyName = "prioritate";
            this.prioritateDataGridViewTextBoxColumn.HeaderText = "prioritate";
            this.prioritateDataGridViewTextBoxColumn.Name = "prioritateDataGridViewTextBoxColumn";
            // 
            // cODGESTIUNEDataGridViewTextBoxColumn3
            // 
            this.cODGESTIUNEDataGridViewTextBoxColumn3.DataPropertyName = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn3.HeaderText = "COD_GESTIUNE";
            this.cODGESTIUNEDataGridViewTextBoxColumn3.Name = "cODGESTIUNEDataGridViewTextBoxColumn3";
            // 
            // dENUMIREGESTIUNEDataGridViewTextBoxColumn
            // 
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn.DataPropertyName = "DENUMIRE_GESTIUNE";
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn.HeaderText = "DENUMIRE_GESTIUNE";
            this.dENUMIREGESTIUNEDataGridViewTextBoxColumn.Name = "dENUMIREGESTIUNEDataGridViewTextBoxColumn";
            // 
            // iMPRIMANTADataGridViewTextBoxColumn2
            // 
            this.iMPRIMANTADataGridViewTextBoxColumn2.DataPropertyName = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn2.HeaderText = "IMPRIMANTA";
            this.iMPRIMANTADataGridViewTextBoxColumn2.Name = "iMPRIMANTADataGridViewTextBoxColumn2";
            // 
            // cATEGORIEDataGridViewTextBoxColumn2
            // 
            this.cATEGORIEDataGridViewTextBoxColumn2.DataPropertyName = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn2.HeaderText = "CATEGORIE";
            this.cATEGORIEDataGridViewTextBoxColumn2.Name = "cATEGORIEDataGridViewTextBoxColumn2";
            // 
            // contextMenuStrip_OperatiiSpeciale
            // 
            this.contextMenuStrip_OperatiiSpeciale.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.contextMenuStrip_OperatiiSpeciale.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip_OperatiiSpeciale.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCustomText_TiparesteBonComanda,
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal,
            this.toolStripMenuItemCustom_AnuleazaVanzare,
            this.toolStripSeparator5,
            this.toolStripMenuItemCustomText_IstoricVanzari,
            this.toolStripSeparator4,
            this.toolStripMenuItemCustomText4,
            this.toolStripMenuItemCustomText_Monetar,
            this.toolStripMenuItemCustomText_AfiseazaTastatura});
            this.contextMenuStrip_OperatiiSpeciale.Name = "contextMenuStrip_OperatiiSpeciale";
            this.contextMenuStrip_OperatiiSpeciale.Size = new System.Drawing.Size(303, 393);
            this.contextMenuStrip_OperatiiSpeciale.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_OperatiiSpeciale_Opening);
            // 
            // toolStripMenuItemCustomText_TiparesteBonComanda
            // 
            this.toolStripMenuItemCustomText_TiparesteBonComanda.AutoSize = false;
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText_TiparesteBonComanda.Image")));
            this.toolStripMenuItemCustomText_TiparesteBonComanda.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Name = "toolStripMenuItemCustomText_TiparesteBonComanda";
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Size = new System.Drawing.Size(322, 56);
            this.toolStripMenuItemCustomText_TiparesteBonComanda.SVGImage.SVGPath = "MarketLine.Resources.SVG.print.svg";
        }
    }
}
