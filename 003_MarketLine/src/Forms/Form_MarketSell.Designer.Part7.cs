/*
 * Configures menu items and grids, attaches the form's panels and event handlers, then resumes
 * layouts and ends initialization, so it must run after these were suspended and begun.
 */
using ControlLibrary2015;
using ControlLibrary2015.SVG;
using BaseLine;
using CashRegisters;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// The five search-field menu items share one Click handler and differ by their Tag
        /// strings.
        /// </summary>
        private void InitializeComponentPart7()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_MarketSell));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Text = "Tipareste bon comanda";
            this.toolStripMenuItemCustomText_TiparesteBonComanda.Click += new System.EventHandler(this.vistaButton_TiparesteBonComanda_Click);
            // 
            // toolStripMenuItemCustomText_RetiparesteBonFiscal
            // 
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
        ((byte)(238)));
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText_RetiparesteBonFiscal.Image")));
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Name = "toolStripMenuItemCustomText_RetiparesteBonFiscal";
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Size = new System.Drawing.Size(302, 51);
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.SVGImage.FillColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.SVGImage.SVGPath = "MarketLine.Resources.SVG._2_6___Operatii_case_marcat.svg";
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Text = "Retipareste bon fiscal";
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.TextCustom.Text = "daca bonul nu a iesit pe casa de marcat";
            this.toolStripMenuItemCustomText_RetiparesteBonFiscal.Click += new System.EventHandler(this.vistaButton_TiparesteBon_Click);
            // 
            // toolStripMenuItemCustom_AnuleazaVanzare
            // 
            this.toolStripMenuItemCustom_AnuleazaVanzare.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
        ((byte)(238)));
            this.toolStripMenuItemCustom_AnuleazaVanzare.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustom_AnuleazaVanzare.Image")));
            this.toolStripMenuItemCustom_AnuleazaVanzare.Name = "toolStripMenuItemCustom_AnuleazaVanzare";
            this.toolStripMenuItemCustom_AnuleazaVanzare.ShortcutKeyDisplayString = "";
            this.toolStripMenuItemCustom_AnuleazaVanzare.Size = new System.Drawing.Size(302, 51);
            this.toolStripMenuItemCustom_AnuleazaVanzare.SVGImage.FillColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCustom_AnuleazaVanzare.SVGImage.ImageSize = new System.Drawing.Size(32, 32);
            this.toolStripMenuItemCustom_AnuleazaVanzare.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_ban.svg";
            this.toolStripMenuItemCustom_AnuleazaVanzare.Text = "Anuleaza vanzare";
            this.toolStripMenuItemCustom_AnuleazaVanzare.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.toolStripMenuItemCustom_AnuleazaVanzare.TextCustom.Text = "F9";
            this.toolStripMenuItemCustom_AnuleazaVanzare.Click += new System.EventHandler(this.vistaButton_AnuleazaVanzare_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(299, 6);
            // 
            // toolStripMenuItemCustomText_IstoricVanzari
            // 
            this.toolStripMenuItemCustomText_IstoricVanzari.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
        ((byte)(238)));
            this.toolStripMenuItemCustomText_IstoricVanzari.ForeColor = System.Drawing.Color.Black;
            this.toolStripMenuItemCustomText_IstoricVanzari.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText_IstoricVanzari.Image")));
            this.toolStripMenuItemCustomText_IstoricVanzari.Name = "toolStripMenuItemCustomText_IstoricVanzari";
            this.toolStripMenuItemCustomText_IstoricVanzari.Size = new System.Drawing.Size(302, 51);
            this.toolStripMenuItemCustomText_IstoricVanzari.SVGImage.ImageSize = new System.Drawing.Size(32, 32);
            this.toolStripMenuItemCustomText_IstoricVanzari.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_rectangle_history.svg";
            this.toolStripMenuItemCustomText_IstoricVanzari.Text = "Istoric vanzari";
            this.toolStripMenuItemCustomText_IstoricVanzari.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.toolStripMenuItemCustomText_IstoricVanzari.TextCustom.Text = "F8";
            this.toolStripMenuItemCustomText_IstoricVanzari.Click += new System.EventHandler(this.vistaButton_IstoricVanzari_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(299, 6);
            // 
            // toolStripMenuItemCustomText4
            // 
            this.toolStripMenuItemCustomText4.AutoSize = false;
            this.toolStripMenuItemCustomText4.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
        ((byte)(238)));
            this.toolStripMenuItemCustomText4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText4.Image")));
            this.toolStripMenuItemCustomText4.Name = "toolStripMenuItemCustomText4";
            this.toolStripMenuItemCustomText4.Size = new System.Drawing.Size(322, 56);
            this.toolStripMenuItemCustomText4.SVGImage.ImageSize = new System.Drawing.Size(32, 32);
            this.toolStripMenuItemCustomText4.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_arrows_rotate.svg";
            this.toolStripMenuItemCustomText4.Text = "Sincronizeaza articole";
            this.toolStripMenuItemCustomText4.Click += new System.EventHandler(this.vistaButton_SincronizeazaArticole_Click);
            // 
            // toolStripMenuItemCustomText_Monetar
            // 
            this.toolStripMenuItemCustomText_Monetar.AutoSize = false;
            this.toolStripMenuItemCustomText_Monetar.Font = new System.Drawing.Font("Arial", 15F);
            this.toolStripMenuItemCustomText_Monetar.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText_Monetar.Image")));
            this.toolStripMenuItemCustomText_Monetar.Name = "toolStripMenuItemCustomText_Monetar";
            this.toolStripMenuItemCustomText_Monetar.Size = new System.Drawing.Size(302, 56);
            this.toolStripMenuItemCustomText_Monetar.SVGImage.SVGPath = "MarketLine.Resources.SVG.coins.svg";
            this.toolStripMenuItemCustomText_Monetar.Text = "Monetar";
            this.toolStripMenuItemCustomText_Monetar.Click += new System.EventHandler(this.toolStripMenuItemCustomText_Monetar_Click);
            // 
            // toolStripMenuItemCustomText_AfiseazaTastatura
            // 
            this.toolStripMenuItemCustomText_AfiseazaTastatura.AutoSize = false;
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Font = new System.Drawing.Font("Arial", 15F);
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText_AfiseazaTastatura.Image")));
            this.toolStripMenuItemCustomText_AfiseazaTastatura.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Name = "toolStripMenuItemCustomText_AfiseazaTastatura";
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Size = new System.Drawing.Size(302, 56);
            this.toolStripMenuItemCustomText_AfiseazaTastatura.SVGImage.ImageSize = new System.Drawing.Size(32, 32);
            this.toolStripMenuItemCustomText_AfiseazaTastatura.SVGImage.SVGPath = "MarketLine.Resources.SVG._7_1_Toolbar_Keyboard.svg";
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Text = "Afiseaza tastatura";
            this.toolStripMenuItemCustomText_AfiseazaTastatura.Click += new System.EventHandler(this.toolStripMenuItemCustomText_AfiseazaTastatura_Click);
            // 
            this.contextMenuStrip_CampuriCautare.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip_CampuriCautare.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCustomText2,
            this.toolStripSeparator2,
            this.toolStripMenuItemCustomText3,
            this.codPLUToolStripMenuItem,
            this.denumireToolStripMenuItem,
            this.toolStripSeparator3,
            this.clientToolStripMenuItem});
            this.contextMenuStrip_CampuriCautare.Name = "contextMenuStrip_OperatiiSpeciale";
            this.contextMenuStrip_CampuriCautare.Size = new System.Drawing.Size(189, 296);
            // 
            // toolStripMenuItemCustomText2
            // 
            this.toolStripMenuItemCustomText2.AutoSize = false;
            this.toolStripMenuItemCustomText2.Font = new System.Drawing.Font("Arial", 15F);
            this.toolStripMenuItemCustomText2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCustomText2.Image")));
            this.toolStripMenuItemCustomText2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCustomText2.Name = "toolStripMenuItemCustomText2";
            this.toolStripMenuItemCustomText2.Size = new System.Drawing.Size(196, 56);
            this.toolStripMenuItemCustomText2.SVGImage.SVGPath = "MarketLine.Resources.SVG.produse_search.svg";
            this.toolStripMenuItemCustomText2.Tag = "cod_bare";
            this.toolStripMenuItemCustomText2.Text = "Cod bare";
            this.toolStripMenuItemCustomText2.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.toolStripMenuItemCustomText2.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(185, 6);
            // 
            // toolStripMenuItemCustomText3
            // 
            this.toolStripMenuItemCustomText3.AutoSize = false;
            this.toolStripMenuItemCustomText3.Font = new System.Drawing.Font("Arial", 15F);
            this.toolStripMenuItemCustomText3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCustomText3.Name = "toolStripMenuItemCustomText3";
            this.toolStripMenuItemCustomText3.Size = new System.Drawing.Size(196, 56);
            this.toolStripMenuItemCustomText3.Tag = "cod";
            this.toolStripMenuItemCustomText3.Text = "Cod articol";
            this.toolStripMenuItemCustomText3.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.toolStripMenuItemCustomText3.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
            // 
            // codPLUToolStripMenuItem
            // 
            this.codPLUToolStripMenuItem.AutoSize = false;
            this.codPLUToolStripMenuItem.Font = new System.Drawing.Font("Arial", 15F);
            this.codPLUToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.codPLUToolStripMenuItem.Name = "codPLUToolStripMenuItem";
            this.codPLUToolStripMenuItem.Size = new System.Drawing.Size(196, 56);
            this.codPLUToolStripMenuItem.Tag = "cod_plu";
            this.codPLUToolStripMenuItem.Text = "Cod PLU";
            this.codPLUToolStripMenuItem.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.codPLUToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
            // 
            // denumireToolStripMenuItem
            // 
            this.denumireToolStripMenuItem.AutoSize = false;
            this.denumireToolStripMenuItem.Font = new System.Drawing.Font("Arial", 15F);
            this.denumireToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.denumireToolStripMenuItem.Name = "denumireToolStripMenuItem";
            this.denumireToolStripMenuItem.Size = new System.Drawing.Size(196, 56);
            this.denumireToolStripMenuItem.Tag = "denumire";
            this.denumireToolStripMenuItem.Text = "Denumire";
            this.denumireToolStripMenuItem.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.denumireToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(185, 6);
            // 
            // clientToolStripMenuItem
            // 
            this.clientToolStripMenuItem.AutoSize = false;
            this.clientToolStripMenuItem.Font = new System.Drawing.Font("Arial", 15F);
            this.clientToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.clientToolStripMenuItem.Name = "clientToolStripMenuItem";
            this.clientToolStripMenuItem.Size = new System.Drawing.Size(196, 56);
            this.clientToolStripMenuItem.Tag = "client";
            this.clientToolStripMenuItem.Text = "Client";
            this.clientToolStripMenuItem.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.clientToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
            // 
            // extendedDataGridView7
            // 
            this.extendedDataGridView7.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView7.AutoGenerateColumns = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView7.DefaultCellStyle = dataGridViewCellStyle1;
            this.extendedDataGridView7.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView7.Name = "extendedDataGridView7";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView7.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.extendedDataGridView7.Size = new System.Drawing.Size(240, 150);
            this.extendedDataGridView7.TabIndex = 0;
            // 
            // cODDataGridViewTextBoxColumn1
            // 
            this.cODDataGridViewTextBoxColumn1.DataPropertyName = "COD";
            this.cODDataGridViewTextBoxColumn1.HeaderText = "COD";
            this.cODDataGridViewTextBoxColumn1.Name = "cODDataGridViewTextBoxColumn1";
            this.cODDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dENUMIREDataGridViewTextBoxColumn1
            // 
            this.dENUMIREDataGridViewTextBoxColumn1.DataPropertyName = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn1.HeaderText = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn1.Name = "dENUMIREDataGridViewTextBoxColumn1";
            this.dENUMIREDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // extendedDataGridView19
            // 
            this.extendedDataGridView19.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView19.AutoGenerateColumns = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView19.DefaultCellStyle = dataGridViewCellStyle3;
            this.extendedDataGridView19.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView19.Name = "extendedDataGridView19";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView19.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.extendedDataGridView19.Size = new System.Drawing.Size(240, 150);
            this.extendedDataGridView19.TabIndex = 0;
            // 
            // dENUMIREDataGridViewTextBoxColumn2
            // 
            this.dENUMIREDataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dENUMIREDataGridViewTextBoxColumn2.DataPropertyName = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn2.HeaderText = "Denumire";
            this.dENUMIREDataGridViewTextBoxColumn2.Name = "dENUMIREDataGridViewTextBoxColumn2";
            this.dENUMIREDataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewScrollBarHelperColumn8
            // 
            this.dataGridViewScrollBarHelperColumn8.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn8.Name = "dataGridViewScrollBarHelperColumn8";
            this.dataGridViewScrollBarHelperColumn8.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn8.Width = 17;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "DENUMIRE";
            this.dataGridViewTextBoxColumn4.HeaderText = "DENUMIRE";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // extendedDataGridView9
            // 
            this.extendedDataGridView9.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView9.AutoGenerateColumns = true;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView9.DefaultCellStyle = dataGridViewCellStyle5;
            this.extendedDataGridView9.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView9.Name = "extendedDataGridView9";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView9.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.extendedDataGridView9.Size = new System.Drawing.Size(240, 150);
            this.extendedDataGridView9.TabIndex = 0;
            // 
            // dataGridViewScrollBarHelperColumn11
            // 
            this.dataGridViewScrollBarHelperColumn11.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn11.Name = "dataGridViewScrollBarHelperColumn11";
            this.dataGridViewScrollBarHelperColumn11.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn11.Width = 17;
            // 
            // extendedDataGridView13
            // 
            this.extendedDataGridView13.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView13.AutoGenerateColumns = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.extendedDataGridView13.DefaultCellStyle = dataGridViewCellStyle7;
            this.extendedDataGridView13.Location = new System.Drawing.Point(0, 0);
            this.extendedDataGridView13.Name = "extendedDataGridView13";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.extendedDataGridView13.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.extendedDataGridView13.Size = new System.Drawing.Size(240, 150);
            this.extendedDataGridView13.TabIndex = 0;
            // 
            // cODDataGridViewTextBoxColumn2
            // 
            this.cODDataGridViewTextBoxColumn2.DataPropertyName = "COD";
            this.cODDataGridViewTextBoxColumn2.HeaderText = "COD";
            this.cODDataGridViewTextBoxColumn2.Name = "cODDataGridViewTextBoxColumn2";
            this.cODDataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dENUMIREDataGridViewTextBoxColumn111
            // 
            this.dENUMIREDataGridViewTextBoxColumn111.DataPropertyName = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn111.HeaderText = "DENUMIRE";
            this.dENUMIREDataGridViewTextBoxColumn111.Name = "dENUMIREDataGridViewTextBoxColumn111";
            this.dENUMIREDataGridViewTextBoxColumn111.ReadOnly = true;
            // 
            // dataGridViewEx6
            // 
            this.dataGridViewEx6.AllwaysPositionOnLastRow = false;
            this.dataGridViewEx6.DataSource = this.bs_Grupe;
            this.dataGridViewEx6.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewEx6.Name = "dataGridViewEx6";
            this.dataGridViewEx6.Size = new System.Drawing.Size(240, 150);
            this.dataGridViewEx6.TabIndex = 0;
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(984, 710);
            this.Controls.Add(this.panel_MAIN);
            this.Controls.Add(this.panel_MainCautare);
            this.Controls.Add(this.panel_CitireCantitateCantar);
            this.Controls.Add(this.panel_TopButoaneClient);
            this.Controls.Add(this.panel_TopInformatiiComanda);
            this.Controls.Add(this.panel_OperatiiBonComanda);
            this.helpProvider.SetHelpKeyword(this, "370");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.KeyPreview = true;
            this.Name = "Form_MarketSell";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.Text = "Vanzare magazin";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_MarketSell_FormClosed);
            this.Load += new System.EventHandler(this.Form_MarketSell_Load);
            this.Shown += new System.EventHandler(this.Form_MarketSell_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_MarketSell_KeyDown);
            this.Resize += new System.EventHandler(this.Form_MarketSell_Resize);
            this.panel_TopInformatiiComanda.ResumeLayout(false);
            this.panel_TopInformatiiComanda.PerformLayout();
            this.flowLayoutPanel_BonuriDeschise.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel_OperatiiBonComanda.ResumeLayout(false);
            this.panel_OperatiiBonComanda.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.panel_LogOut.ResumeLayout(false);
            this.panel_ButoaneOperatiiArticol.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel_MAIN.ResumeLayout(false);
            this.panel_Clienti.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.richTextBox_CautaClient)).EndInit();
            this.panel_TipDocumentTransfer.ResumeLayout(false);
            this.panel_TipDocumentTransfer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_TipDocumentTransfer.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_TipDocumentTransfer)).EndInit();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Clienti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Clienti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_Data)).EndInit();
            this.panel_IstoricVanzari.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Istoric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Comenzi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTimeCustom_Istoric.Combobox_An)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTimeCustom_Istoric.Combobox_Luna)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit)).EndInit();
            this.complexDateTimeCustom_Istoric.ResumeLayout(false);
            this.panel_MainArticole.ResumeLayout(false);
            this.panel_ArticoleVandute.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_ArticoleVandute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_ComenziDetalii)).EndInit();
            this.panel_ArticoleDeVanzare.ResumeLayout(false);
            this.panel_TopButoaneArticoleDeVanzare.ResumeLayout(false);
            this.panel_ControlsListViewArticole.ResumeLayout(false);
            this.panel_ComboboxGrupeListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Grupe.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Grupe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_ArticoleGrupe)).EndInit();
            this.panel_ComboboxGestiuniListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Gestiuni.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Gestiuni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_GestiuniSetari)).EndInit();
            this.panel_ButoaneNavigareGrupeGestiuni.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel_ControlsButtonViewArticole.ResumeLayout(false);
            this.panel_ArticoleButtonView.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.flowLayoutPanel_Pagini.ResumeLayout(false);
            this.panel_ArticoleListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Articole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Column_ArticoleGrupa.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Grupe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Articole)).EndInit();
            this.panel_Rapoarte.ResumeLayout(false);
            this.tabControlCustom_Rapoarte.TabContainer.ResumeLayout(false);
            this.tabControlCustom_Rapoarte.TabPanelButtons.ResumeLayout(false);
            this.tabControlCustom_Rapoarte.ResumeLayout(false);
            this.panel_RaportFactura.ResumeLayout(false);
            this.panel_RaportFactura.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.richTextBox_InformatiiSuplimentareFactura)).EndInit();
            this.panel_RaportGeneric.ResumeLayout(false);
            this.panel_Incasare.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Incasari)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Incasari)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_Tables)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.panel_CitireCantitateCantar.ResumeLayout(false);
            this.panel_PrelareCantitateCantar.ResumeLayout(false);
            this.panel_CitireContinuaCantar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_Cantitate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_CautaArticol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnComboboxEx_ArticoleGlobalValoric)).EndInit();
            this.panel_MainCautare.ResumeLayout(false);
            this.panel_MainCautare.PerformLayout();
            this.flowLayoutPanel_ButoaneCautare.ResumeLayout(false);
            this.panel_TopButoaneClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_ArticoleGlobalValoric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView20)).EndInit();
            this.contextMenuStrip_OperatiiSpeciale.ResumeLayout(false);
            this.contextMenuStrip_CampuriCautare.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx6)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
