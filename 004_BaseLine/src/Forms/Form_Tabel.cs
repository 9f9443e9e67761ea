using BaseLine.Classes;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>
	/// The window the menu's lists share: a table of the product's database in a grid, with add, delete and save.
	/// The rows are read with the subclass's SELECT on one table and written back through FbCommandBuilder.
	/// </summary>
	public class Form_Tabel : Form
	{
		public DataGridView dataGridView_Date;
		protected FlowLayoutPanel flowLayoutPanel_Butoane;
		public Button button_Adauga, button_Sterge, button_Salveaza, button_Inchide;
		protected DataTable dtDate = new DataTable();
		readonly string selectSql;

		public Form_Tabel(string titlu, string selectSql, bool permiteStergere = true)
		{
			this.selectSql = selectSql;
			Text = titlu;
			Size = new Size(900, 550);
			StartPosition = FormStartPosition.CenterParent;
			dataGridView_Date = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
			flowLayoutPanel_Butoane = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
			button_Inchide = AdaugaButon("Inchide", (s, e) => Close());
			button_Salveaza = AdaugaButon("Salveaza", (s, e) => Salveaza());
			button_Sterge = AdaugaButon("Sterge", (s, e) => { if (dataGridView_Date.CurrentRow?.DataBoundItem is DataRowView rand) rand.Row.Delete(); });
			button_Sterge.Visible = permiteStergere;
			button_Adauga = AdaugaButon("Adauga", (s, e) =>
			{
				dtDate.Rows.Add(dtDate.NewRow());
				dataGridView_Date.CurrentCell = dataGridView_Date.Rows[dataGridView_Date.Rows.Count - 1].Cells[0];
			});
			Controls.Add(dataGridView_Date);
			Controls.Add(flowLayoutPanel_Butoane);
			dataGridView_Date.DataError += (s, e) => e.ThrowException = false;
		}

		protected Button AdaugaButon(string text, EventHandler click)
		{
			var buton = new Button { Text = text, AutoSize = true, Height = 30 };
			buton.Click += click;
			flowLayoutPanel_Butoane.Controls.Add(buton);
			return buton;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Citeste();
		}

		/// <summary>Reads the rows again; the new row's columns get the defaults NouRand sets.</summary>
		public virtual void Citeste()
		{
			dtDate = new DataTable();
			using (var connection = globalShare.GetDataConnectionServer())
			using (var adapter = new FbDataAdapter(selectSql, connection))
				adapter.Fill(dtDate);
			dtDate.TableNewRow += (s, e) => NouRand(e.Row);
			dataGridView_Date.DataSource = dtDate;
		}

		protected virtual void NouRand(DataRow rand)
		{
			foreach (DataColumn coloana in dtDate.Columns)
				if (coloana.DataType == typeof(string)) rand[coloana] = "";
				else if (coloana.DataType != typeof(DateTime) && coloana.DataType != typeof(byte[])) rand[coloana] = 0;
		}

		/// <summary>Writes the added, changed and deleted rows to the database; false (and a message) on an error.</summary>
		public virtual bool Salveaza()
		{
			Validate();
			dataGridView_Date.EndEdit();
			try
			{
				using (var connection = globalShare.GetDataConnectionServer())
				using (var transaction = connection.BeginTransaction())
				using (var adapter = new FbDataAdapter(new FbCommand(selectSql, connection, transaction)))
				using (new FbCommandBuilder(adapter))
				{
					adapter.Update(dtDate);
					SalveazaDetalii(transaction);
					transaction.Commit();
				}
				return true;
			}
			catch (Exception ex)
			{
				MessageBoxEx.Show("Datele nu au fost salvate." + Environment.NewLine + ex.Message, SystemIcons.Error);
				return false;
			}
		}

		/// <summary>What a subclass writes beside the table, in the same transaction.</summary>
		protected virtual void SalveazaDetalii(FbTransaction transaction)
		{
		}
	}
}
