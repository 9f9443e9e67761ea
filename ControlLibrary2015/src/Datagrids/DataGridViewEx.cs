using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.Datagrids.Classes;

namespace ControlLibrary2015.Datagrids
{
	/// <summary>
	/// A DataGridView with per-row colours asked of its owner (<see cref="RequestCustomColor"/>), footer rows with
	/// column totals drawn under the grid, a spacer column that stands in for the vertical scroll bar, and an option
	/// to keep the last row current.
	/// </summary>
	public class DataGridViewEx : DataGridView
	{
		private readonly Dictionary<int, CustomColorEventArgs> _rowColors = new Dictionary<int, CustomColorEventArgs>();
		private FooterPanel _footer;

		public DataGridViewEx()
		{
			DoubleBuffered = true;
			EnableHeadersVisualStyles = false;
			LookAndFeel.Changed += (s, e) => { FreezeFirstRow(); Invalidate(); };
			FooterRows.CollectionChanged += (s, e) => UpdateFooter();
		}

		/// <summary>When set, the last row becomes the current one each time rows are added or bound.</summary>
		public bool AllwaysPositionOnLastRow { get; set; }

		/// <summary>When set, the <see cref="DataGridViewScrollBarHelperColumn"/>s show while the vertical scroll bar is hidden.</summary>
		public bool UseScrollBarHelperColumn { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGridViewLookAndFeel LookAndFeel { get; } = new DataGridViewLookAndFeel();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGridViewSettings Settings { get; } = new DataGridViewSettings();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FooterRowCollection FooterRows { get; } = new FooterRowCollection();

		public DataGridViewCellStyle ColumnHeadersDefaultCellStyleEx => ColumnHeadersDefaultCellStyle;
		public DataGridViewCellStyle RowsDefaultCellStyleEx => RowsDefaultCellStyle;
		public DataGridViewRow RowTemplateEx => RowTemplate;

		/// <summary>The binding source behind the grid (the data source is wrapped in one when it isn't).</summary>
		[Browsable(false)]
		public BindingSource BS
		{
			get
			{
				if (DataSource == null || DataSource is BindingSource)
					return DataSource as BindingSource;
				var bs = new BindingSource(DataSource, DataMember);
				DataMember = "";
				DataSource = bs;
				return bs;
			}
		}

		public event CustomColorEventHandler RequestCustomColor;

		/// <summary>Raised after the footer totals are summed, so the owner may set other values.</summary>
		public event CancelEventHandler RefreshFooterRowsValues;

		public void ShowHideScrollBarHelperColumn()
		{
			var visible = UseScrollBarHelperColumn && !VerticalScrollBar.Visible;
			foreach (var column in Columns.OfType<DataGridViewScrollBarHelperColumn>())
				column.Visible = visible;
		}

		/// <summary>Sums every computed column of the footer rows, then lets the owner change the values.</summary>
		public void RefreshFooterRows()
		{
			if (FooterRows.Count == 0)
				return;
			foreach (var computed in FooterRows.SelectMany(f => f.Columns))
			{
				var column = computed.DataGridColumn == null ? null : Columns[computed.DataGridColumn];
				decimal? sum = null;
				if (column != null)
					foreach (DataGridViewRow row in Rows)
						if (!row.IsNewRow && TryDecimal(row.Cells[column.Index].Value, out var value))
							sum = (sum ?? 0) + value;
				computed.SetValue(sum);
			}
			RefreshFooterRowsValues?.Invoke(this, new CancelEventArgs());
			_footer?.Invalidate();
		}

		private static bool TryDecimal(object value, out decimal result)
		{
			result = 0;
			if (value == null || value is DBNull)
				return false;
			try { result = Convert.ToDecimal(value, CultureInfo.CurrentCulture); return true; }
			catch (Exception) { return false; }
		}

		private void PositionOnLastRow()
		{
			if (!AllwaysPositionOnLastRow || RowCount == 0 || ColumnCount == 0)
				return;
			var last = Rows.GetLastRow(DataGridViewElementStates.Visible);
			var column = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			if (last >= 0 && column != null)
			{
				try { CurrentCell = Rows[last].Cells[column.Index]; }
				catch (InvalidOperationException) { }
			}
		}

		private void FreezeFirstRow()
		{
			if (RowCount > 0)
				Rows[0].Frozen = LookAndFeel.FreezeFirstRow;
		}

		private void DataChanged()
		{
			PositionOnLastRow();
			FreezeFirstRow();
			ShowHideScrollBarHelperColumn();
			RefreshFooterRows();
		}

		protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
		{
			base.OnDataBindingComplete(e);
			DataChanged();
		}

		protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
		{
			base.OnRowsAdded(e);
			DataChanged();
		}

		protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
		{
			base.OnRowsRemoved(e);
			DataChanged();
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			RefreshFooterRows();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ShowHideScrollBarHelperColumn();
			UpdateFooter();
		}

		protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
		{
			_rowColors.Remove(e.RowIndex);
			if (RequestCustomColor != null && e.RowIndex >= 0 && e.RowIndex < RowCount && !Rows[e.RowIndex].IsNewRow)
			{
				var style = Rows[e.RowIndex].InheritedStyle;
				var args = new CustomColorEventArgs(Rows[e.RowIndex], e)
				{
					DrawColor = LookAndFeel.DrawColor,
					SelectionColor = style.SelectionBackColor,
					CurrentCellSelectionColor = LookAndFeel.CurrentCellColor,
					ForeColor = style.ForeColor,
					SelectionForeColor = style.SelectionForeColor,
				};
				RequestCustomColor(args);
				if (args.DrawMode != DrawingMode.None)
					_rowColors[e.RowIndex] = args;
			}
			base.OnRowPrePaint(e);
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			var isCurrentCell = CurrentCell != null && CurrentCell.RowIndex == e.RowIndex && CurrentCell.ColumnIndex == e.ColumnIndex;
			if (CurrentCell != null && CurrentCell.RowIndex == e.RowIndex)
				e.CellStyle.SelectionBackColor = isCurrentCell ? LookAndFeel.CurrentCellColor : LookAndFeel.CurrentRowColor;
			if (!_rowColors.TryGetValue(e.RowIndex, out var c))
				return;
			e.CellStyle.ForeColor = c.ForeColor;
			e.CellStyle.SelectionForeColor = c.SelectionForeColor;
			if (c.DrawMode != DrawingMode.Color)
				e.CellStyle.BackColor = c.DrawColor;
			if (c.DrawMode == DrawingMode.DrawAll)
				e.CellStyle.SelectionBackColor = c.SelectionColor;
			if ((c.DrawMode == DrawingMode.DrawAll || c.DrawMode == DrawingMode.CustomColor || c.DrawMode == DrawingMode.Color) && isCurrentCell)
				e.CellStyle.SelectionBackColor = c.CurrentCellSelectionColor;
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);
			_footer?.Invalidate();
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			_footer?.Invalidate();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			UpdateFooter();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			UpdateFooter();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			UpdateFooter();
		}

