/*
 * Reads the receipts of a chosen day range, with their lines and the hotel's reservations, and
 * shows the receipts in an upper grid and the selected receipt's lines in a lower one. Transfera
 * sends the not yet invoiced receipts to SAGA. It first re-reads the data and refuses while open
 * receipts exist in the period or the SAGA company cannot be loaded. Both the grids and the
 * transfer use the dsData and dsHotel sets that Afiseaza rebuilds on each read.
 */
using BaseLine.Classes;
using BaseLine.Classes.SAGA;
using BaseLine.Datasets;
using ControlLibrary2015;
using ControlLibrary2015.Collections;
using ControlLibrary2015.Forms;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
	/// <summary>
	/// Rapoarte / Situatie vanzari: the sales of a period (SituatieVanzari.CitesteVanzariComenzi) with the lines of the
	/// receipt selected, and their transfer as invoices to the company in SAGA (SituatieVanzari.TransferaVanzari).
	/// </summary>
	public class Form_SituatieVanzari : Form
	{
		public DateTimePicker dateTimePicker_DataInceput, dateTimePicker_DataSfarsit;
		public Button button_Afiseaza, button_Transfera;
		public DataGridView dataGridView_Comenzi, dataGridView_Detalii;
		public Label label_Total;
		/// <summary>
		/// Replaced by a new instance on each Afiseaza, so a reference kept from before a read
		/// points at the old data.
		/// </summary>
		public DS_Data dsData = new DS_Data();
		DS_Hotel dsHotel = new DS_Hotel();
		readonly BindingSource bsDetalii = new BindingSource();

		public Form_SituatieVanzari()
		{
			Text = "Situatie vanzari";
			Size = new Size(1000, 650);
			dataGridView_Detalii = Grila(DockStyle.Fill);
			dataGridView_Comenzi = Grila(DockStyle.Top);
			dataGridView_Comenzi.Height = 300;
			// The lower grid shows only the lines of the current receipt: a receipt with ID 42
			// gives the filter "ID_COMANDA = 42". With no current row the filter becomes
			// "ID_COMANDA = -1".
			dataGridView_Comenzi.SelectionChanged += (s, e) => bsDetalii.Filter = "ID_COMANDA = " + ((dataGridView_Comenzi.CurrentRow?.DataBoundItem as System.Data.DataRowView)?["ID"] ?? -1);
			var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
			dateTimePicker_DataInceput = new DateTimePicker { Value = DateTime.Today };
			dateTimePicker_DataSfarsit = new DateTimePicker { Value = DateTime.Today };
			button_Afiseaza = new Button { Text = "Afiseaza", AutoSize = true };
			button_Afiseaza.Click += (s, e) => Afiseaza();
			button_Transfera = new Button { Text = "Transfera in SAGA", AutoSize = true };
			button_Transfera.Click += (s, e) => Transfera();
			label_Total = new Label { AutoSize = true, Padding = new Padding(10, 6, 0, 0) };
			panel.Controls.AddRange(new Control[] { new Label { Text = "De la", AutoSize = true }, dateTimePicker_DataInceput, new Label { Text = "pana la", AutoSize = true }, dateTimePicker_DataSfarsit, button_Afiseaza, button_Transfera, label_Total });
			// Docking goes from the last added control to the first, so the panel takes the top
			// edge, the receipts grid goes under it, then the splitter, and the lines grid fills
			// the rest.
			Controls.AddRange(new Control[] { dataGridView_Detalii, new Splitter { Dock = DockStyle.Top }, dataGridView_Comenzi, panel });
		}

		DataGridView Grila(DockStyle dock) => new DataGridView { Dock = dock, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

		DateTime DataInceput => dateTimePicker_DataInceput.Value.Date;
		/// <summary>
		/// The end of the last chosen day: a day D becomes D 23:59:59, so every sale of that day is
		/// included.
		/// </summary>
		DateTime DataSfarsit => dateTimePicker_DataSfarsit.Value.Date.AddDays(1).AddSeconds(-1);

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Afiseaza();
		}

		/// <summary>Reads the sales of the period: receipts, their lines and payments, and the hotel's reservations.</summary>
		public void Afiseaza()
		{
			// Fresh sets keep rows of an earlier period from mixing with the new read; both grids
			// are rebound to the new tables below.
			dsData = new DS_Data();
			dsHotel = new DS_Hotel();
			SituatieVanzari.CitesteVanzariComenzi(dsData, DataInceput, DataSfarsit);
			SituatieVanzari.CitesteVanzariHotel(dsData, dsHotel, DataInceput, DataSfarsit);
			bsDetalii.DataSource = dsData.COMENZI_DETALII;
			dataGridView_Detalii.DataSource = bsDetalii;
			dataGridView_Comenzi.DataSource = dsData.COMENZI;
			label_Total.Text = dsData.COMENZI.Count + " bonuri, total " + dsData.COMENZI.Sum(c => c.TOTAL).ToString("N2");
		}

		/// <summary>Transfers the receipts of the period not yet invoiced to SAGA, when none is left open, then reads them again.</summary>
		public void Transfera()
		{
			// Reads again so the open-receipt check and the invoices use the current dates and
			// data.
			Afiseaza();
			decimal totalBonuriDeschise = globalShare.CitesteTotalBonuriDeschise(DataInceput, DataSfarsit);
			TaskResult result = new TaskResult();
			SortableBindingList<FacturaSAGA> facturi;
			// The checks run in order, and the first that fails gives the message; the transfer
			// runs only when all of them pass.
			if (totalBonuriDeschise != 0)
				result.Message = "Exista bonuri deschise in valoare de " + totalBonuriDeschise.ToString("N2") + " RON.";
			else if (!ConfigGlobal.Load())
				result.Message = "Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul.";
			else if ((facturi = SituatieVanzari.GetFacturiDeTransferat(dsData, dsHotel)).Count == 0)
				result.Message = "Nu exista facturi de transferat in perioada aleasa.";
			else
				result = SituatieVanzari.TransferaVanzari(facturi);
			MessageBoxEx.Show(result.Message, result.Success ? SystemIcons.Information : SystemIcons.Warning);
			// Reads again so the grids show the receipts as they stand after the transfer.
			Afiseaza();
		}
	}
}
