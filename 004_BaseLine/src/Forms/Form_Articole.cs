using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Fisiere / Articole: the articles (articole): list, add, change. The price without VAT follows the price with VAT and the VAT rate.</summary>
	public class Form_Articole : Form_Tabel
	{
		public Form_Articole() : base("Articole", "SELECT cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret_tva, pret, cod_grupa, cod_bare, cod_plu, stoc FROM articole ORDER BY denumire", false)
		{
			// Mono's combo cell shows and keeps the text it lists, not its ValueMember: the group's code is shown by its name.
			dataGridView_Date.CellFormatting += (s, e) =>
			{
				if (e.ColumnIndex >= 0 && dataGridView_Date.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn coloana && coloana.DataSource is DataTable grupe
					&& grupe.Rows.Cast<DataRow>().FirstOrDefault(grupa => grupa["COD"].Equals(e.Value)) is DataRow rand)
				{
					e.Value = rand["DENUMIRE"];
					e.FormattingApplied = true;
				}
			};
		}

		public override void Citeste()
		{
			base.Citeste();
			dtDate.ColumnChanged += (s, e) =>
			{
				if ((e.Column.ColumnName == "PRET_TVA" || e.Column.ColumnName == "TVA") && e.Row["PRET_TVA"] != DBNull.Value && e.Row["TVA"] != DBNull.Value)
				{
					decimal pret = Math.Round(Convert.ToDecimal(e.Row["PRET_TVA"]) * 100 / (100 + Convert.ToDecimal(e.Row["TVA"])), 4);
					if (!pret.Equals(e.Row["PRET"])) e.Row["PRET"] = pret;
				}
			};

			// The group is chosen from the article groups.
			var grupe = new DataTable();
			using (var connection = globalShare.GetDataConnectionServer())
			using (var adapter = new FbDataAdapter("SELECT cod, denumire FROM articole_grupe ORDER BY denumire", connection))
				adapter.Fill(grupe);
			DataRow faraGrupa = grupe.NewRow();
			faraGrupa["COD"] = faraGrupa["DENUMIRE"] = "";
			grupe.Rows.InsertAt(faraGrupa, 0);
			// ... and a group's name chosen in it is kept as the group's code.
			dtDate.ColumnChanging += (s, e) =>
			{
				if (e.Column.ColumnName == "COD_GRUPA" && grupe.Rows.Cast<DataRow>().FirstOrDefault(grupa => grupa["DENUMIRE"].Equals(e.ProposedValue)) is DataRow rand)
					e.ProposedValue = rand["COD"];
			};
			int index = dataGridView_Date.Columns["COD_GRUPA"].Index;
			dataGridView_Date.Columns.RemoveAt(index);
			dataGridView_Date.Columns.Insert(index, new DataGridViewComboBoxColumn { Name = "COD_GRUPA", HeaderText = "GRUPA", DataPropertyName = "COD_GRUPA", DataSource = grupe, ValueMember = "COD", DisplayMember = "DENUMIRE", Width = 150 });
		}
	}
}
