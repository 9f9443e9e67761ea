/*
 * Shows the receipts dated within a chosen range of days in one grid and, below a splitter, the
 * lines of the receipt selected there. Afiseaza reloads both tables into dsVanzari using the same
 * date window. It links them with a relation and binds the lower grid through it, so selecting a
 * receipt filters its lines. It runs on Load, with today at both ends, and on each click of
 * Afiseaza.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Operatii / Vanzari: the receipts of a period, with the lines of the one selected.</summary>
	public class Form_Vanzari : Form
	{
		public DateTimePicker dateTimePicker_DataInceput, dateTimePicker_DataSfarsit;
		public Button button_Afiseaza;
		public DataGridView dataGridView_Bonuri, dataGridView_Detalii;
		public readonly DataSet dsVanzari = new DataSet();

		public Form_Vanzari()
		{
			Text = "Vanzari";
			Size = new Size(1000, 650);
			dataGridView_Detalii = Grila(DockStyle.Fill);
			var splitter = new Splitter { Dock = DockStyle.Top };
			dataGridView_Bonuri = Grila(DockStyle.Top);
			dataGridView_Bonuri.Height = 300;
			var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
			dateTimePicker_DataInceput = new DateTimePicker { Value = DateTime.Today };
			dateTimePicker_DataSfarsit = new DateTimePicker { Value = DateTime.Today };
			button_Afiseaza = new Button { Text = "Afiseaza", AutoSize = true };
			button_Afiseaza.Click += (s, e) => Afiseaza();
			panel.Controls.AddRange(new Control[] { new Label { Text = "De la", AutoSize = true }, dateTimePicker_DataInceput, new Label { Text = "pana la", AutoSize = true }, dateTimePicker_DataSfarsit, button_Afiseaza });
			// Docking is laid out from the last control in the collection to the first. The filter
			// bar therefore takes the top edge, the receipts grid sits under it, the splitter sits
			// under that, and the lines grid fills what remains.
			Controls.AddRange(new Control[] { dataGridView_Detalii, splitter, dataGridView_Bonuri, panel });
		}

		DataGridView Grila(DockStyle dock) => new DataGridView { Dock = dock, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Afiseaza();
		}

		/// <summary>Reads the receipts made between the two days (the whole of the last) and their lines.</summary>
		public void Afiseaza()
		{
			// Relations are cleared first, since a table still used by a relation can't be removed
			// from the set.
			dsVanzari.Relations.Clear();
			dsVanzari.Tables.Clear();
			using (var connection = globalShare.GetDataConnectionServer())
			{
				Citeste(connection, "COMENZI", "SELECT c.id, c.nr_comanda, c.data_comanda, c.stare_comanda, c.tip_doc, c.nr_factura, c.denumire_client, c.valoare, c.valoare_tva, c.total, o.nume AS operator FROM comenzi c LEFT JOIN ospatari o ON o.cod=c.cod_ospatar WHERE c.data_comanda >= @inceput AND c.data_comanda < @sfarsit ORDER BY c.data_comanda");
				// The join limits the lines by their receipt's date, so this table holds the lines
				// of the receipts read just above.
				Citeste(connection, "DETALII", "SELECT d.id_comanda, d.cod_articol, d.denumire_articol, d.um, d.cantitate, d.pret_tva, d.tva, d.total, d.denumire_gestiune, d.anulat FROM comenzi_detalii d JOIN comenzi c ON c.id=d.id_comanda WHERE c.data_comanda >= @inceput AND c.data_comanda < @sfarsit ORDER BY d.id");
			}
			// Firebird returns unquoted column names in upper case, hence ID and ID_COMANDA; the
			// final false creates no constraints between the tables.
			dsVanzari.Relations.Add("BON_DETALII", dsVanzari.Tables["COMENZI"].Columns["ID"], dsVanzari.Tables["DETALII"].Columns["ID_COMANDA"], false);
			var bsBonuri = new BindingSource(dsVanzari, "COMENZI");
			dataGridView_Bonuri.DataSource = bsBonuri;
			// Bound through the receipts' BindingSource and the relation, so the lines follow the
			// current receipt.
			dataGridView_Detalii.DataSource = new BindingSource(bsBonuri, "BON_DETALII");
		}

		void Citeste(FbConnection connection, string tabel, string sql)
		{
			using (var adapter = new FbDataAdapter(sql, connection))
			{
				adapter.SelectCommand.Parameters.AddWithValue("@inceput", dateTimePicker_DataInceput.Value.Date);
				// The end is the day after the chosen end day, compared with <, so the whole last
				// day is included. Start and end both on the 3rd give from the 3rd at 00:00 up to,
				// but not including, the 4th at 00:00.
				adapter.SelectCommand.Parameters.AddWithValue("@sfarsit", dateTimePicker_DataSfarsit.Value.Date.AddDays(1));
				adapter.Fill(dsVanzari, tabel);
			}
		}
	}
}
