/*
 * Edits the voucher values held in globalShare.ValoriTichete in a one-column grid, with no
 * database involved. Salveaza writes back the values of rows not deleted and rebuilds the table
 * from the new list.
 */
using BaseLine.Classes;
using System;
using System.Data;
using System.Linq;

namespace BaseLine.Forms
{
	/// <summary>Administrare / Configurare bonuri valorice: the values of the meal vouchers taken in payment (globalShare.ValoriTichete).</summary>
	public class Form_ConfigurareBonuriValorice : Form_Tabel
	{
		public Form_ConfigurareBonuriValorice() : base("Configurare bonuri valorice", null)
		{
			Width = 400;
		}

		public override void Citeste()
		{
			// A new table on every read, so after a save the grid shows only the list as stored.
			dtDate = new DataTable();
			dtDate.Columns.Add("VALOARE", typeof(decimal));
			foreach (decimal valoare in globalShare.ValoriTichete)
				dtDate.Rows.Add(valoare);
			dtDate.TableNewRow += (s, e) => NouRand(e.Row);
			dataGridView_Date.DataSource = dtDate;
		}

		public override bool Salveaza()
		{
			Validate();
			dataGridView_Date.EndEdit();
			// Only positive values are kept. Rows of 10, 0 and -5 leave the list as just 10.
			globalShare.ValoriTichete = dtDate.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Convert.ToDecimal(r["VALOARE"]) > 0).Select(r => Convert.ToDecimal(r["VALOARE"])).ToList();
			Citeste();
			return true;
		}
	}
}
