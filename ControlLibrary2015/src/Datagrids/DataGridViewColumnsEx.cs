using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary2015.Datagrids
{
	/// <summary>A column of flat buttons showing the cells' values.</summary>
	public class DataGridViewButtonColumnEx : DataGridViewButtonColumn
	{
		public DataGridViewButtonColumnEx()
		{
			FlatStyle = FlatStyle.Flat;
		}
	}

	/// <summary>
	/// A column whose cells take their value from a list shown in <see cref="DataGridViewComboBox"/>: the grid's data
	/// source, display and value columns (its first column, and the column named by the cell's DataPropertyName) fill the drop-down.
	/// </summary>
	public class DataGridViewComboBoxColumnEx : DataGridViewComboBoxColumn
	{
		public DataGridViewComboBoxColumnEx()
		{
			DataGridViewComboBox.DataSourceChanged += (s, e) => Fill();
			DataGridViewComboBox.ColumnAdded += (s, e) => Fill();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGridViewEx DataGridViewComboBox { get; } = new DataGridViewEx();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DataGridViewComboBox.Dispose();
			base.Dispose(disposing);
		}

		private void Fill()
		{
			var grid = DataGridViewComboBox;
			if (grid.DataSource == null || grid.Columns.Count == 0)
				return;
			DataSource = grid.DataSource;
			DisplayMember = grid.Columns[0].DataPropertyName;
			ValueMember = string.IsNullOrEmpty(DataPropertyName) ? DisplayMember : DataPropertyName;
		}
	}

	/// <summary>Ticked for a number flag of 1 too (the database's SMALLINT flags): Mono ticks a check box cell only for a bool value.</summary>
	public class DataGridViewCheckBoxCellEx : DataGridViewCheckBoxCell
	{
		protected override object GetValue(int rowIndex)
		{
			var value = base.GetValue(rowIndex);
			return value is IConvertible && !(value is bool) && !(value is string) ? (object)Functions.ParseBoolObject(value) : value;
		}
	}

	/// <summary>
	/// A check box column whose header (<see cref="DataGridViewCheckBoxColumnHeaderCell"/>) shows and sets all its
	/// cells at once through <see cref="CheckBox"/>.
	/// </summary>
	public class DataGridViewCheckBoxColumnEx : DataGridViewCheckBoxColumn
	{
		public DataGridViewCheckBoxColumnEx()
		{
			CellTemplate = new DataGridViewCheckBoxCellEx();
			CheckBox.CheckedChanged += (s, e) =>
			{
				DataGridView?.InvalidateColumn(Index);
				if (DataGridView == null || ReadOnly || DataGridView.ReadOnly)
					return;
				DataGridView.EndEdit();
				foreach (DataGridViewRow row in DataGridView.Rows)
					if (!row.IsNewRow)
						row.Cells[Index].Value = CheckBox.Checked;
			};
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CheckBox CheckBox { get; } = new CheckBox();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				CheckBox.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>The header of a <see cref="DataGridViewCheckBoxColumnEx"/>: a check box before the header text.</summary>
	public class DataGridViewCheckBoxColumnHeaderCell : DataGridViewColumnHeaderCell
	{
		private Rectangle BoxIn(Rectangle cellBounds) => new Rectangle(cellBounds.X + 3, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState,
			object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			if (OwningColumn is DataGridViewCheckBoxColumnEx column && !column.CheckBox.Visible)
				return;
			var isChecked = (OwningColumn as DataGridViewCheckBoxColumnEx)?.CheckBox.Checked ?? false;
			ControlPaint.DrawCheckBox(graphics, BoxIn(cellBounds), isChecked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
		}

		protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
		{
			var column = OwningColumn as DataGridViewCheckBoxColumnEx;
			var cell = DataGridView.GetCellDisplayRectangle(ColumnIndex, -1, false);
			if (column != null && column.CheckBox.Visible && BoxIn(new Rectangle(0, 0, cell.Width, cell.Height)).Contains(e.Location))
				column.CheckBox.Checked = !column.CheckBox.Checked;
			else
				base.OnMouseClick(e);
		}
	}
}
