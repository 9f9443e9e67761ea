using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Fisiere / Articole: the articles (articole): list, add, change. The price without VAT follows the price with VAT and the VAT rate.</summary>
	public class Form_Articole : Form_Tabel
	{
		public Form_Articole() : base("Articole", "SELECT cod, cod_gestiune, denumire_gestiune, denumire, um, tva, pret_tva, pret, cod_grupa, cod_bare, cod_plu, stoc FROM articole ORDER BY denumire", false)
		{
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
			int index = dataGridView_Date.Columns["COD_GRUPA"].Index;
			dataGridView_Date.Columns.RemoveAt(index);
			dataGridView_Date.Columns.Insert(index, new DataGridViewComboBoxColumn { Name = "COD_GRUPA", HeaderText = "GRUPA", DataPropertyName = "COD_GRUPA", DataSource = grupe, ValueMember = "COD", DisplayMember = "DENUMIRE", Width = 150 });
		}
	}
}
