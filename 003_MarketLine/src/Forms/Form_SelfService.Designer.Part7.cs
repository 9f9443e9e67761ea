/*
 * Sets the remaining menu items, grid columns and form properties, wires the form's events, then
 * resumes layout and ends component initialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MarketLine.Classes;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        private void InitializeComponentPart7()
        {
               this.toolStripSeparator3.Name = "toolStripSeparator3";
           this.toolStripSeparator3.Size = new System.Drawing.Size(185, 6);
           // clientToolStripMenuItem
           this.clientToolStripMenuItem.AutoSize = false;
           this.clientToolStripMenuItem.Font = new System.Drawing.Font("Arial", 15F);
           this.clientToolStripMenuItem.Image = null;
           this.clientToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
           this.clientToolStripMenuItem.Name = "clientToolStripMenuItem";
           this.clientToolStripMenuItem.Size = new System.Drawing.Size(196, 56);
           this.clientToolStripMenuItem.Tag = "client";
           this.clientToolStripMenuItem.Text = "Client";
           this.clientToolStripMenuItem.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
           this.clientToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemCustomText2_Click);
           // contextMenuStrip_Bonuri
           this.contextMenuStrip_Bonuri.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCustomText_LatimeMeniuBonuri,
            this.toolStripMenuItemCustomText6,
            this.toolStripMenuItemCustomText7});
           this.contextMenuStrip_Bonuri.Name = "contextMenuStrip_Bonuri";
           this.contextMenuStrip_Bonuri.Size = new System.Drawing.Size(231, 144);
           // toolStripMenuItemCustomText_LatimeMeniuBonuri
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Enabled = false;
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.ForeColor = System.Drawing.Color.White;
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Image = null;
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Name = "toolStripMenuItemCustomText_LatimeMeniuBonuri";
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Size = new System.Drawing.Size(230, 38);
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Tag = "latime";
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Text = "----------------------------";
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.TextCustom.Text = null;
           this.toolStripMenuItemCustomText_LatimeMeniuBonuri.Visible = false;
           // toolStripMenuItemCustomText6
           this.toolStripMenuItemCustomText6.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold);
           this.toolStripMenuItemCustomText6.Image = global::MarketLine.Properties.Resources.icon_report;
           this.toolStripMenuItemCustomText6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
           this.toolStripMenuItemCustomText6.Name = "toolStripMenuItemCustomText6";
           this.toolStripMenuItemCustomText6.Size = new System.Drawing.Size(230, 51);
           this.toolStripMenuItemCustomText6.Text = "Bon 12";
           this.toolStripMenuItemCustomText6.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
           this.toolStripMenuItemCustomText6.TextCustom.Text = "142.25 RON";
           this.toolStripMenuItemCustomText6.TextCustom.TextAlign = System.Drawing.ContentAlignment.BottomRight;
           // toolStripMenuItemCustomText7
           this.toolStripMenuItemCustomText7.Font = new System.Drawing.Font("Arial", 15F);
           this.toolStripMenuItemCustomText7.Image = null;
           this.toolStripMenuItemCustomText7.Name = "toolStripMenuItemCustomText7";
           this.toolStripMenuItemCustomText7.Size = new System.Drawing.Size(230, 51);
           this.toolStripMenuItemCustomText7.Text = "Bon 34";
           this.toolStripMenuItemCustomText7.TextCustom.Font = new System.Drawing.Font("Arial", 8.25F);
           this.toolStripMenuItemCustomText7.TextCustom.Text = "500.32 RON";
           this.toolStripMenuItemCustomText7.TextCustom.TextAlign = System.Drawing.ContentAlignment.BottomRight;
           // extendedDataGridView7
           this.extendedDataGridView7.AllwaysPositionOnLastRow = false;
           this.extendedDataGridView7.Location = new System.Drawing.Point(0, 0);
           this.extendedDataGridView7.Name = "extendedDataGridView7";
           this.extendedDataGridView7.Size = new System.Drawing.Size(240, 150);
           this.extendedDataGridView7.TabIndex = 0;
           cODDataGridViewTextBoxColumn1.DataPropertyName = "COD";
           cODDataGridViewTextBoxColumn1.HeaderText = "COD";
           cODDataGridViewTextBoxColumn1.Name = "cODDataGridViewTextBoxColumn1";
           cODDataGridViewTextBoxColumn1.ReadOnly = true;
           dENUMIREDataGridViewTextBoxColumn1.DataPropertyName = "DENUMIRE";
           dENUMIREDataGridViewTextBoxColumn1.HeaderText = "DENUMIRE";
           dENUMIREDataGridViewTextBoxColumn1.Name = "dENUMIREDataGridViewTextBoxColumn1";
           dENUMIREDataGridViewTextBoxColumn1.ReadOnly = true;
           // extendedDataGridView19
           this.extendedDataGridView19.AllwaysPositionOnLastRow = false;
           this.extendedDataGridView19.Location = new System.Drawing.Point(0, 0);
           this.extendedDataGridView19.Name = "extendedDataGridView19";
           this.extendedDataGridView19.Size = new System.Drawing.Size(240, 150);
           this.extendedDataGridView19.TabIndex = 0;
           dENUMIREDataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
           dENUMIREDataGridViewTextBoxColumn2.DataPropertyName = "DENUMIRE";
           dENUMIREDataGridViewTextBoxColumn2.HeaderText = "Denumire";
           dENUMIREDataGridViewTextBoxColumn2.Name = "dENUMIREDataGridViewTextBoxColumn2";
           dENUMIREDataGridViewTextBoxColumn2.ReadOnly = true;
           // dataGridViewScrollBarHelperColumn8
           this.dataGridViewScrollBarHelperColumn8.HeaderText = "";
           this.dataGridViewScrollBarHelperColumn8.Name = "dataGridViewScrollBarHelperColumn8";
           this.dataGridViewScrollBarHelperColumn8.ReadOnly = true;
           this.dataGridViewScrollBarHelperColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
           this.dataGridViewScrollBarHelperColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
           this.dataGridViewScrollBarHelperColumn8.Width = 17;
           dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
           dataGridViewTextBoxColumn4.DataPropertyName = "DENUMIRE";
           dataGridViewTextBoxColumn4.HeaderText = "DENUMIRE";
           dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
           dataGridViewTextBoxColumn4.ReadOnly = true;
           // extendedDataGridView9
           this.extendedDataGridView9.AllwaysPositionOnLastRow = false;
           this.extendedDataGridView9.Location = new System.Drawing.Point(0, 0);
           this.extendedDataGridView9.Name = "extendedDataGridView9";
           this.extendedDataGridView9.Size = new System.Drawing.Size(240, 150);
           this.extendedDataGridView9.TabIndex = 0;
           // dataGridViewScrollBarHelperColumn11
           this.dataGridViewScrollBarHelperColumn11.HeaderText = "";
           this.dataGridViewScrollBarHelperColumn11.Name = "dataGridViewScrollBarHelperColumn11";
           this.dataGridViewScrollBarHelperColumn11.ReadOnly = true;
           this.dataGridViewScrollBarHelperColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.False;
           this.dataGridViewScrollBarHelperColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
           this.dataGridViewScrollBarHelperColumn11.Width = 17;
           // extendedDataGridView13
           this.extendedDataGridView13.AllwaysPositionOnLastRow = false;
           this.extendedDataGridView13.Location = new System.Drawing.Point(0, 0);
           this.extendedDataGridView13.Name = "extendedDataGridView13";
           this.extendedDataGridView13.Size = new System.Drawing.Size(240, 150);
           this.extendedDataGridView13.TabIndex = 0;
           cODDataGridViewTextBoxColumn2.DataPropertyName = "COD";
           cODDataGridViewTextBoxColumn2.HeaderText = "COD";
           cODDataGridViewTextBoxColumn2.Name = "cODDataGridViewTextBoxColumn2";
           cODDataGridViewTextBoxColumn2.ReadOnly = true;
           dENUMIREDataGridViewTextBoxColumn111.DataPropertyName = "DENUMIRE";
           dENUMIREDataGridViewTextBoxColumn111.HeaderText = "DENUMIRE";
           dENUMIREDataGridViewTextBoxColumn111.Name = "dENUMIREDataGridViewTextBoxColumn111";
           dENUMIREDataGridViewTextBoxColumn111.ReadOnly = true;
           // dataGridViewEx2
           this.dataGridViewEx2.AllwaysPositionOnLastRow = false;
           this.dataGridViewEx2.DataSource = this.bs_Grupe;
           this.dataGridViewEx2.Location = new System.Drawing.Point(0, 0);
           this.dataGridViewEx2.Name = "dataGridViewEx2";
           this.dataGridViewEx2.Size = new System.Drawing.Size(240, 150);
           this.dataGridViewEx2.TabIndex = 0;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1129, 826);
            this.Controls.Add(this.panel_MAIN);
            this.Controls.Add(this.panel_MainCautare);
            this.Controls.Add(this.panel_CitireCantitateCantar);
            this.Controls.Add(this.panel_OperatiiBonComanda);
            this.helpProvider.SetHelpKeyword(this, "370");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.KeyPreview = true;
            this.Name = "Form_SelfService";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.Text = "Vanzare magazin";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_MarketSell_FormClosed);
            this.Load += new System.EventHandler(this.Form_MarketSell_Load);
            this.Shown += new System.EventHandler(this.Form_MarketSell_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_MarketSell_KeyDown);
            this.Resize += new System.EventHandler(this.Form_MarketSell_Resize);

            this.panel_OperatiiBonComanda.ResumeLayout(false);
            this.panel_OperatiiBonComanda.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel_ButoaneOperatiiArticol.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel_MAIN.ResumeLayout(false);
            this.panel_MainArticole.ResumeLayout(false);
            this.panel_ArticoleVandute.ResumeLayout(false);
            this.panel_InformatiiComanda.ResumeLayout(false);
            this.panel_InformatiiComanda.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_ArticoleVandute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_ComenziDetalii)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_Data)).EndInit();
            this.panel_ArticoleDeVanzare.ResumeLayout(false);
            this.panel_ModVizualizareArticole.ResumeLayout(false);
            this.panel_ArticoleButtonView.ResumeLayout(false);
            this.flowLayoutPanel_Pagini.ResumeLayout(false);
            this.customTabControl_GrupeGestiuni.ResumeLayout(false);
            this.customTabPage_Grupe.ResumeLayout(false);
            this.customTabPage_Gestiuni.ResumeLayout(false);
            this.panel_ArticoleListView.ResumeLayout(false);
            this.panel_ArticoleListViewSecondary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Articole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMultiColumnComboboxEx_CodGrupa.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Grupe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Articole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Gestiuni.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Gestiuni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_GestiuniSetari)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Grupe.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_Grupe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_ArticoleGrupe)).EndInit();
            this.panel_Rapoarte.ResumeLayout(false);
            this.customTabControl_Rapoarte.ResumeLayout(false);
            this.panel_RaportFactura.ResumeLayout(false);
            this.panel_RaportFactura.PerformLayout();
            this.panel_RaportGeneric.ResumeLayout(false);
            this.panel_Incasare.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Incasari)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Incasari)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_Tables)).EndInit();
            this.panel_Clienti.ResumeLayout(false);
            this.panel_Clienti.PerformLayout();
            this.panel_TipDocumentTransfer.ResumeLayout(false);
            this.panel_TipDocumentTransfer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_TipDocumentTransfer.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbo_TipDocumentTransfer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Clienti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Clienti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_Comenzi)).EndInit();
            this.panel_IstoricVanzari.ResumeLayout(false);
            this.panel_IstoricVanzari.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_Istoric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTime_Istoric.Combobox_An.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTime_Istoric.Combobox_An)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTime_Istoric.Combobox_Luna.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.complexDateTime_Istoric.Combobox_Luna)).EndInit();
            this.complexDateTime_Istoric.ResumeLayout(false);
            this.complexDateTime_Istoric.PerformLayout();
            this.panel_CitireCantitateCantar.ResumeLayout(false);
            this.panel_PrelareCantitateCantar.ResumeLayout(false);
            this.panel_CitireContinuaCantar.ResumeLayout(false);
            this.panel_TxtCautare.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnComboboxEx_ArticoleGlobalValoric.DataGridViewComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnComboboxEx_ArticoleGlobalValoric)).EndInit();
            this.panel_MainCautare.ResumeLayout(false);
            this.panel_MainCautare.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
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
            this.contextMenuStrip_Bonuri.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
