namespace MarketLine.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ControlLibrary2015.Datagrids;

    public partial class Form_MarketSell : Form
    {
        private void InitializeComponentPart2()
        {
            //
            // vistaButton_StergeArticol
            //
            this.vistaButton_StergeArticol.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.vistaButton_StergeArticol.ImageAlign = ContentAlignment.MiddleCenter;

            this.vistaButton_StergeArticol.Location = new Point(61, 0);
            this.vistaButton_StergeArticol.LookAndFeel.PreventFocus = true;
            this.vistaButton_StergeArticol.Margin = new Padding(0);
            this.vistaButton_StergeArticol.Name = "vistaButton_StergeArticol";
            this.vistaButton_StergeArticol.Size = new Size(60, 50);

            this.vistaButton_StergeArticol.SVGImage.ImageSize = new Size(24, 24);

            this.vistaButton_StergeArticol.SVGImage.SVGPath = "MarketLine.Resources.SVG.sterg.svg";

            this.vistaButton_StergeArticol.TabIndex = 26;
            this.vistaButton_StergeArticol.TabStop = false;
            this.vistaButton_StergeArticol.TextCustom.Font = new Font("Arial", 8.25F);
            this.vistaButton_StergeArticol.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.vistaButton_StergeArticol.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.toolTip1.SetToolTip(this.vistaButton_StergeArticol, "Sterge articol vandut\r\nCtrl + Delete");
            this.vistaButton_StergeArticol.Click += new EventHandler(this.vistaButton_StergeArticol_Click);


            // 
            // vistaButton_ModificaArticol
            // 
            this.vistaButton_ModificaArticol.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vistaButton_ModificaArticol.Cursor = Cursors.Hand;
            this.vistaButton_ModificaArticol.Font = new Font("Arial", 15f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.vistaButton_ModificaArticol.ImageAlign = ContentAlignment.MiddleCenter;

            this.vistaButton_ModificaArticol.Location = new Point(0, 0);
            this.vistaButton_ModificaArticol.LookAndFeel.PreventFocus = true;
            this.vistaButton_ModificaArticol.Name = "vistaButton_ModificaArticol";
            this.vistaButton_ModificaArticol.Size = new Size(60, 50);

            this.vistaButton_ModificaArticol.SVGImage.ImageSize = new Size(24, 24);

            this.vistaButton_ModificaArticol.SVGImage.SVGPath = "MarketLine.Resources.SVG.edit.svg";

            this.vistaButton_ModificaArticol.TabIndex = 27;
            this.vistaButton_ModificaArticol.TabStop = false;
            this.vistaButton_ModificaArticol.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.vistaButton_ModificaArticol.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.toolTip1.SetToolTip(this.vistaButton_ModificaArticol, "Modifica date articol vandut\r\nCtrl + Insert");
            this.vistaButton_ModificaArticol.Click += new EventHandler(this.vistaButton_ModificaArticol_Click);

            // 
            // btn_DetaliiAvans
            // 
            this.btn_DetaliiAvans.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btn_DetaliiAvans.Cursor = Cursors.Hand;
            this.btn_DetaliiAvans.Font = new Font("Arial", 10F);
            this.btn_DetaliiAvans.ImageAlign = ContentAlignment.MiddleCenter;

            this.btn_DetaliiAvans.Location = new Point(0, 216);
            this.btn_DetaliiAvans.LookAndFeel.PreventFocus = true;
            this.btn_DetaliiAvans.Margin = new Padding(0, 0, 0, 2);
            this.btn_DetaliiAvans.Name = "btn_DetaliiAvans";
            this.btn_DetaliiAvans.Size = new Size(120, 50);
            this.btn_DetaliiAvans.TabIndex = 103;
            this.btn_DetaliiAvans.TabStop = false;
            this.btn_DetaliiAvans.Text = "Detalii avans";
            this.btn_DetaliiAvans.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.btn_DetaliiAvans.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.toolTip1.SetToolTip(this.btn_DetaliiAvans, "Vizualizeaza detaliile avansului");
            this.btn_DetaliiAvans.Visible = false;
            this.btn_DetaliiAvans.Click += new System.EventHandler(this.btn_DetaliiAvans_Click);
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.vistaButton_Discount);
            this.flowLayoutPanel1.Controls.Add(this.vistaButton_TiparesteBon);
            this.flowLayoutPanel1.Controls.Add(this.vistaButton_Client);
            this.flowLayoutPanel1.Controls.Add(this.vistaButton_Incasare);
            this.flowLayoutPanel1.Dock = DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(2, 428);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(120, 278);
            this.flowLayoutPanel1.TabIndex = 101;
            this.flowLayoutPanel1.WrapContents = false;

            // 
            // vistaButton_Discount
            // 
            this.vistaButton_Discount.Cursor = Cursors.Hand;
            this.vistaButton_Discount.Font = new Font("Arial", 10F);
            this.vistaButton_Discount.ImageAlign = ContentAlignment.MiddleCenter;

            this.vistaButton_Discount.Location = new Point(0, 2);
            this.vistaButton_Discount.LookAndFeel.PreventFocus = true;
            this.vistaButton_Discount.Margin = new Padding(0, 2, 0, 0);
            this.vistaButton_Discount.Name = "vistaButton_Discount";
            this.vistaButton_Discount.Padding = new Padding(6);
            this.vistaButton_Discount.Size = new Size(120, 60);
            this.vistaButton_Discount.TabIndex = 33;
            this.vistaButton_Discount.TabStop = false;
            this.vistaButton_Discount.Text = "Discount";
            this.vistaButton_Discount.TextCustom.Font = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.vistaButton_Discount.TextCustom.Text = "F4";
            this.vistaButton_Discount.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.vistaButton_Discount.TextGlow.OutLineColor = Color.Black;
            this.vistaButton_Discount.TextGlow.OutLinePenWidth = 1f;
            this.vistaButton_Discount.Click += new EventHandler(this.vistaButton_RA_Click);

            // 
            // vistaButton_TiparesteBon
            // 
            this.vistaButton_TiparesteBon.Cursor = Cursors.Hand;
            this.vistaButton_TiparesteBon.Font = new Font("Arial", 10F);
            this.vistaButton_TiparesteBon.Location = new Point(0, 64);
            this.vistaButton_TiparesteBon.LookAndFeel.PreventFocus = true;
            this.vistaButton_TiparesteBon.Margin = new Padding(0, 2, 0, 0);
            this.vistaButton_TiparesteBon.Name = "vistaButton_TiparesteBon";
            this.vistaButton_TiparesteBon.Padding = new Padding(6);
            this.vistaButton_TiparesteBon.Size = new Size(120, 60);
            this.vistaButton_TiparesteBon.TabIndex = 36;
            this.vistaButton_TiparesteBon.TabStop = false;
            this.vistaButton_TiparesteBon.Text = "Tipareste bon\r\nfiscal";
            this.vistaButton_TiparesteBon.TextCustom.Font = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.vistaButton_TiparesteBon.TextCustom.Text = "F6";
            this.vistaButton_TiparesteBon.TextCustom.TextAlign = ContentAlignment.BottomRight;

            this.toolTip1.SetToolTip(this.vistaButton_TiparesteBon, "Tipareste bonul fiscal\r\nF6");
            this.vistaButton_TiparesteBon.Visible = false;
            this.vistaButton_TiparesteBon.Click += new EventHandler(this.vistaButton_TiparesteBon_Click);

            // 
            // vistaButton_Client
            // 
            this.vistaButton_Client.Cursor = Cursors.Hand;
            this.vistaButton_Client.Font = new Font("Arial", 10F);
            this.vistaButton_Client.Location = new Point(0, 126);
            this.vistaButton_Client.LookAndFeel.PreventFocus = true;
            this.vistaButton_Client.Margin = new Padding(0, 2, 0, 0);
            this.vistaButton_Client.Name = "vistaButton_Client";
            this.vistaButton_Client.Padding = new Padding(6);
            this.vistaButton_Client.Size = new Size(120, 60);
            this.vistaButton_Client.TabIndex = 37;
            this.vistaButton_Client.TabStop = false;
            this.vistaButton_Client.Text = "Client";
            this.vistaButton_Client.TextCustom.Font = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.vistaButton_Client.TextCustom.Text = "(pentru factura) F7";
            this.vistaButton_Client.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.toolTip1.SetToolTip(this.vistaButton_Client, "Alege clientul asociat bonului");
            this.vistaButton_Client.Click += new EventHandler(this.vistaButton_Factura_Click);
            // 
            // vistaButton_Incasare
            // 
            this.vistaButton_Incasare.Cursor = Cursors.Hand;
            this.vistaButton_Incasare.Font = new Font("Arial", 10F);
            this.vistaButton_Incasare.LookAndFeel.HoverColor = Color.SteelBlue;
            this.vistaButton_Incasare.Location = new Point(0, 188);
            this.vistaButton_Incasare.LookAndFeel.PreventFocus = true;
            this.vistaButton_Incasare.Margin = new Padding(0, 2, 0, 0);
            this.vistaButton_Incasare.Name = "vistaButton_Incasare";
            this.vistaButton_Incasare.Padding = new Padding(6);
            this.vistaButton_Incasare.Size = new Size(120, 90);
            this.vistaButton_Incasare.TabIndex = 32;
            this.vistaButton_Incasare.TabStop = false;
            this.vistaButton_Incasare.Text = "Incasare\r\n";
            this.vistaButton_Incasare.TextCustom.Font = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.vistaButton_Incasare.TextCustom.Text = "F5";
            this.vistaButton_Incasare.TextCustom.TextAlign = ContentAlignment.BottomRight;
            this.toolTip1.SetToolTip(this.vistaButton_Incasare, "Incaseaza bonul");
            this.vistaButton_Incasare.Click += new EventHandler(this.vistaButton_Incasare_Click);
            this.vistaButton_Incasare.MouseEnter += new EventHandler(this.vistaButton_Incasare_MouseEnter);
            this.vistaButton_Incasare.MouseLeave += new EventHandler(this.vistaButton_Incasare_MouseLeave);
            // 
            // panel_MAIN
            // 
            this.panel_MAIN.Controls.Add(this.panel_Clienti);
            this.panel_MAIN.Controls.Add(this.panel_IstoricVanzari);
            this.panel_MAIN.Controls.Add(this.panel_MainArticole);
            this.panel_MAIN.Controls.Add(this.panel_Rapoarte);
            this.panel_MAIN.Controls.Add(this.panel_Incasare);
            this.panel_MAIN.Dock = DockStyle.Fill;
            this.panel_MAIN.Location = new Point(2, 126);
            this.panel_MAIN.Name = "panel_MAIN";
            this.panel_MAIN.Padding = new Padding(0, 4, 0, 2);
            this.panel_MAIN.Size = new Size(858, 460);
            this.panel_MAIN.TabIndex = 31;

            // 
            // panel_Clienti
            // 
            this.panel_Clienti.Dock = DockStyle.Fill;
            this.panel_Clienti.Controls.Add(this.richTextBox_CautaClient);
            this.panel_Clienti.Controls.Add(this.panel_TipDocumentTransfer);
            this.panel_Clienti.Controls.Add(this.vistaButton_ReturnClient);
            this.panel_Clienti.Controls.Add(this.vistaButton_AcceptClient);
            this.panel_Clienti.Controls.Add(this.panel5);
            this.panel_Clienti.Controls.Add(this.vistaButton_GenereazaFactura);
            this.panel_Clienti.Controls.Add(this.vistaButton_VizualizeazaFactura);
            this.panel_Clienti.Location = new Point(0, 0);
            this.panel_Clienti.Name = "panel_Clienti";
            this.panel_Clienti.Size = new Size(858, 461);
            this.panel_Clienti.TabIndex = 34;
            this.panel_Clienti.Visible = false;

            // 
            // richTextBox_CautaClient
            // 
            this.richTextBox_CautaClient.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.richTextBox_CautaClient.Font = new Font("Arial", 20F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.richTextBox_CautaClient.ForeColor = Color.FromArgb(224, 224, 224);
            this.richTextBox_CautaClient.Location = new Point(0, 357);
            this.richTextBox_CautaClient.Multiline = false;
            this.richTextBox_CautaClient.Name = "richTextBox_CautaClient";
            this.richTextBox_CautaClient.PlaceHolder = "cauta client";
            this.richTextBox_CautaClient.ScrollBars = RichTextBoxScrollBars.None;
            this.richTextBox_CautaClient.Size = new Size(857, 38);
            this.richTextBox_CautaClient.TabIndex = 65;
            this.richTextBox_CautaClient.Text = "";
            this.richTextBox_CautaClient.WordWrap = false;
            this.richTextBox_CautaClient.MouseClick += new MouseEventHandler(this.richTextBox_CautaClient_MouseClick);
            this.richTextBox_CautaClient.Enter += new EventHandler(this.richTextBox_CautaClient_Enter);
            this.richTextBox_CautaClient.KeyDown += new KeyEventHandler(this.richTextBox_CautaClient_KeyDown);
            this.richTextBox_CautaClient.KeyUp += new KeyEventHandler(this.richTextBox_CautaClient_KeyUp);
            this.richTextBox_CautaClient.Leave += new EventHandler(this.richTextBox_CautaClient_Leave);

            // 
            // panel_TipDocumentTransfer
            // 
            this.panel_TipDocumentTransfer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel_TipDocumentTransfer.Controls.Add(this.cbo_TipDocumentTransfer);
            this.panel_TipDocumentTransfer.Controls.Add(this.label19);
            this.panel_TipDocumentTransfer.Location = new System.Drawing.Point(125, 400);
            this.panel_TipDocumentTransfer.Name = "panel_TipDocumentTransfer";
            this.panel_TipDocumentTransfer.Size = new System.Drawing.Size(185, 60);
            this.panel_TipDocumentTransfer.TabIndex = 67;
            // 
            // cbo_TipDocumentTransfer
            // 
            this.cbo_TipDocumentTransfer.AutoSizePopupWidth = false;
            this.cbo_TipDocumentTransfer.ComboBoxHeight = 30;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.AllwaysPositionOnLastRow = false;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.BackgroundColor = System.Drawing.Color.White;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.BorderStyle = BorderStyle.None;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.ColumnHeadersHeight = 4;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.ColumnHeadersVisible = false;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.Columns.AddRange(new DataGridViewColumn[]
            {
                        this.Column6,
                        this.Column7,
                        this.dataGridViewScrollBarHelperColumn10
            });
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.Dock = DockStyle.Fill;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.Location = new Point(1, 1);
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.Name = "extendedDataGridView15";
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.ReadOnly = true;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.RowHeadersVisible = false;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.RowTemplateEx.Height = 40;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.ScrollBars = ScrollBars.Vertical;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.Size = new Size(198, 230);
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.TabIndex = 0;
            this.cbo_TipDocumentTransfer.DataGridViewComboBox.UseScrollBarHelperColumn = true;
            this.cbo_TipDocumentTransfer.DisplayMember = "descriere";
            this.cbo_TipDocumentTransfer.DropDownHeight = 280;
            this.cbo_TipDocumentTransfer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbo_TipDocumentTransfer.DropDownWidth = 200;
            this.cbo_TipDocumentTransfer.Location = new Point(6, 23);
            this.cbo_TipDocumentTransfer.Name = "cbo_TipDocumentTransfer";
            this.cbo_TipDocumentTransfer.Size = new Size(171, 36);
            this.cbo_TipDocumentTransfer.TabIndex = 1;
            this.cbo_TipDocumentTransfer.ValueMember = "cod";
            this.cbo_TipDocumentTransfer.SelectionChangeCommitted += new EventHandler(this.cbo_TipDocumentTransfer_SelectionChangeCommitted);
            // 
            // Column6
            // 
            this.Column6.DataPropertyName = "cod";
            this.Column6.HeaderText = "Column6";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.Width = 30;
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column7.DataPropertyName = "descriere";
            this.Column7.HeaderText = "Column7";
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // dataGridViewScrollBarHelperColumn10
            // 
            this.dataGridViewScrollBarHelperColumn10.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn10.Name = "dataGridViewScrollBarHelperColumn10";
            this.dataGridViewScrollBarHelperColumn10.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn10.Resizable = DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn10.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn10.Width = 17;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.label19.Location = new Point(3, 4);
            this.label19.Name = "label19";
            this.label19.Size = new Size(146, 16);
            this.label19.TabIndex = 0;
            this.label19.Text = "Tip document transfer";


            // 
            // vistaButton_ReturnClient
            // 
            this.vistaButton_ReturnClient.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.vistaButton_ReturnClient.Cursor = Cursors.Hand;
            this.vistaButton_ReturnClient.Font = new Font("Arial", 10F, (FontStyle.Regular | FontStyle.Bold), GraphicsUnit.Point, 0x0);
            this.vistaButton_ReturnClient.ImageAlign = ContentAlignment.MiddleCenter;
            this.vistaButton_ReturnClient.Location = new Point(738, 399);
            this.vistaButton_ReturnClient.LookAndFeel.BorderColor = Color.Gray;
            this.vistaButton_ReturnClient.Name = "vistaButton_ReturnClient";
            this.vistaButton_ReturnClient.Padding = new Padding(2, 6, 6, 6);
            this.vistaButton_ReturnClient.Size = new Size(120, 60);

            this.vistaButton_ReturnClient.SVGImage.ImageSize = new Size(24, 24);
            this.vistaButton_ReturnClient.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_rotate_left.svg";

            this.vistaButton_ReturnClient.TabIndex = 25;
            this.vistaButton_ReturnClient.TextCustom.Font = new Font("Arial", 8f, FontStyle.Bold);
            this.vistaButton_ReturnClient.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.vistaButton_ReturnClient.Click += new EventHandler(this.vistaButton_RenuntClient_Click);
            // 
            // vistaButton_AcceptClient
            // 
            this.vistaButton_AcceptClient.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.vistaButton_AcceptClient.Cursor = Cursors.Hand;
            this.vistaButton_AcceptClient.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.vistaButton_AcceptClient.Location = new Point(616, 399);
            this.vistaButton_AcceptClient.LookAndFeel.BorderColor = Color.Gray;
            this.vistaButton_AcceptClient.Name = "vistaButton_AcceptClient";
            this.vistaButton_AcceptClient.Padding = new Padding(6, 6, 6, 2);
            this.vistaButton_AcceptClient.Size = new Size(120, 60);

            this.vistaButton_AcceptClient.SVGImage.ImageSize = new Size(24, 24);
            this.vistaButton_AcceptClient.SVGImage.SVGPath = "MarketLine.Resources.SVG.fa_check.svg";

            this.vistaButton_AcceptClient.TabIndex = 24;
            this.vistaButton_AcceptClient.Text = "Alege client";
            this.vistaButton_AcceptClient.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.vistaButton_AcceptClient.Click += new EventHandler(this.vistaButton_AcceptClient_Click);
            // 
            // panel5
            // 
            this.panel5.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.panel5.BackColor = Color.Silver;
            this.panel5.Controls.Add(this.extendedDataGridView_Clienti);
            this.panel5.Location = new Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new Padding(1);
            this.panel5.Size = new Size(858, 354);
            this.panel5.TabIndex = 68;

            this.extendedDataGridView_Clienti.AllwaysPositionOnLastRow = false;
            this.extendedDataGridView_Clienti.BackgroundColor = System.Drawing.Color.White;
            this.extendedDataGridView_Clienti.BorderStyle = BorderStyle.None;

            //
            //extendedDataGridView_Clienti
            //
            this.extendedDataGridView_Clienti.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.BackColor = SystemColors.Control;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.ForeColor = Color.Black;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = Color.Gainsboro;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = SystemColors.HighlightText;
            this.extendedDataGridView_Clienti.ColumnHeadersDefaultCellStyleEx.WrapMode = DataGridViewTriState.True;
            this.extendedDataGridView_Clienti.ColumnHeadersHeight = 30;
            this.extendedDataGridView_Clienti.Columns.AddRange(new DataGridViewColumn[] { this.dENUMIREDataGridViewTextBoxColumn4, cODDataGridViewTextBoxColumn5, aNALITICDataGridViewTextBoxColumn, cODFISCALDataGridViewTextBoxColumn, TELEFON, DISCOUNT, dataGridViewScrollBarHelperColumn3});
            this.extendedDataGridView_Clienti.DataSource = this.bs_Clienti;

            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 238);
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.extendedDataGridView_Clienti.DefaultCellStyle = dataGridViewCellStyle6;
            this.extendedDataGridView_Clienti.Dock = DockStyle.Fill;
            this.extendedDataGridView_Clienti.Location = new Point(1, 1);
            this.extendedDataGridView_Clienti.MinimumSize = new Size(0, 80);
            this.extendedDataGridView_Clienti.Name = "extendedDataGridView_Clienti";
            this.extendedDataGridView_Clienti.ReadOnly = true;
            this.extendedDataGridView_Clienti.RowHeadersVisible = false;
            this.extendedDataGridView_Clienti.RowHeadersWidth = 25;
            this.extendedDataGridView_Clienti.RowTemplateEx.Height = 40;
            this.extendedDataGridView_Clienti.Size = new Size(856, 352);
            this.extendedDataGridView_Clienti.TabIndex = 58;
            this.extendedDataGridView_Clienti.TabStop = false;
            this.extendedDataGridView_Clienti.UseScrollBarHelperColumn = true;
            //
            // dENUMIREDataGridViewTextBoxColumn4
            //
            this.dENUMIREDataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dENUMIREDataGridViewTextBoxColumn4.DataPropertyName = "DENUMIRE";
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Font = new Font("Arial", 10f, FontStyle.Bold, GraphicsUnit.Point, 0xee);
            this.dENUMIREDataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle2;
            this.dENUMIREDataGridViewTextBoxColumn4.HeaderText = "Denumire";
            this.dENUMIREDataGridViewTextBoxColumn4.MinimumWidth = 140;
            this.dENUMIREDataGridViewTextBoxColumn4.Name = "dENUMIREDataGridViewTextBoxColumn4";
            this.dENUMIREDataGridViewTextBoxColumn4.ReadOnly = true;
            //
            // cODDataGridViewTextBoxColumn5
            //
            this.cODDataGridViewTextBoxColumn5.DataPropertyName = "COD";
            this.cODDataGridViewTextBoxColumn5.HeaderText = "Cod";
            this.cODDataGridViewTextBoxColumn5.Name = "cODDataGridViewTextBoxColumn5";
            this.cODDataGridViewTextBoxColumn5.ReadOnly = true;
            this.cODDataGridViewTextBoxColumn5.Width = 80;
            //
            // aNALITICDataGridViewTextBoxColumn
            //
            this.aNALITICDataGridViewTextBoxColumn.DataPropertyName = "ANALITIC";
            this.aNALITICDataGridViewTextBoxColumn.HeaderText = "Analitic";
            this.aNALITICDataGridViewTextBoxColumn.Name = "aNALITICDataGridViewTextBoxColumn";
            this.aNALITICDataGridViewTextBoxColumn.ReadOnly = true;
            this.aNALITICDataGridViewTextBoxColumn.Width = 80;
            //
            // cODFISCALDataGridViewTextBoxColumn
            //
            this.cODFISCALDataGridViewTextBoxColumn.DataPropertyName = "COD_FISCAL";
            this.cODFISCALDataGridViewTextBoxColumn.HeaderText = "Cod fiscal";
            this.cODFISCALDataGridViewTextBoxColumn.Name = "cODFISCALDataGridViewTextBoxColumn";
            this.cODFISCALDataGridViewTextBoxColumn.ReadOnly = true;
            this.cODFISCALDataGridViewTextBoxColumn.Width = 80;
            //
            // TELEFON
            //
            this.TELEFON.DataPropertyName = "TELEFON";
            this.TELEFON.HeaderText = "Telefon";
            this.TELEFON.Name = "TELEFON";
            this.TELEFON.ReadOnly = true;
            this.TELEFON.Width = 80;
            //
            // DISCOUNT
            //
            this.DISCOUNT.DataPropertyName = "DISCOUNT";
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N2";
            dataGridViewCellStyle3.NullValue = null;
            this.DISCOUNT.DefaultCellStyle = dataGridViewCellStyle3;
            this.DISCOUNT.HeaderText = "Disc. %";
            this.DISCOUNT.Name = "DISCOUNT";
            this.DISCOUNT.ReadOnly = true;
            this.DISCOUNT.Width = 65;
            //
            // dataGridViewScrollBarHelperColumn3
            //
            this.dataGridViewScrollBarHelperColumn3.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn3.Name = "dataGridViewScrollBarHelperColumn3";
            this.dataGridViewScrollBarHelperColumn3.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn3.Resizable = DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn3.Width = 17;

            //
            //bs_Clienti
            //
            this.bs_Clienti.DataMember = "CLIENTI";
            this.bs_Clienti.DataSource = this.ds_Data;
            this.bs_Clienti.CurrentItemChanged += new EventHandler(this.clientiBindingSource_CurrentItemChanged);

            //
            //ds_Data
            //
            this.ds_Data.DataSetName = "ds_Data";
            this.ds_Data.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;

            // 
            // vistaButton_GenereazaFactura
            // 
            this.vistaButton_GenereazaFactura.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vistaButton_GenereazaFactura.Cursor = Cursors.Hand;
            this.vistaButton_GenereazaFactura.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.vistaButton_GenereazaFactura.Location = new Point(0, 399);
            this.vistaButton_GenereazaFactura.LookAndFeel.BorderColor = Color.Gray;
            this.vistaButton_GenereazaFactura.Name = "vistaButton_GenereazaFactura";
            this.vistaButton_GenereazaFactura.Size = new Size(120, 60);
            this.vistaButton_GenereazaFactura.TabIndex = 61;
            this.vistaButton_GenereazaFactura.Text = "Genereaza factura";
            this.vistaButton_GenereazaFactura.TextCustom.Text = "Ctrl+G";
            this.vistaButton_GenereazaFactura.Click += new EventHandler(this.vistaButton_GenereazaFactura_Click);
            // 
            // vistaButton_VizualizeazaFactura
            // 
            this.vistaButton_VizualizeazaFactura.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vistaButton_VizualizeazaFactura.Cursor = Cursors.Hand;
            this.vistaButton_VizualizeazaFactura.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.vistaButton_VizualizeazaFactura.Location = new Point(0, 399);
            this.vistaButton_VizualizeazaFactura.LookAndFeel.BorderColor = Color.Gray;
            this.vistaButton_VizualizeazaFactura.Name = "vistaButton_VizualizeazaFactura";
            this.vistaButton_VizualizeazaFactura.Padding = new Padding(6);
            this.vistaButton_VizualizeazaFactura.Size = new Size(120, 60);

            this.vistaButton_VizualizeazaFactura.SVGImage.ImageSize = new System.Drawing.Size(24, 24);
            this.vistaButton_VizualizeazaFactura.SVGImage.SVGPath = "MarketLine.Resources.SVG.print.svg";

            this.vistaButton_VizualizeazaFactura.TabIndex = 69;
            this.vistaButton_VizualizeazaFactura.Text = "Tipareste\r\nfactura";
            this.vistaButton_VizualizeazaFactura.TextCustom.Font = new Font("Arial", 8f, FontStyle.Bold);
            this.vistaButton_VizualizeazaFactura.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.vistaButton_VizualizeazaFactura.Click += new EventHandler(this.vistaButton_VizualizeazaFactura_Click);

            // 
            // panel_IstoricVanzari
            // 
            this.panel_IstoricVanzari.Dock = DockStyle.Fill;
            this.panel_IstoricVanzari.Controls.Add(this.extendedDataGridView_Istoric);
            this.panel_IstoricVanzari.Controls.Add(this.complexDateTimeCustom_Istoric);
            this.panel_IstoricVanzari.Location = new Point(0, -1);
            this.panel_IstoricVanzari.Name = "panel_IstoricVanzari";
            this.panel_IstoricVanzari.Padding = new Padding(0, 2, 0, 0);
            this.panel_IstoricVanzari.Size = new Size(858, 461);
            this.panel_IstoricVanzari.TabIndex = 33;
            this.panel_IstoricVanzari.Visible = false;
            //
            // extendedDataGridView_Istoric
            //
            this.extendedDataGridView_Istoric.BackgroundColor = Color.White;
            this.extendedDataGridView_Istoric.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.BackColor = SystemColors.Control;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.ForeColor = Color.Black;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = SystemColors.Highlight;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = SystemColors.HighlightText;
            this.extendedDataGridView_Istoric.ColumnHeadersDefaultCellStyleEx.WrapMode = DataGridViewTriState.True;
            this.extendedDataGridView_Istoric.ColumnHeadersHeight = 35;
            this.extendedDataGridView_Istoric.Columns.AddRange(new DataGridViewColumn[] { this.nRCOMANDADataGridViewTextBoxColumn, TIP_DOC, this.nRFACTURADataGridViewTextBoxColumn, this.dATACOMANDADataGridViewTextBoxColumn, this.vALOAREDataGridViewTextBoxColumn1, this.vALOARETVADataGridViewTextBoxColumn, this.tOTALDataGridViewTextBoxColumn1, this.sTARECOMANDADataGridViewTextBoxColumn, this.cODCLIENTDataGridViewTextBoxColumn, this.dENUMIRECLIENTDataGridViewTextBoxColumn, B_TIPARIT, this.dataGridViewScrollBarHelperColumn2});
            this.extendedDataGridView_Istoric.DataSource = this.bs_Comenzi;

            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = SystemColors.Window;
            dataGridViewCellStyle9.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
            dataGridViewCellStyle9.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.False;
            this.extendedDataGridView_Istoric.DefaultCellStyle = dataGridViewCellStyle9;
            this.extendedDataGridView_Istoric.Dock = DockStyle.Fill;
            this.extendedDataGridView_Istoric.Location = new Point(0, 2);
            this.extendedDataGridView_Istoric.Name = "extendedDataGridView_Istoric";
            this.extendedDataGridView_Istoric.ReadOnly = true;
            this.extendedDataGridView_Istoric.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.extendedDataGridView_Istoric.RowHeadersVisible = false;
            this.extendedDataGridView_Istoric.RowHeadersWidth = 25;
            this.extendedDataGridView_Istoric.RowTemplateEx.Height = 40;
            this.extendedDataGridView_Istoric.Size = new Size(858, 395);
            this.extendedDataGridView_Istoric.TabIndex = 27;
            this.extendedDataGridView_Istoric.TabStop = false;
            this.extendedDataGridView_Istoric.UseScrollBarHelperColumn = true;
            this.extendedDataGridView_Istoric.RequestCustomColor += new CustomColorEventHandler(this.extendedDataGridView_IstoricMasa_RequestCustomColor);
            // 
            // nRCOMANDADataGridViewTextBoxColumn
            // 
            this.nRCOMANDADataGridViewTextBoxColumn.DataPropertyName = "NR_COMANDA";
            this.nRCOMANDADataGridViewTextBoxColumn.HeaderText = "Nr. bon";
            this.nRCOMANDADataGridViewTextBoxColumn.Name = "nRCOMANDADataGridViewTextBoxColumn";
            this.nRCOMANDADataGridViewTextBoxColumn.ReadOnly = true;
            this.nRCOMANDADataGridViewTextBoxColumn.Width = 60;
            // 
            // TIP_DOC
            // 
            this.TIP_DOC.DataPropertyName = "TIP_DOC";
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            dataGridViewCellStyle18.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.TIP_DOC.DefaultCellStyle = dataGridViewCellStyle18;
            this.TIP_DOC.HeaderText = "Tip doc.";
            this.TIP_DOC.Name = "TIP_DOC";
            this.TIP_DOC.ReadOnly = true;
            this.TIP_DOC.Width = 35;
            // 
            // nRFACTURADataGridViewTextBoxColumn
            // 
            this.nRFACTURADataGridViewTextBoxColumn.DataPropertyName = "NR_FACTURA";
            this.nRFACTURADataGridViewTextBoxColumn.HeaderText = "Nr. fact.";
            this.nRFACTURADataGridViewTextBoxColumn.Name = "nRFACTURADataGridViewTextBoxColumn";
            this.nRFACTURADataGridViewTextBoxColumn.ReadOnly = true;
            this.nRFACTURADataGridViewTextBoxColumn.Width = 60;
            // 
            // dATACOMANDADataGridViewTextBoxColumn
            // 
            this.dATACOMANDADataGridViewTextBoxColumn.DataPropertyName = "DATA_COMANDA";
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            dataGridViewCellStyle19.Format = "dd.MM.yyyy HH:mm:ss";
            dataGridViewCellStyle19.NullValue = null;
            dataGridViewCellStyle19.WrapMode = DataGridViewTriState.True;
            this.dATACOMANDADataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle19;
            this.dATACOMANDADataGridViewTextBoxColumn.HeaderText = "Data";
            this.dATACOMANDADataGridViewTextBoxColumn.Name = "dATACOMANDADataGridViewTextBoxColumn";
            this.dATACOMANDADataGridViewTextBoxColumn.ReadOnly = true;
            this.dATACOMANDADataGridViewTextBoxColumn.Width = 70;
            // 
            // vALOAREDataGridViewTextBoxColumn1
            // 
            this.vALOAREDataGridViewTextBoxColumn1.DataPropertyName = "VALOARE";
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle20.Format = "N2";
            dataGridViewCellStyle20.NullValue = null;
            this.vALOAREDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle20;
            this.vALOAREDataGridViewTextBoxColumn1.HeaderText = "Valoare";
            this.vALOAREDataGridViewTextBoxColumn1.Name = "vALOAREDataGridViewTextBoxColumn1";
            this.vALOAREDataGridViewTextBoxColumn1.ReadOnly = true;
            this.vALOAREDataGridViewTextBoxColumn1.Width = 75;
            // 
            // vALOARETVADataGridViewTextBoxColumn
            // 
            this.vALOARETVADataGridViewTextBoxColumn.DataPropertyName = "VALOARE_TVA";
            DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            dataGridViewCellStyle21.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle21.Format = "N2";
            dataGridViewCellStyle21.NullValue = null;
            this.vALOARETVADataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle21;
            this.vALOARETVADataGridViewTextBoxColumn.HeaderText = "TVA";
            this.vALOARETVADataGridViewTextBoxColumn.Name = "vALOARETVADataGridViewTextBoxColumn";
            this.vALOARETVADataGridViewTextBoxColumn.ReadOnly = true;
            this.vALOARETVADataGridViewTextBoxColumn.Width = 70;
            // 
            // tOTALDataGridViewTextBoxColumn1
            // 
            this.tOTALDataGridViewTextBoxColumn1.DataPropertyName = "TOTAL";
            DataGridViewCellStyle dataGridViewCellStyle22 = new DataGridViewCellStyle();
            dataGridViewCellStyle22.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle22.Format = "N2";
            dataGridViewCellStyle22.NullValue = null;
            this.tOTALDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle22;
            this.tOTALDataGridViewTextBoxColumn1.HeaderText = "Total";
            this.tOTALDataGridViewTextBoxColumn1.Name = "tOTALDataGridViewTextBoxColumn1";
            this.tOTALDataGridViewTextBoxColumn1.ReadOnly = true;
            this.tOTALDataGridViewTextBoxColumn1.Width = 75;
            // 
            // sTARECOMANDADataGridViewTextBoxColumn
            // 
            this.sTARECOMANDADataGridViewTextBoxColumn.DataPropertyName = "STARE_COMANDA";
            DataGridViewCellStyle dataGridViewCellStyle23 = new DataGridViewCellStyle();
            dataGridViewCellStyle23.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.sTARECOMANDADataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle23;
            this.sTARECOMANDADataGridViewTextBoxColumn.HeaderText = "Stare";
            this.sTARECOMANDADataGridViewTextBoxColumn.Name = "sTARECOMANDADataGridViewTextBoxColumn";
            this.sTARECOMANDADataGridViewTextBoxColumn.ReadOnly = true;
            this.sTARECOMANDADataGridViewTextBoxColumn.Width = 50;
            // 
            // cODCLIENTDataGridViewTextBoxColumn
            // 
            this.cODCLIENTDataGridViewTextBoxColumn.DataPropertyName = "COD_CLIENT";
            this.cODCLIENTDataGridViewTextBoxColumn.HeaderText = "Cod client";
            this.cODCLIENTDataGridViewTextBoxColumn.Name = "cODCLIENTDataGridViewTextBoxColumn";
            this.cODCLIENTDataGridViewTextBoxColumn.ReadOnly = true;
            this.cODCLIENTDataGridViewTextBoxColumn.Visible = false;
            this.cODCLIENTDataGridViewTextBoxColumn.Width = 60;
            // 
            // dENUMIRECLIENTDataGridViewTextBoxColumn
            // 
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.DataPropertyName = "DENUMIRE_CLIENT";
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            dataGridViewCellStyle24.WrapMode = DataGridViewTriState.True;
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle24;
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.HeaderText = "Denumire client";
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.Name = "dENUMIRECLIENTDataGridViewTextBoxColumn";
            this.dENUMIRECLIENTDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // B_TIPARIT
            // 
            this.B_TIPARIT.CheckBox.Location = new Point(0, 0);
            this.B_TIPARIT.CheckBox.Name = "";
            this.B_TIPARIT.CheckBox.TabIndex = 2;
            this.B_TIPARIT.CheckBox.Visible = false;
            this.B_TIPARIT.DataPropertyName = "B_TIPARIT";
            this.B_TIPARIT.DefaultHeaderCellType = typeof(ControlLibrary2015.Datagrids.DataGridViewCheckBoxColumnHeaderCell);
            this.B_TIPARIT.HeaderText = "Bon tip.";
            this.B_TIPARIT.Name = "B_TIPARIT";
            this.B_TIPARIT.ReadOnly = true;
            this.B_TIPARIT.Resizable = DataGridViewTriState.True;
            this.B_TIPARIT.SortMode = DataGridViewColumnSortMode.Automatic;
            this.B_TIPARIT.Width = 40;


            // 
            // dataGridViewScrollBarHelperColumn2
            // 
            this.dataGridViewScrollBarHelperColumn2.HeaderText = "";
            this.dataGridViewScrollBarHelperColumn2.Name = "dataGridViewScrollBarHelperColumn2";
            this.dataGridViewScrollBarHelperColumn2.ReadOnly = true;
            this.dataGridViewScrollBarHelperColumn2.Resizable = DataGridViewTriState.False;
            this.dataGridViewScrollBarHelperColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewScrollBarHelperColumn2.Width = 17;
            // 
            // bs_Comenzi
            // 
            this.bs_Comenzi.DataMember = "COMENZI";
            this.bs_Comenzi.DataSource = this.ds_Data;

            // 
            // complexDateTimeCustom_Istoric
            // 
            this.complexDateTimeCustom_Istoric.AllowMove = false;
            this.complexDateTimeCustom_Istoric.Combobox_An.AllowNULL = true;
            this.complexDateTimeCustom_Istoric.Combobox_An.BackColor = Color.Gainsboro;
            this.complexDateTimeCustom_Istoric.Combobox_An.CalendarStyle = ControlLibrary2015.DateTimePickers.CalendarViewMode.YEAR;
            this.complexDateTimeCustom_Istoric.Combobox_An.Cursor = Cursors.Arrow;
            this.complexDateTimeCustom_Istoric.Combobox_An.DropDownStyle = ComboBoxStyle.DropDownList;
            this.complexDateTimeCustom_Istoric.Combobox_An.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.complexDateTimeCustom_Istoric.Combobox_An.Location = new Point(512, 11);
            this.complexDateTimeCustom_Istoric.Combobox_An.Name = "cbo_An";
            this.complexDateTimeCustom_Istoric.Combobox_An.PlaceHolderColor = Color.Black;
            this.complexDateTimeCustom_Istoric.Combobox_An.SelectedDate = new DateTime(2023, 10, 6, 15, 35, 16, 655);
            this.complexDateTimeCustom_Istoric.Combobox_An.Size = new Size(73, 44);
            this.complexDateTimeCustom_Istoric.Combobox_An.TabIndex = 17;

            this.complexDateTimeCustom_Istoric.Combobox_Luna.AllowNULL = true;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.BackColor = Color.Gainsboro;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.CalendarStyle = ControlLibrary2015.DateTimePickers.CalendarViewMode.MONTH;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.Cursor = Cursors.Arrow;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.DropDownStyle = ComboBoxStyle.DropDownList;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.complexDateTimeCustom_Istoric.Combobox_Luna.Location = new Point(403, 11);
            this.complexDateTimeCustom_Istoric.Combobox_Luna.Name = "cbo_Luna";
            this.complexDateTimeCustom_Istoric.Combobox_Luna.PlaceHolderColor = Color.Black;
            this.complexDateTimeCustom_Istoric.Combobox_Luna.SelectedDate = new DateTime(2023, 10, 6, 15, 35, 16, 748);
            this.complexDateTimeCustom_Istoric.Combobox_Luna.Size = new Size(106, 44);
            this.complexDateTimeCustom_Istoric.Combobox_Luna.TabIndex = 16;

            this.complexDateTimeCustom_Istoric.Controls.Add(this.vistaButton_DeschideBon);
            this.complexDateTimeCustom_Istoric.Controls.Add(this.vistaButton_ReturnDiscount);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.BackColor = Color.White;
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.Cursor = Cursors.IBeam;

            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.DropDownStyle = ComboBoxStyle.DropDown;
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.Font = new Font("Arial", 25F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.Location = new Point(2, 11);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.Name = "dateTimePicker_DataInceput";
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.SelectedDate = new DateTime(2023, 10, 6, 15, 35, 16, 471);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.Size = new Size(198, 44);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataInceput.TabIndex = 8;

            this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit.BackColor = Color.White;
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit.Cursor = Cursors.IBeam;
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit.DropDownStyle = ComboBoxStyle.DropDown;
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit.Font = new Font("Arial", 25F, FontStyle.Regular, GraphicsUnit.Point, 0x0);
            this.complexDateTimeCustom_Istoric.DateTimePicker_DataSfarsit.Location = new Point(202, 11);
        }
    }
}
