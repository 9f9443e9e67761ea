using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.Datagrids;

namespace ControlLibrary2015.ComboBoxes
{
	/// <summary>
	/// A combo box whose list drops down as a grid (<see cref="DataGridViewComboBox"/>) with several columns. Picking
	/// a row selects the item with the same value and raises SelectionChangeCommitted; typing searches the grid's
	/// <c>Settings.SearchSettings.SearchColumns</c>.
	/// </summary>
	public class ComboBoxMultiColumn : ComboBox, ISupportInitialize
	{
		private readonly ToolStripDropDown _popup;
		private int _comboBoxHeight;
		private bool _initializing;
		private string _search = "";

		public ComboBoxMultiColumn()
		{
			DataGridViewComboBox.ReadOnly = true;
			DataGridViewComboBox.MultiSelect = false;
			DataGridViewComboBox.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			DataGridViewComboBox.RowHeadersVisible = false;
			DataGridViewComboBox.AllowUserToAddRows = false;
			DataGridViewComboBox.CellClick += (s, e) => { if (SelectItemOnMouseClick && e.RowIndex >= 0) Pick(e.RowIndex); };
			DataGridViewComboBox.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Pick(e.RowIndex); };
			DataGridViewComboBox.KeyDown += Grid_KeyDown;
			DataGridViewComboBox.KeyPress += Grid_KeyPress;
			_popup = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = false };
			_popup.Items.Add(new ToolStripControlHost(DataGridViewComboBox) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false });
			_popup.Closed += (s, e) => { _search = ""; OnDropDownClosed(EventArgs.Empty); };
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGridViewEx DataGridViewComboBox { get; } = new DataGridViewEx();

		/// <summary>Pick a row with one click (else with a double click or Enter).</summary>
		public bool SelectItemOnMouseClick { get; set; }

		/// <summary>The drop-down is as wide as the grid's columns, else <see cref="ComboBox.DropDownWidth"/>.</summary>
		public bool AutoSizePopupWidth { get; set; } = true;

		/// <summary>The height of the box itself.</summary>
		public int ComboBoxHeight
		{
			get { return _comboBoxHeight; }
			set
			{
				_comboBoxHeight = value;
				if (value > 0)
				{
					DrawMode = DrawMode.OwnerDrawFixed;
					ItemHeight = Math.Max(1, value - 6);
				}
			}
		}

		void ISupportInitialize.BeginInit() => _initializing = true;

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			ComboBoxHeight = _comboBoxHeight;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			e.DrawFocusRectangle();
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			if (!_initializing)
				BeginInvoke(new Action(() => { DroppedDown = false; ShowPopup(); }));
		}

		/// <summary>The grid lives in a drop-down outside the form: it binds through the combo box's binding context.</summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			DataGridViewComboBox.BindingContext = BindingContext;
		}

		/// <summary>The drop-down grid lists the combo box's own data source.</summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			DataGridViewComboBox.DataSource = DataSource;
		}

		/// <summary>A data source set before the box stood on a form binds once its window exists (Mono may raise no binding-context change for it).</summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (DataManager == null && DataSource != null)
				OnBindingContextChanged(EventArgs.Empty);
		}

		private void ShowPopup()
		{
			var grid = DataGridViewComboBox;
			if (grid.BindingContext != BindingContext)
				grid.BindingContext = BindingContext;
			var width = AutoSizePopupWidth ? grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) + SystemInformation.VerticalScrollBarWidth + 2 : Math.Max(DropDownWidth, Width);
			var size = new Size(Math.Max(width, Width), Math.Max(DropDownHeight, 60));
			_popup.Items[0].Size = size;
			grid.Size = size;
			_popup.Size = size;
			var index = SelectedIndex;
			if (index >= 0 && index < grid.RowCount && grid.ColumnCount > 0)
			{
				var column = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				if (column != null)
					grid.CurrentCell = grid.Rows[index].Cells[column.Index];
			}
			_popup.Show(this, 0, Height);
			grid.Location = Point.Empty; // Mono leaves the hosted grid where the drop-down laid it out before it was shown
			grid.Focus();
		}

		/// <summary>Closes the drop-down grid.</summary>
		public void ClosePopup()
		{
			_popup.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_popup.Dispose();
			base.Dispose(disposing);
		}

		private void Pick(int rowIndex)
		{
			var item = DataGridViewComboBox.Rows[rowIndex].DataBoundItem;
			var index = -1;
			if (item != null)
				for (var i = 0; i < Items.Count && index < 0; i++)
					if (Equals(Items[i], item) || !string.IsNullOrEmpty(ValueMember) && Equals(FilterItemOnProperty(Items[i], ValueMember), FilterItemOnProperty(item, ValueMember)))
						index = i;
			if (index < 0 && rowIndex < Items.Count)
				index = rowIndex;
			ClosePopup();
			if (index < 0)
				return;
			SelectedIndex = index;
			OnSelectionChangeCommitted(EventArgs.Empty);
		}

		private void Grid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && DataGridViewComboBox.CurrentRow != null)
			{
				e.Handled = true;
				Pick(DataGridViewComboBox.CurrentRow.Index);
			}
			else if (e.KeyCode == Keys.Escape)
				ClosePopup();
			else if (e.KeyCode == Keys.Back && _search.Length > 0)
				Search(_search.Substring(0, _search.Length - 1));
		}

		private void Grid_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar))
				return;
			e.Handled = true;
			Search(_search + e.KeyChar);
		}

		/// <summary>Goes to the first row whose search columns hold the text; hides the others when FilterWhenSearch is set.</summary>
		private void Search(string text)
		{
			_search = text;
			var grid = DataGridViewComboBox;
			var settings = grid.Settings.SearchSettings;
			var columns = settings.SearchColumns.Select(n => grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c =>
				string.Equals(c.DataPropertyName, n, StringComparison.OrdinalIgnoreCase) || string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase))).Where(c => c != null).ToList();
			if (columns.Count == 0)
				columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToList();
			var manager = grid.BindingContext != null && grid.DataSource != null ? grid.BindingContext[grid.DataSource, grid.DataMember] as CurrencyManager : null;
			DataGridViewRow first = null;
			manager?.SuspendBinding();
			foreach (DataGridViewRow row in grid.Rows)
			{
				var match = text.Length == 0 || columns.Any(c => (row.Cells[c.Index].FormattedValue?.ToString() ?? "").IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
				if (settings.FilterWhenSearch && !(row.Index == 0 && grid.LookAndFeel.FreezeFirstRow))
					row.Visible = match;
				if (match && first == null)
					first = row;
			}
			manager?.ResumeBinding();
			if (first != null && columns.Count > 0)
				grid.CurrentCell = first.Cells[columns[0].Index];
		}
	}
}