		/// <summary>The footer rows are drawn by a strip placed right under the grid, in the grid's parent.</summary>
		private void UpdateFooter()
		{
			if (FooterRows.Count == 0 || Parent == null)
			{
				_footer?.Parent?.Controls.Remove(_footer);
				return;
			}
			if (_footer == null)
				_footer = new FooterPanel(this);
			if (_footer.Parent != Parent)
			{
				_footer.Parent?.Controls.Remove(_footer);
				Parent.Controls.Add(_footer);
			}
			_footer.Bounds = new Rectangle(Left, Bottom, Width, FooterRows.Count * FooterPanel.LineHeight);
			_footer.Anchor = Anchor & ~AnchorStyles.Top | ((Anchor & AnchorStyles.Bottom) != 0 ? AnchorStyles.Bottom : AnchorStyles.Top);
			_footer.Visible = Visible;
			_footer.BringToFront();
			_footer.Invalidate();
		}

		private class FooterPanel : Control
		{
			public const int LineHeight = 21;
			private readonly DataGridViewEx _grid;

			public FooterPanel(DataGridViewEx grid)
			{
				_grid = grid;
				SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				var style = _grid.ColumnHeadersDefaultCellStyle;
				using (var back = new SolidBrush(style.BackColor.IsEmpty ? SystemColors.Control : style.BackColor))
					e.Graphics.FillRectangle(back, ClientRectangle);
				for (var line = 0; line < _grid.FooterRows.Count; line++)
					foreach (var computed in _grid.FooterRows[line].Columns)
					{
						var column = computed.DataGridColumn == null ? null : _grid.Columns[computed.DataGridColumn];
						if (column == null || !column.Visible)
							continue;
						var cell = _grid.GetColumnDisplayRectangle(column.Index, false);
						if (cell.Width <= 0)
							continue;
						var box = new Rectangle(cell.X, line * LineHeight, cell.Width, LineHeight);
						var format = column.InheritedStyle;
						var text = computed.Value.HasValue ? computed.Value.Value.ToString(string.IsNullOrEmpty(format.Format) ? "N2" : format.Format, CultureInfo.CurrentCulture) : "";
						TextRenderer.DrawText(e.Graphics, text, format.Font ?? _grid.Font, Rectangle.Inflate(box, -3, 0),
							SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
						e.Graphics.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
					}
			}
		}
	}

	/// <summary>The footer rows of a grid; tells the grid when one is added or removed.</summary>
	public class FooterRowCollection : Collection<FooterRow>
	{
		public event EventHandler CollectionChanged;
		protected override void InsertItem(int index, FooterRow item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); CollectionChanged?.Invoke(this, EventArgs.Empty); }
		protected override void SetItem(int index, FooterRow item) { base.SetItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
		protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>
	/// An empty, read-only column at the grid's right end that takes the vertical scroll bar's width while the bar is
	/// hidden, so the other columns keep their places (see <see cref="DataGridViewEx.ShowHideScrollBarHelperColumn"/>).
	/// </summary>
	public class DataGridViewScrollBarHelperColumn : DataGridViewTextBoxColumn
	{
		public DataGridViewScrollBarHelperColumn()
		{
			ReadOnly = true;
			Resizable = DataGridViewTriState.False;
			SortMode = DataGridViewColumnSortMode.NotSortable;
			Width = SystemInformation.VerticalScrollBarWidth;
		}
	}
}
