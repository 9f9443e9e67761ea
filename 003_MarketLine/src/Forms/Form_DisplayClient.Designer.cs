using ControlLibrary2015.Datagrids;

namespace MarketLine.Forms
{
	partial class Form_DisplayClient
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel_NoData = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel_Data = new System.Windows.Forms.Panel();
			this.extendedDataGridView_ArticoleVandute = new ControlLibrary2015.Datagrids.DataGridViewEx();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewScrollBarHelperColumn1 = new ControlLibrary2015.Datagrids.DataGridViewScrollBarHelperColumn();
			this.tableLayoutPanel_InformatiiBon = new System.Windows.Forms.TableLayoutPanel();
			this.panel_CitireCantitateCantar = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.lbl_PretUnitarProdusCantar = new System.Windows.Forms.Label();
			this.lbl_TotalProdusCantar = new System.Windows.Forms.Label();
			this.lbl_DenumireProdusCantar = new System.Windows.Forms.Label();
			this.lbl_CantitateCantar = new System.Windows.Forms.Label();
			this.panel_Rest = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbl_Rest = new System.Windows.Forms.Label();
			this.panel_Incasat = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lbl_Incasat = new System.Windows.Forms.Label();
			this.panel_Client = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.lbl_Client = new System.Windows.Forms.Label();
			this.panel_InformatiiBon = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.label_TOTAL = new System.Windows.Forms.Label();
			this.label_TotalPlata = new System.Windows.Forms.Label();
			this.panel_NoData.SuspendLayout();
			this.panel_Data.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_ArticoleVandute)).BeginInit();
			this.tableLayoutPanel_InformatiiBon.SuspendLayout();
			this.panel_CitireCantitateCantar.SuspendLayout();
			this.panel_Rest.SuspendLayout();
			this.panel_Incasat.SuspendLayout();
			this.panel_Client.SuspendLayout();
			this.panel_InformatiiBon.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_NoData
			// 
			this.panel_NoData.Controls.Add(this.label1);
			this.panel_NoData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_NoData.Location = new System.Drawing.Point(1, 33);
			this.panel_NoData.Name = "panel_NoData";
			this.panel_NoData.Size = new System.Drawing.Size(682, 539);
			this.panel_NoData.TabIndex = 45;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F);
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(682, 539);
			this.label1.TabIndex = 0;
			this.label1.Text = "Bine ati venit.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel_Data
			// 
			this.panel_Data.Controls.Add(this.extendedDataGridView_ArticoleVandute);
			this.panel_Data.Controls.Add(this.tableLayoutPanel_InformatiiBon);
			this.panel_Data.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_Data.Location = new System.Drawing.Point(1, 33);
			this.panel_Data.Name = "panel_Data";
			this.panel_Data.Size = new System.Drawing.Size(682, 539);
			this.panel_Data.TabIndex = 46;
			// 
			// extendedDataGridView_ArticoleVandute
			// 
			this.extendedDataGridView_ArticoleVandute.AllwaysPositionOnLastRow = false;
			this.extendedDataGridView_ArticoleVandute.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.BackColor = System.Drawing.SystemColors.Control;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.ForeColor = System.Drawing.SystemColors.WindowText;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersDefaultCellStyleEx.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.extendedDataGridView_ArticoleVandute.ColumnHeadersHeight = 30;
			this.extendedDataGridView_ArticoleVandute.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.dataGridViewScrollBarHelperColumn1});
			this.extendedDataGridView_ArticoleVandute.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedDataGridView_ArticoleVandute.Location = new System.Drawing.Point(0, 301);
			this.extendedDataGridView_ArticoleVandute.MultiSelect = false;
			this.extendedDataGridView_ArticoleVandute.Name = "extendedDataGridView_ArticoleVandute";
			this.extendedDataGridView_ArticoleVandute.ReadOnly = true;
			this.extendedDataGridView_ArticoleVandute.RowHeadersVisible = false;
			this.extendedDataGridView_ArticoleVandute.RowHeadersWidth = 25;
			this.extendedDataGridView_ArticoleVandute.RowTemplateEx.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.extendedDataGridView_ArticoleVandute.RowTemplateEx.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.extendedDataGridView_ArticoleVandute.RowTemplateEx.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.extendedDataGridView_ArticoleVandute.RowTemplateEx.Height = 40;
			this.extendedDataGridView_ArticoleVandute.Size = new System.Drawing.Size(682, 238);
			this.extendedDataGridView_ArticoleVandute.TabIndex = 45;
			this.extendedDataGridView_ArticoleVandute.TabStop = false;
			this.extendedDataGridView_ArticoleVandute.UseScrollBarHelperColumn = true;
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.DataPropertyName = "denumire_articol";
			this.Column1.HeaderText = "Articol";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column2
			// 
			this.Column2.DataPropertyName = "um";
			this.Column2.HeaderText = "UM";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Width = 60;
			// 
			// Column3
			// 
			this.Column3.DataPropertyName = "cantitate";
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle1.Format = "N3";
			this.Column3.DefaultCellStyle = dataGridViewCellStyle1;
			this.Column3.HeaderText = "Cantitate";
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			// 
			// Column4
			// 
			this.Column4.DataPropertyName = "total";
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle2.Format = "N2";
			this.Column4.DefaultCellStyle = dataGridViewCellStyle2;
			this.Column4.HeaderText = "Total";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			// 
			// dataGridViewScrollBarHelperColumn1
			// 
			this.dataGridViewScrollBarHelperColumn1.HeaderText = "";
			this.dataGridViewScrollBarHelperColumn1.Name = "dataGridViewScrollBarHelperColumn1";
			this.dataGridViewScrollBarHelperColumn1.ReadOnly = true;
			this.dataGridViewScrollBarHelperColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewScrollBarHelperColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dataGridViewScrollBarHelperColumn1.Width = 17;
			// 
			// tableLayoutPanel_InformatiiBon
			// 
			this.tableLayoutPanel_InformatiiBon.AutoSize = true;
			this.tableLayoutPanel_InformatiiBon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel_InformatiiBon.ColumnCount = 1;
			this.tableLayoutPanel_InformatiiBon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel_InformatiiBon.Controls.Add(this.panel_CitireCantitateCantar, 0, 4);
			this.tableLayoutPanel_InformatiiBon.Controls.Add(this.panel_Rest, 0, 3);
			this.tableLayoutPanel_InformatiiBon.Controls.Add(this.panel_Incasat, 0, 2);
			this.tableLayoutPanel_InformatiiBon.Controls.Add(this.panel_Client, 0, 0);
			this.tableLayoutPanel_InformatiiBon.Controls.Add(this.panel_InformatiiBon, 0, 1);
			this.tableLayoutPanel_InformatiiBon.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel_InformatiiBon.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel_InformatiiBon.Name = "tableLayoutPanel_InformatiiBon";
			this.tableLayoutPanel_InformatiiBon.RowCount = 5;
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel_InformatiiBon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel_InformatiiBon.Size = new System.Drawing.Size(682, 301);
			this.tableLayoutPanel_InformatiiBon.TabIndex = 55;
			// 
			// panel_CitireCantitateCantar
			// 
			this.panel_CitireCantitateCantar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel_CitireCantitateCantar.Controls.Add(this.label8);
			this.panel_CitireCantitateCantar.Controls.Add(this.lbl_PretUnitarProdusCantar);
			this.panel_CitireCantitateCantar.Controls.Add(this.lbl_TotalProdusCantar);
			this.panel_CitireCantitateCantar.Controls.Add(this.lbl_DenumireProdusCantar);
			this.panel_CitireCantitateCantar.Controls.Add(this.lbl_CantitateCantar);
			this.panel_CitireCantitateCantar.Location = new System.Drawing.Point(0, 216);
			this.panel_CitireCantitateCantar.Margin = new System.Windows.Forms.Padding(0);
			this.panel_CitireCantitateCantar.Name = "panel_CitireCantitateCantar";
			this.panel_CitireCantitateCantar.Size = new System.Drawing.Size(682, 85);
			this.panel_CitireCantitateCantar.TabIndex = 46;
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Silver;
			this.label8.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label8.Location = new System.Drawing.Point(0, 84);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(682, 1);
			this.label8.TabIndex = 45;
			this.label8.Text = "label8";
			// 
			// lbl_PretUnitarProdusCantar
			// 
			this.lbl_PretUnitarProdusCantar.Font = new System.Drawing.Font("Arial", 20F);
			this.lbl_PretUnitarProdusCantar.Location = new System.Drawing.Point(1, 45);
			this.lbl_PretUnitarProdusCantar.Name = "lbl_PretUnitarProdusCantar";
			this.lbl_PretUnitarProdusCantar.Size = new System.Drawing.Size(297, 38);
			this.lbl_PretUnitarProdusCantar.TabIndex = 20;
			this.lbl_PretUnitarProdusCantar.Text = "pret / kg";
			this.lbl_PretUnitarProdusCantar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbl_TotalProdusCantar
			// 
			this.lbl_TotalProdusCantar.Font = new System.Drawing.Font("Arial", 25F);
			this.lbl_TotalProdusCantar.Location = new System.Drawing.Point(500, 4);
			this.lbl_TotalProdusCantar.Name = "lbl_TotalProdusCantar";
			this.lbl_TotalProdusCantar.Size = new System.Drawing.Size(181, 77);
			this.lbl_TotalProdusCantar.TabIndex = 19;
			this.lbl_TotalProdusCantar.Text = "0.00\r\nRON";
			this.lbl_TotalProdusCantar.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl_DenumireProdusCantar
			// 
			this.lbl_DenumireProdusCantar.Font = new System.Drawing.Font("Arial", 20F);
			this.lbl_DenumireProdusCantar.Location = new System.Drawing.Point(1, 4);
			this.lbl_DenumireProdusCantar.Name = "lbl_DenumireProdusCantar";
			this.lbl_DenumireProdusCantar.Size = new System.Drawing.Size(340, 42);
			this.lbl_DenumireProdusCantar.TabIndex = 18;
			this.lbl_DenumireProdusCantar.Text = "scaneaza articol";
			this.lbl_DenumireProdusCantar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbl_CantitateCantar
			// 
			this.lbl_CantitateCantar.Font = new System.Drawing.Font("Arial", 25F);
			this.lbl_CantitateCantar.Location = new System.Drawing.Point(355, 4);
			this.lbl_CantitateCantar.Name = "lbl_CantitateCantar";
			this.lbl_CantitateCantar.Size = new System.Drawing.Size(124, 77);
			this.lbl_CantitateCantar.TabIndex = 17;
			this.lbl_CantitateCantar.Text = "0.000\r\nKG";
			this.lbl_CantitateCantar.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panel_Rest
			// 
			this.panel_Rest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel_Rest.Controls.Add(this.label7);
			this.panel_Rest.Controls.Add(this.label2);
			this.panel_Rest.Controls.Add(this.lbl_Rest);
			this.panel_Rest.Location = new System.Drawing.Point(0, 162);
			this.panel_Rest.Margin = new System.Windows.Forms.Padding(0);
			this.panel_Rest.Name = "panel_Rest";
			this.panel_Rest.Size = new System.Drawing.Size(682, 54);
			this.panel_Rest.TabIndex = 48;
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Silver;
			this.label7.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label7.Location = new System.Drawing.Point(0, 53);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(682, 1);
			this.label7.TabIndex = 45;
			this.label7.Text = "label7";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 25F);
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(3, 4);
			this.label2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(179, 46);
			this.label2.TabIndex = 43;
			this.label2.Text = "REST";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbl_Rest
			// 
			this.lbl_Rest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Rest.Font = new System.Drawing.Font("Arial", 25F);
			this.lbl_Rest.ForeColor = System.Drawing.Color.Black;
			this.lbl_Rest.Location = new System.Drawing.Point(332, 4);
			this.lbl_Rest.Margin = new System.Windows.Forms.Padding(3);
			this.lbl_Rest.Name = "lbl_Rest";
			this.lbl_Rest.Size = new System.Drawing.Size(347, 46);
			this.lbl_Rest.TabIndex = 42;
			this.lbl_Rest.Text = "0.00\r\nRON";
			this.lbl_Rest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_Incasat
			// 
			this.panel_Incasat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel_Incasat.Controls.Add(this.label6);
			this.panel_Incasat.Controls.Add(this.label3);
			this.panel_Incasat.Controls.Add(this.lbl_Incasat);
			this.panel_Incasat.Location = new System.Drawing.Point(0, 108);
			this.panel_Incasat.Margin = new System.Windows.Forms.Padding(0);
			this.panel_Incasat.Name = "panel_Incasat";
			this.panel_Incasat.Size = new System.Drawing.Size(682, 54);
			this.panel_Incasat.TabIndex = 51;
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Silver;
			this.label6.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label6.Location = new System.Drawing.Point(0, 53);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(682, 1);
			this.label6.TabIndex = 45;
			this.label6.Text = "label6";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 25F);
			this.label3.ForeColor = System.Drawing.Color.Black;
			this.label3.Location = new System.Drawing.Point(3, 4);
			this.label3.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(179, 46);
			this.label3.TabIndex = 43;
			this.label3.Text = "INCASAT";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbl_Incasat
			// 
			this.lbl_Incasat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Incasat.Font = new System.Drawing.Font("Arial", 25F);
			this.lbl_Incasat.ForeColor = System.Drawing.Color.Black;
			this.lbl_Incasat.Location = new System.Drawing.Point(332, 4);
			this.lbl_Incasat.Margin = new System.Windows.Forms.Padding(3);
			this.lbl_Incasat.Name = "lbl_Incasat";
			this.lbl_Incasat.Size = new System.Drawing.Size(347, 46);
			this.lbl_Incasat.TabIndex = 42;
			this.lbl_Incasat.Text = "0.00\r\nRON";
			this.lbl_Incasat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_Client
			// 
			this.panel_Client.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel_Client.Controls.Add(this.label4);
			this.panel_Client.Controls.Add(this.lbl_Client);
			this.panel_Client.Location = new System.Drawing.Point(0, 0);
			this.panel_Client.Margin = new System.Windows.Forms.Padding(0);
			this.panel_Client.Name = "panel_Client";
			this.panel_Client.Size = new System.Drawing.Size(682, 54);
			this.panel_Client.TabIndex = 53;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Silver;
			this.label4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label4.Location = new System.Drawing.Point(0, 53);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(682, 1);
			this.label4.TabIndex = 44;
			this.label4.Text = "label4";
			// 
			// lbl_Client
			// 
			this.lbl_Client.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Client.Font = new System.Drawing.Font("Arial", 25F);
			this.lbl_Client.ForeColor = System.Drawing.Color.Black;
			this.lbl_Client.Location = new System.Drawing.Point(3, 4);
			this.lbl_Client.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.lbl_Client.Name = "lbl_Client";
			this.lbl_Client.Size = new System.Drawing.Size(676, 46);
			this.lbl_Client.TabIndex = 43;
			this.lbl_Client.Text = "CLIENT";
			this.lbl_Client.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel_InformatiiBon
			// 
			this.panel_InformatiiBon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel_InformatiiBon.Controls.Add(this.label5);
			this.panel_InformatiiBon.Controls.Add(this.label_TOTAL);
			this.panel_InformatiiBon.Controls.Add(this.label_TotalPlata);
			this.panel_InformatiiBon.Location = new System.Drawing.Point(0, 54);
			this.panel_InformatiiBon.Margin = new System.Windows.Forms.Padding(0);
			this.panel_InformatiiBon.Name = "panel_InformatiiBon";
			this.panel_InformatiiBon.Size = new System.Drawing.Size(682, 54);
			this.panel_InformatiiBon.TabIndex = 47;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Silver;
			this.label5.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label5.Location = new System.Drawing.Point(0, 53);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(682, 1);
			this.label5.TabIndex = 45;
			this.label5.Text = "label5";
			// 
			// label_TOTAL
			// 
			this.label_TOTAL.Font = new System.Drawing.Font("Arial", 25F);
			this.label_TOTAL.ForeColor = System.Drawing.Color.Black;
			this.label_TOTAL.Location = new System.Drawing.Point(3, 4);
			this.label_TOTAL.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.label_TOTAL.Name = "label_TOTAL";
			this.label_TOTAL.Size = new System.Drawing.Size(179, 46);
			this.label_TOTAL.TabIndex = 43;
			this.label_TOTAL.Text = "TOTAL";
			this.label_TOTAL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_TotalPlata
			// 
			this.label_TotalPlata.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label_TotalPlata.Font = new System.Drawing.Font("Arial", 25F);
			this.label_TotalPlata.ForeColor = System.Drawing.Color.Black;
			this.label_TotalPlata.Location = new System.Drawing.Point(332, 4);
			this.label_TotalPlata.Margin = new System.Windows.Forms.Padding(3);
			this.label_TotalPlata.Name = "label_TotalPlata";
			this.label_TotalPlata.Size = new System.Drawing.Size(347, 46);
			this.label_TotalPlata.TabIndex = 42;
			this.label_TotalPlata.Text = "0.00\r\nRON";
			this.label_TotalPlata.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Form_DisplayClient
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 573);
			this.Controls.Add(this.panel_Data);
			this.Controls.Add(this.panel_NoData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MinimizeBox = false;
			this.Name = "Form_DisplayClient";
			this.ShowCloseButton = false;
			this.ShowInTaskbar = false;
			this.SVGIcon.FillColor = System.Drawing.Color.DimGray;
			this.SVGIcon.ImageSize = new System.Drawing.Size(24, 24);
			this.Text = "Display client";
			this.MouseEnter += new System.EventHandler(this.Form_DisplayClient_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.Form_DisplayClient_MouseLeave);
			this.Controls.SetChildIndex(this.panel_NoData, 0);
			this.Controls.SetChildIndex(this.panel_Data, 0);
			this.panel_NoData.ResumeLayout(false);
			this.panel_Data.ResumeLayout(false);
			this.panel_Data.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.extendedDataGridView_ArticoleVandute)).EndInit();
			this.tableLayoutPanel_InformatiiBon.ResumeLayout(false);
			this.panel_CitireCantitateCantar.ResumeLayout(false);
			this.panel_Rest.ResumeLayout(false);
			this.panel_Incasat.ResumeLayout(false);
			this.panel_Client.ResumeLayout(false);
			this.panel_InformatiiBon.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		public DataGridViewEx extendedDataGridView_ArticoleVandute;

		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;

		private ControlLibrary2015.Datagrids.DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn1;

		private System.Windows.Forms.Panel panel_NoData;
		private System.Windows.Forms.Panel panel_Data;
		private System.Windows.Forms.Panel panel_InformatiiBon;
		public System.Windows.Forms.Label label_TOTAL;
		public System.Windows.Forms.Label label_TotalPlata;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Panel panel_CitireCantitateCantar;
		public System.Windows.Forms.Label lbl_PretUnitarProdusCantar;
		public System.Windows.Forms.Label lbl_TotalProdusCantar;
		public System.Windows.Forms.Label lbl_DenumireProdusCantar;
		public System.Windows.Forms.Label lbl_CantitateCantar;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label lbl_Rest;
		public System.Windows.Forms.Panel panel_Rest;
		public System.Windows.Forms.Panel panel_Incasat;
		public System.Windows.Forms.Label label3;
		public System.Windows.Forms.Label lbl_Incasat;
		public System.Windows.Forms.Label lbl_Client;
		public System.Windows.Forms.Panel panel_Client;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_InformatiiBon;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
	}
}
