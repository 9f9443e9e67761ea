/*
 * Lists the operators in the base grid, with their rights in a checked list beside it; both stay
 * in memory until saved. The rights are read into dtDrepturi before the operators and shown for
 * the current grid row. Checking an item adds a row to dtDrepturi and unchecking deletes one. On
 * save, SalveazaDetalii runs within the base class's transaction: it deletes the rights of removed
 * operators, then writes the rights table through a command builder.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>Administrare / Configurare casieri: the operators (ospatari), their passwords, types and rights (ospatari_drepturi).</summary>
	public class Form_ConfigurareOspatari : Form_Tabel
	{
		const string selectDrepturi = "SELECT cod_ospatar, drept FROM ospatari_drepturi";
		public CheckedListBox checkedListBox_Drepturi;
		DataTable dtDrepturi = new DataTable();
		/// <summary>
		/// True while AfiseazaDrepturi sets the boxes, so ItemCheck does not turn that display into
		/// edits.
		/// </summary>
		bool afisareDrepturi;

		public Form_ConfigurareOspatari() : base("Configurare casieri", "SELECT cod, nume, username, parola, tip, genereaza_factura FROM ospatari ORDER BY cod")
		{
			checkedListBox_Drepturi = new CheckedListBox { Dock = DockStyle.Right, Width = 260, CheckOnClick = true };
			// The items are the names of EActionRights, and the DREPT column stores that name as
			// text.
			checkedListBox_Drepturi.Items.AddRange(Enum.GetNames(typeof(EActionRights)));
			checkedListBox_Drepturi.ItemCheck += (s, e) =>
			{
				// With no current row, or a code that is not an int, a check changes nothing.
				if (afisareDrepturi || !(CodOspatar is int cod)) return;
				string drept = checkedListBox_Drepturi.Items[e.Index].ToString();
				DataRow rand = Drepturi(cod).FirstOrDefault(r => r["DREPT"].ToString() == drept);
				// Checking adds a row only when none exists, so there are no duplicates;
				// unchecking deletes the existing row, if any.
				if (e.NewValue == CheckState.Checked && rand == null) dtDrepturi.Rows.Add(cod, drept);
				else if (e.NewValue != CheckState.Checked) rand?.Delete();
			};
			Controls.Add(checkedListBox_Drepturi);
			checkedListBox_Drepturi.SendToBack();
			dataGridView_Date.SelectionChanged += (s, e) => AfiseazaDrepturi();
		}

		/// <summary>
		/// Null when no row is current or its COD is not an int.
		/// </summary>
		int? CodOspatar => (dataGridView_Date.CurrentRow?.DataBoundItem as DataRowView)?["COD"] as int?;

		/// <summary>
		/// Deleted rows are skipped, since reading the fields of a deleted DataRow throws.
		/// </summary>
		DataRow[] Drepturi(int cod) => dtDrepturi.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Convert.ToInt32(r["COD_OSPATAR"]) == cod).ToArray();

		void AfiseazaDrepturi()
		{
			afisareDrepturi = true;
			// The names are trimmed before they are compared with the item texts.
			var drepturi = CodOspatar is int cod ? Drepturi(cod).Select(r => r["DREPT"].ToString().Trim()).ToList() : new System.Collections.Generic.List<string>();
			for (int i = 0; i < checkedListBox_Drepturi.Items.Count; i++)
				checkedListBox_Drepturi.SetItemChecked(i, drepturi.Contains(checkedListBox_Drepturi.Items[i].ToString()));
			// The list is disabled while no operator is current.
			checkedListBox_Drepturi.Enabled = CodOspatar != null;
			afisareDrepturi = false;
		}

		public override void Citeste()
		{
			// The rights are read before base.Citeste, so the selection changes raised as the grid
			// is filled already see the current rights.
			dtDrepturi = new DataTable();
			using (var connection = globalShare.GetDataConnectionServer())
			using (var adapter = new FbDataAdapter(selectDrepturi, connection))
				adapter.Fill(dtDrepturi);
			base.Citeste();
			int index = dataGridView_Date.Columns["TIP"].Index;
			dataGridView_Date.Columns.RemoveAt(index);
			// The TIP column becomes a combo of the TipUser names, and the value is kept as the
			// name's text.
			dataGridView_Date.Columns.Insert(index, new DataGridViewComboBoxColumn { Name = "TIP", DataPropertyName = "TIP", DataSource = Enum.GetNames(typeof(TipUser)), Width = 120 });
			AfiseazaDrepturi();
		}

		/// <summary>A new operator takes the next code; he is a plain user until given another type.</summary>
		protected override void NouRand(DataRow rand)
		{
			base.NouRand(rand);
			// The new row is not yet in Rows, so the highest code among the others is used. Codes
			// 1, 2 and 5 give 6; an empty table gives 1.
			rand["COD"] = dtDate.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => Convert.ToInt32(r["COD"])).DefaultIfEmpty(0).Max() + 1;
			rand["TIP"] = TipUser.User.ToString();
		}

		/// <summary>The rights of the operators deleted go with them; the others are written as they are checked.</summary>
		protected override void SalveazaDetalii(FbTransaction transaction)
		{
			// These are the codes of the operators still present; any right pointing at another
			// code is deleted below.
			var coduri = dtDate.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => Convert.ToInt32(r["COD"])).ToList();
			foreach (DataRow rand in dtDrepturi.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && !coduri.Contains(Convert.ToInt32(r["COD_OSPATAR"]))).ToList())
				rand.Delete();
			// The command builder derives the insert and delete commands from selectDrepturi, run
			// on the base class's transaction so that the rights are saved together with the
			// operators.
			using (var adapter = new FbDataAdapter(new FbCommand(selectDrepturi, transaction.Connection, transaction)))
			using (new FbCommandBuilder(adapter))
				adapter.Update(dtDrepturi);
		}
	}
}
