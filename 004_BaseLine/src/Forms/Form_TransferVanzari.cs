/*
 * Shows a caller-supplied invoice list in a grid sorted by date and, once the form is shown, runs
 * a background task that sends each eligible invoice through globalShare.firmaSaga. Every UI
 * change from that task goes through Invoke: it advances the grid's binding position, writes each
 * row's Status and moves the progress bar. The shared trigger "comenzi_updated" is set false when
 * the run starts and back to true at its end, or by the continuation if the run throws. Failure
 * messages collect in Errors for the caller to read after the dialog closes.
 */
using BaseLine.Classes;
using BaseLine.Classes.SAGA;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Collections;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Datagrids.Classes;
using ControlLibrary2015.Forms;
using ControlLibrary2015.ProgressBars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	public class Form_TransferVanzari : Form_BaseEx
	{
		/// <summary>
		/// The caller's list, kept by reference; the transfer writes Status onto these same
		/// objects.
		/// </summary>
		private readonly SortableBindingList<FacturaSAGA> _facturi;

		private Task task;

		private ProgressBarEx progressBar_Facturi;
		private DataGridViewEx dataGridViewEx1;
		private DataGridViewEx dataGridViewEx2;
		private DataGridViewEx dataGridViewEx3;
		private DataGridViewEx dataGridViewEx4;
		private DataGridViewEx dataGridViewEx5;
		private VistaButton vistaButton_Inchide;
		private VistaButton vistaButton_Opreste;
		private DataGridViewEx datagridViewEx_Transfer;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column4;
		private DataGridViewTextBoxColumn Column5;
		private DataGridViewTextBoxColumn Column_ValoareIesire;
		private DataGridViewTextBoxColumn Column_TvaIesire;
		private DataGridViewTextBoxColumn Column_TotalIesire;
		private DataGridViewTextBoxColumn ColumnIesiri_TipOperatie;
		private DataGridViewTextBoxColumn Column_Status;
		private DataGridViewScrollBarHelperColumn dataGridViewScrollBarHelperColumn3;

		public List<string> Errors { get; set; } = new List<string>();

		private IContainer components = null;


		public Form_TransferVanzari(SortableBindingList<FacturaSAGA> facturi)
		{
			InitializeComponent();

			_facturi = facturi;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			progressBar_Facturi.Value = 0;
			// The bar counts from 0, so four eligible invoices give Maximum 3, and an empty
			// selection stays at 0.
			progressBar_Facturi.Maximum = Math.Max(_facturi.Where(f => f.Use && f.IsValidForTransfer && f.NrIesire.Trim() == string.Empty).Count() - 1, 0);
			datagridViewEx_Transfer.DataSource = new BindingSource(_facturi.OrderBy(f => f.Data).ToList(), "");
			datagridViewEx_Transfer.ShowHideScrollBarHelperColumn();

			// If TransferaFacturi throws, its last line never runs, so the continuation records
			// the root message and sets the trigger back to true itself.
			task = Task.Run(() => TransferaFacturi()).ContinueWith(t =>
			{
				if (t.IsFaulted)
				{
					Errors.Add(t.Exception.GetBaseException().Message);
					globalShare.ChangeTriggerState("comenzi_updated", true);
				}
			});
		}


		public void TransferaFacturi()
		{
			globalShare.ChangeTriggerState("comenzi_updated", false);

			int errorCounter = 0;
			bool transferaAvengOK = false;

			int count = 0;
			List<FacturaSAGA> facturi = null;
			// Rows can only be read on the UI thread. The list follows the grid's sorted display
			// order, and resetting Position to 0 lets each later Position++ keep the current row
			// on the invoice being handled.
			Invoke(new Action(() =>
			{
				datagridViewEx_Transfer.BS.Position = 0;
				facturi = datagridViewEx_Transfer.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as FacturaSAGA).ToList();
			}));

			foreach (FacturaSAGA factura in facturi)
			{

				// The loop skips rows that are unchecked, invalid or already numbered, and rows
				// with no client code unless they are protocol or consumption documents.
				if (!factura.Use || !factura.IsValidForTransfer || !factura.NrIesire.IsNullOrEmpty() || (factura.CodClient.IsNullOrEmpty() && !factura.IsProtocol && !factura.IsConsum))
				{
					Invoke(new Action(() => datagridViewEx_Transfer.BS.Position++));
					continue;
				}

				// count++ passes the value before incrementing, so the first transfer reports 0
				// and the fourth reports 3, matching Maximum.
				ReportProgress(factura, $"Transfer factura pentru clientul {factura.DenumireClient}", count++);

				TaskResult transferTaskResult = factura.GenereazaFactura(globalShare.firmaSaga);

				Invoke(new Action(() => datagridViewEx_Transfer.BS.Position++));

				// Eroare la transfer
				if (!transferTaskResult.Success)
				{
					string message = transferTaskResult.Message;

					if (message.IsNullOrEmpty())
					{
						message = $"A aparut o eroare la generarea facturii {factura.NrIesire}";
					}

					Errors.Add(message);
					ReportProgress(factura, message, count);

					errorCounter++;

					// The run stops at the sixth failure, or at the first failure that leaves the
					// connection broken.
					if (errorCounter > 5)
					{
						break;
					}

					if (globalShare.firmaSaga.ConnectionError)
					{
						break;
					}
				}
				// Transfer OK
				else
				{
					ReportProgress(factura, "Succes.", count);
				}

				// Set after every attempt the loop does not break out of, failed or not, so the
				// stock refresh runs when at least one invoice was attempted.
				transferaAvengOK = true;
			}

			if (transferaAvengOK)
			{
				globalShare.ActualizareStocTemporarArticoleSiGestiuniLipsa();
			}

			if (globalShare.firmaSaga.ConnectionError)
			{
				globalShare.firmaSaga.ResetConnection();
				Errors.Add("A aparut o eroare de conexiune cu programul SAGA. Incercati mai tarziu.");
			}

			globalShare.ChangeTriggerState("comenzi_updated", true);
		}

		/// <summary>
		/// Writing Status and calling Refresh on the UI thread repaints the Status column for that
		/// row.
		/// </summary>
		private void ReportProgress(FacturaSAGA factura, string statusTransfer, int progress)
		{
			Invoke(new Action(() =>
			{
				factura.Status = statusTransfer;
				progressBar_Facturi.Value = progress;
				datagridViewEx_Transfer.Refresh();
			}));
		}

		private void vistaButton_Inchide_Click(object sender, EventArgs e)
		{
			// The dialog can't close while the transfer task is still running.
			if ((task != null) && !task.IsCompleted)
			{
				return;
			}

			DialogResult = DialogResult.OK;
		}

		private void datagridViewEx_Transfer_RefreshFooterRowsValues(object sender, CancelEventArgs e)
		{
			// Footer totals add up every invoice in the list, not only the transferred ones.
			datagridViewEx_Transfer.FooterRows[0].Columns[0].SetValue(_facturi?.Sum(f => f.Valoare));
			datagridViewEx_Transfer.FooterRows[0].Columns[1].SetValue(_facturi?.Sum(f => f.Valoare_Tva));
			datagridViewEx_Transfer.FooterRows[0].Columns[2].SetValue(_facturi?.Sum(f => f.Total));
		}

		private void datagridViewEx_Transfer_RequestCustomColor(CustomColorEventArgs e)
		{
			FacturaSAGA factura = e.Data as FacturaSAGA;

			// Rows that fail the transfer validity check are drawn in red, selected or not.
			if (!factura.IsValidForTransfer)
			{
				e.DrawMode = DrawingMode.Color;
				e.ForeColor = Color.Red;
				e.CurrentCellSelectionColor = Color.Red;
				e.SelectionForeColor = Color.Red;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			FooterRow footerRow1 = new FooterRow();
			ComputedColumn computedColumn1 = new ComputedColumn();
			ComputedColumn computedColumn2 = new ComputedColumn();
			ComputedColumn computedColumn3 = new ComputedColumn();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_TransferVanzari));
			progressBar_Facturi = new ProgressBarEx();
			dataGridViewEx1 = new DataGridViewEx();
			dataGridViewEx2 = new DataGridViewEx();
			dataGridViewEx3 = new DataGridViewEx();
			dataGridViewEx4 = new DataGridViewEx();
			dataGridViewEx5 = new DataGridViewEx();
			vistaButton_Inchide = new VistaButton();
			vistaButton_Opreste = new VistaButton();
			datagridViewEx_Transfer = new DataGridViewEx();
			Column1 = new DataGridViewTextBoxColumn();
			Column2 = new DataGridViewTextBoxColumn();
			Column3 = new DataGridViewTextBoxColumn();
			Column4 = new DataGridViewTextBoxColumn();
			Column5 = new DataGridViewTextBoxColumn();
			Column_ValoareIesire = new DataGridViewTextBoxColumn();
			Column_TvaIesire = new DataGridViewTextBoxColumn();
			Column_TotalIesire = new DataGridViewTextBoxColumn();
			ColumnIesiri_TipOperatie = new DataGridViewTextBoxColumn();
			Column_Status = new DataGridViewTextBoxColumn();
			dataGridViewScrollBarHelperColumn3 = new DataGridViewScrollBarHelperColumn();
			((ISupportInitialize)dataGridViewEx1).BeginInit();
			((ISupportInitialize)dataGridViewEx2).BeginInit();
			((ISupportInitialize)dataGridViewEx3).BeginInit();
			((ISupportInitialize)dataGridViewEx4).BeginInit();
			((ISupportInitialize)dataGridViewEx5).BeginInit();
			((ISupportInitialize)datagridViewEx_Transfer).BeginInit();
			SuspendLayout();
			// 
			// progressBar_Facturi
			// 
			progressBar_Facturi.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			progressBar_Facturi.BlockSpaceWidth = 0;
			progressBar_Facturi.BlockWidth = 1;
			progressBar_Facturi.BorderStyle = ControlLibrary2015.ProgressBars.BorderStyle.Fixed3D;
			progressBar_Facturi.FillColor = Color.FromArgb(0, 115, 160);
			progressBar_Facturi.Location = new Point(2, 362);
			progressBar_Facturi.Margin = new Padding(5);
			progressBar_Facturi.MargueeSpeed = 25;
			progressBar_Facturi.Marquee = false;
			progressBar_Facturi.Name = "progressBar_Facturi";
			progressBar_Facturi.ShowPercent = false;
			progressBar_Facturi.Size = new Size(860, 21);
			progressBar_Facturi.TabIndex = 7;
			progressBar_Facturi.Value = 0F;
			// 
			// dataGridViewEx1
			// 
			dataGridViewEx1.AllwaysPositionOnLastRow = false;
			dataGridViewEx1.Location = new Point(0, 0);
			dataGridViewEx1.Name = "dataGridViewEx1";
			dataGridViewEx1.Size = new Size(240, 150);
			dataGridViewEx1.TabIndex = 0;
			// 
			// dataGridViewEx2
			// 
			dataGridViewEx2.AllwaysPositionOnLastRow = false;
			dataGridViewEx2.Location = new Point(0, 0);
			dataGridViewEx2.Name = "dataGridViewEx2";
			dataGridViewEx2.Size = new Size(240, 150);
			dataGridViewEx2.TabIndex = 0;
			// 
			// dataGridViewEx3
			// 
			dataGridViewEx3.AllwaysPositionOnLastRow = false;
			dataGridViewEx3.Location = new Point(0, 0);
			dataGridViewEx3.Name = "dataGridViewEx3";
			dataGridViewEx3.Size = new Size(240, 150);
			dataGridViewEx3.TabIndex = 0;
			// 
			// dataGridViewEx4
			// 
			dataGridViewEx4.AllwaysPositionOnLastRow = false;
			dataGridViewEx4.Location = new Point(0, 0);
			dataGridViewEx4.Name = "dataGridViewEx4";
			dataGridViewEx4.Size = new Size(240, 150);
			dataGridViewEx4.TabIndex = 0;
			// 
			// dataGridViewEx5
			// 
			dataGridViewEx5.AllwaysPositionOnLastRow = false;
			dataGridViewEx5.Location = new Point(0, 0);
			dataGridViewEx5.Name = "dataGridViewEx5";
			dataGridViewEx5.Size = new Size(240, 150);
			dataGridViewEx5.TabIndex = 0;
			// 
			// vistaButton_Inchide
			// 
			vistaButton_Inchide.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vistaButton_Inchide.Cursor = Cursors.Hand;
			vistaButton_Inchide.Font = new Font("Arial", 10F);
			vistaButton_Inchide.ImageSize = new Size(18, 18);
			vistaButton_Inchide.Location = new Point(742, 389);
			vistaButton_Inchide.Margin = new Padding(6);
			vistaButton_Inchide.Name = "vistaButton_Inchide";
			vistaButton_Inchide.Padding = new Padding(12, 6, 6, 6);
			vistaButton_Inchide.Size = new Size(120, 60);
			vistaButton_Inchide.SVGImage.ImageSize = new Size(18, 18);
			vistaButton_Inchide.SVGImage.SVGPath = "BaseLine.Resources.SVG.fa_xmark.svg";
			vistaButton_Inchide.TabIndex = 22;
			vistaButton_Inchide.TabStop = false;
			vistaButton_Inchide.Text = "&Inchide";
			vistaButton_Inchide.TextGlow.OutLineColor = Color.Black;
			vistaButton_Inchide.TextImageRelation = TextImageRelation.ImageBeforeText;
			vistaButton_Inchide.Click += new EventHandler(vistaButton_Inchide_Click);
			// 
			// vistaButton_Opreste
			// 
			vistaButton_Opreste.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vistaButton_Opreste.Cursor = Cursors.Hand;
			vistaButton_Opreste.Font = new Font("Arial", 10F);
			vistaButton_Opreste.ImageSize = new Size(32, 32);
			vistaButton_Opreste.Location = new Point(742, 389);
			vistaButton_Opreste.Margin = new Padding(6);
			vistaButton_Opreste.Name = "vistaButton_Opreste";
			vistaButton_Opreste.Padding = new Padding(12, 6, 6, 6);
			vistaButton_Opreste.Size = new Size(120, 60);
			vistaButton_Opreste.SVGImage.ImageSize = new Size(32, 32);
			vistaButton_Opreste.SVGImage.SVGPath = "BaseLine.Resources.SVG.fa_ban.svg";
			vistaButton_Opreste.TabIndex = 21;
			vistaButton_Opreste.TabStop = false;
			vistaButton_Opreste.Text = "Opreste";
			vistaButton_Opreste.TextGlow.OutLineColor = Color.Black;
			vistaButton_Opreste.TextImageRelation = TextImageRelation.ImageBeforeText;
			// 
			// datagridViewEx_Transfer
			// 
			datagridViewEx_Transfer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			datagridViewEx_Transfer.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.Alignment = DataGridViewContentAlignment.MiddleLeft;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.BackColor = SystemColors.Control;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.Font = new Font("Arial", 7F);
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.ForeColor = SystemColors.WindowText;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.SelectionBackColor = SystemColors.Highlight;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.SelectionForeColor = SystemColors.HighlightText;
			datagridViewEx_Transfer.ColumnHeadersDefaultCellStyleEx.WrapMode = DataGridViewTriState.True;
			datagridViewEx_Transfer.ColumnHeadersHeight = 35;
			datagridViewEx_Transfer.Columns.AddRange(new DataGridViewColumn[] {
				Column1,
				Column2,
				Column3,
				Column4,
				Column5,
				Column_ValoareIesire,
				Column_TvaIesire,
				Column_TotalIesire,
				ColumnIesiri_TipOperatie,
				Column_Status,
				dataGridViewScrollBarHelperColumn3});
			computedColumn1.DataGridColumn = "Column_ValoareIesire";
			computedColumn1.FooterRow = footerRow1;
			computedColumn1.Name = "ComputedColumn1";
			computedColumn2.DataGridColumn = "Column_TvaIesire";
			computedColumn2.FooterRow = footerRow1;
			computedColumn2.Name = "ComputedColumn2";
			computedColumn3.DataGridColumn = "Column_TotalIesire";
			computedColumn3.FooterRow = footerRow1;
			computedColumn3.Name = "ComputedColumn3";
			footerRow1.Columns.Add(computedColumn1);
			footerRow1.Columns.Add(computedColumn2);
			footerRow1.Columns.Add(computedColumn3);
			footerRow1.Name = "FooterRow1";
			datagridViewEx_Transfer.FooterRows.Add(footerRow1);
			datagridViewEx_Transfer.Location = new Point(2, 37);
			datagridViewEx_Transfer.Margin = new Padding(1, 1, 1, 21);
			datagridViewEx_Transfer.Name = "datagridViewEx_Transfer";
			datagridViewEx_Transfer.ReadOnly = true;
			datagridViewEx_Transfer.RowHeadersVisible = false;
			datagridViewEx_Transfer.RowTemplateEx.Height = 35;
			datagridViewEx_Transfer.Size = new Size(860, 298);
			datagridViewEx_Transfer.TabIndex = 26;
			datagridViewEx_Transfer.UseScrollBarHelperColumn = true;
			datagridViewEx_Transfer.RequestCustomColor += new CustomColorEventHandler(datagridViewEx_Transfer_RequestCustomColor);
			datagridViewEx_Transfer.RefreshFooterRowsValues += new CancelEventHandler(datagridViewEx_Transfer_RefreshFooterRowsValues);
			// 
			// Column1
			// 
			Column1.DataPropertyName = "tip";
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			Column1.DefaultCellStyle = dataGridViewCellStyle1;
			Column1.HeaderText = "Tip";
			Column1.Name = "Column1";
			Column1.ReadOnly = true;
			Column1.Width = 35;
			// 
			// Column2
			// 
			Column2.DataPropertyName = "nriesire";
			Column2.HeaderText = "Nr. iesire";
			Column2.Name = "Column2";
			Column2.ReadOnly = true;
			Column2.Width = 75;
			// 
			// Column3
			// 
			Column3.DataPropertyName = "codclient";
			Column3.HeaderText = "Cod client";
			Column3.Name = "Column3";
			Column3.ReadOnly = true;
			// 
			// Column4
			// 
			Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			Column4.DataPropertyName = "denumireclient";
			Column4.HeaderText = "Denumire client";
			Column4.MinimumWidth = 100;
			Column4.Name = "Column4";
			Column4.ReadOnly = true;
			// 
			// Column5
			// 
			Column5.DataPropertyName = "data";
			dataGridViewCellStyle2.Format = "dd.MM.yyyy";
			dataGridViewCellStyle2.NullValue = null;
			Column5.DefaultCellStyle = dataGridViewCellStyle2;
			Column5.HeaderText = "Data factura";
			Column5.Name = "Column5";
			Column5.ReadOnly = true;
			Column5.Width = 75;
			// 
			// Column_ValoareIesire
			// 
			Column_ValoareIesire.DataPropertyName = "valoare";
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle3.Format = "N2";
			dataGridViewCellStyle3.NullValue = null;
			Column_ValoareIesire.DefaultCellStyle = dataGridViewCellStyle3;
			Column_ValoareIesire.HeaderText = "Valoare";
			Column_ValoareIesire.Name = "Column_ValoareIesire";
			Column_ValoareIesire.ReadOnly = true;
			// 
			// Column_TvaIesire
			// 
			Column_TvaIesire.DataPropertyName = "valoare_tva";
			dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle4.Format = "N2";
			dataGridViewCellStyle4.NullValue = null;
			Column_TvaIesire.DefaultCellStyle = dataGridViewCellStyle4;
			Column_TvaIesire.HeaderText = "Tva";
			Column_TvaIesire.Name = "Column_TvaIesire";
			Column_TvaIesire.ReadOnly = true;
			Column_TvaIesire.Width = 75;
			// 
			// Column_TotalIesire
			// 
			Column_TotalIesire.DataPropertyName = "total";
			dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle5.Format = "N2";
			dataGridViewCellStyle5.NullValue = null;
			Column_TotalIesire.DefaultCellStyle = dataGridViewCellStyle5;
			Column_TotalIesire.HeaderText = "Total";
			Column_TotalIesire.Name = "Column_TotalIesire";
			Column_TotalIesire.ReadOnly = true;
			// 
			// ColumnIesiri_TipOperatie
			// 
			ColumnIesiri_TipOperatie.DataPropertyName = "TipOperatie";
			ColumnIesiri_TipOperatie.HeaderText = "Tip op.";
			ColumnIesiri_TipOperatie.Name = "ColumnIesiri_TipOperatie";
			ColumnIesiri_TipOperatie.ReadOnly = true;
			ColumnIesiri_TipOperatie.Width = 60;
			// 
			// Column_Status
			// 
			Column_Status.DataPropertyName = "status";
			Column_Status.HeaderText = "Status";
			Column_Status.Name = "Column_Status";
			Column_Status.ReadOnly = true;
			// 
			// dataGridViewScrollBarHelperColumn3
			// 
			dataGridViewScrollBarHelperColumn3.HeaderText = "";
			dataGridViewScrollBarHelperColumn3.Name = "dataGridViewScrollBarHelperColumn3";
			dataGridViewScrollBarHelperColumn3.ReadOnly = true;
			dataGridViewScrollBarHelperColumn3.Resizable = DataGridViewTriState.False;
			dataGridViewScrollBarHelperColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridViewScrollBarHelperColumn3.Width = 17;
			// 
			// Form_TransferVanzari
			// 
			AutoScaleDimensions = new SizeF(6F, 14F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(869, 456);
			Controls.Add(datagridViewEx_Transfer);
			Controls.Add(progressBar_Facturi);
			Controls.Add(vistaButton_Inchide);
			Controls.Add(vistaButton_Opreste);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Form_TransferVanzari";
			ShowCloseButton = false;
			ShowIcon = true;
			StartPosition = FormStartPosition.CenterParent;
			SVGIcon.FillColor = Color.DimGray;
			SVGIcon.ImageSize = new Size(24, 24);
			SVGIcon.SVGPath = "BaseLine.Resources.SVG.logo_sagasoftware.svg";
			Text = "Transfer vanzari";
			Controls.SetChildIndex(vistaButton_Opreste, 0);
			Controls.SetChildIndex(vistaButton_Inchide, 0);
			Controls.SetChildIndex(progressBar_Facturi, 0);
			Controls.SetChildIndex(datagridViewEx_Transfer, 0);
			((ISupportInitialize)dataGridViewEx1).EndInit();
			((ISupportInitialize)dataGridViewEx2).EndInit();
			((ISupportInitialize)dataGridViewEx3).EndInit();
			((ISupportInitialize)dataGridViewEx4).EndInit();
			((ISupportInitialize)dataGridViewEx5).EndInit();
			((ISupportInitialize)datagridViewEx_Transfer).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
