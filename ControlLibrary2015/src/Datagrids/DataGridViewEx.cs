/*
 * Extends DataGridView with row colours asked for on each paint, totals drawn under the grid, a
 * spacer column and last-row positioning. Every change to rows, cells, the bound list or the data
 * source goes through DataChanged. DataChanged merges a burst of such changes into one posted
 * AfterDataChanged run, which repositions the current row, freezes the first row, toggles the
 * spacer columns and re-sums the footers. Row colours are asked for in OnRowPrePaint, cached by
 * row index and applied in OnCellFormatting. The footer is a separate FooterPanel that
 * UpdateFooter keeps in the grid's parent, directly under the grid.
 */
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
		/// <summary>
		/// Holds the colour answers for rows about to be painted, keyed by row index. Each prepaint
		/// of a row replaces or removes its entry, and OnCellFormatting reads it.
		/// </summary>
		private readonly Dictionary<int, CustomColorEventArgs> _rowColors = new Dictionary<int, CustomColorEventArgs>();
		private FooterPanel _footer;
		/// <summary>
		/// _dataChangedPending is true while an AfterDataChanged call is posted.
		/// _allowAddWhenEditable remembers AllowUserToAddRows from before the grid became
		/// read-only.
		/// </summary>
		private bool _dataChangedPending, _allowAddWhenEditable;
		/// <summary>
		/// Kept so that ListChanged can be unhooked from the previous manager when the source or
		/// binding context changes, and on dispose.
		/// </summary>
		private CurrencyManager _manager;

		public DataGridViewEx()
		{
			DoubleBuffered = true;
			EnableHeadersVisualStyles = false;
			// Only the two selection colours are copied from the shared defaults, and only once,
			// here.
			var look = DESIGN.DEFAULT_VALUES.DefaultDataGridViewLook.LookAndFeel;
			LookAndFeel.CurrentRowColor = look.CurrentRowColor;
			LookAndFeel.CurrentCellColor = look.CurrentCellColor;
			// Any look change reapplies row 0's Frozen flag, because the FreezeFirstRow option
			// lives in the look object.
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
				// With no data source this returns null. Otherwise the first read wraps the source
				// in a BindingSource and rebinds the grid to it, so later reads return that same
				// BindingSource.
				if (DataSource == null || DataSource is BindingSource)
					return DataSource as BindingSource;
				var bs = new BindingSource(DataSource, DataMember);
				// The member is now applied inside the BindingSource, so the grid binds to the
				// BindingSource with no member of its own.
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
			// Spacer columns show only while the scroll bar is hidden, so they fill the bar's
			// place. With UseScrollBarHelperColumn off they are hidden.
			var visible = UseScrollBarHelperColumn && !VerticalScrollBar.Visible;
			foreach (var column in Columns.OfType<DataGridViewScrollBarHelperColumn>())
				column.Visible = visible;
		}

		/// <summary>Sums every computed column of the footer rows, then lets the owner change the values.</summary>
		public void RefreshFooterRows()
		{
			if (FooterRows.Count == 0)
				return;
			// Each computed column of each footer row is summed on its own. One that names no grid
			// column, or a column the grid lacks, gets null.
			foreach (var computed in FooterRows.SelectMany(f => f.Columns))
			{
				var column = computed.DataGridColumn == null ? null : Columns[computed.DataGridColumn];
				// sum starts null, so a column with no numeric cells shows a blank total rather
				// than 0. For example, cells 2, "x" and 3.5 give 5.5, because "x" fails conversion
				// and is skipped.
				decimal? sum = null;
				if (column != null)
					foreach (DataGridViewRow row in Rows)
						if (!row.IsNewRow && TryDecimal(row.Cells[column.Index].Value, out var value))
							sum = (sum ?? 0) + value;
				computed.SetValue(sum);
			}
			// The handler runs after every sum is set and may replace any of them with SetValue
			// before the footer repaints.
			RefreshFooterRowsValues?.Invoke(this, new CancelEventArgs());
			_footer?.Invalidate();
		}

		private static bool TryDecimal(object value, out decimal result)
		{
			result = 0;
			if (value == null || value is DBNull)
				return false;
			// Values convert with the current culture, so "1,5" reads as 1.5 where the comma is
			// the decimal mark. A value that fails conversion counts as not numeric instead of
			// stopping the sum.
			try { result = Convert.ToDecimal(value, CultureInfo.CurrentCulture); return true; }
			catch (Exception) { return false; }
		}

		private void PositionOnLastRow()
		{
			if (!AllwaysPositionOnLastRow || RowCount == 0 || ColumnCount == 0)
				return;
			// Using the last visible row and the first visible column keeps hidden rows and
			// columns from being made current. GetLastRow returns -1 when every row is hidden.
			var last = Rows.GetLastRow(DataGridViewElementStates.Visible);
			var column = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			if (last >= 0 && column != null)
			{
				// Setting CurrentCell can throw when the grid cannot move the current cell at that
				// moment; positioning is then skipped.
				try { CurrentCell = Rows[last].Cells[column.Index]; }
				catch (InvalidOperationException) { }
			}
		}

		private void FreezeFirstRow()
		{
			// Only row 0 is touched, so turning the option off unfreezes it again.
			if (RowCount > 0)
				Rows[0].Frozen = LookAndFeel.FreezeFirstRow;
		}

		/// <summary>Runs once after a batch of row changes (binding adds and removes rows one by one).</summary>
		private void DataChanged()
		{
			// Calls made while a run is already posted are dropped. A bind that adds 100 rows one
			// by one therefore triggers a single AfterDataChanged.
			if (_dataChangedPending || Disposing || IsDisposed)
				return;
			// Without a window handle BeginInvoke cannot post, so the work runs at once instead.
			if (!IsHandleCreated)
			{
				AfterDataChanged();
				return;
			}
			_dataChangedPending = true;
			BeginInvoke(new Action(AfterDataChanged));
		}

		private void AfterDataChanged()
		{
			// The flag is cleared first, so changes made from here on can post a new run.
			_dataChangedPending = false;
			if (IsDisposed)
				return;
			PositionOnLastRow();
			FreezeFirstRow();
			ShowHideScrollBarHelperColumn();
			// The sums run last, so the totals reflect the rows as they stand after the whole
			// batch.
			RefreshFooterRows();
		}

		/// <summary>Follows the bound list itself too: Mono's grid does not report every row it adds.</summary>
		private void ListenToList()
		{
			if (_manager != null)
				_manager.ListChanged -= List_Changed;
			// Both a new source and a new binding context change which manager applies, so both
			// call this. With either one missing there is nothing to follow.
			_manager = DataSource != null && BindingContext != null ? BindingContext[DataSource, DataMember] as CurrencyManager : null;
			if (_manager != null)
				_manager.ListChanged += List_Changed;
		}

		private void List_Changed(object sender, ListChangedEventArgs e) => DataChanged();

		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			// The manager is looked up again before DataChanged, so later list changes come from
			// the new source, not the old one.
			ListenToList();
			DataChanged();
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			ListenToList();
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
			DataChanged();
		}

		/// <summary>A read-only grid offers no row for adding (as on Windows; Mono's grid would still show one).</summary>
		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			// Going read-only saves the add-row setting and turns it off, and going editable
			// restores it. A grid that had it on gets it back; one that had it off keeps it off.
			if (ReadOnly)
			{
				_allowAddWhenEditable = AllowUserToAddRows;
				AllowUserToAddRows = false;
			}
			else if (_allowAddWhenEditable)
				AllowUserToAddRows = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// A resize can show or hide the scroll bar and changes the footer's width and
			// position.
			ShowHideScrollBarHelperColumn();
			UpdateFooter();
		}

		protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
		{
			// The old entry is dropped first, so a handler that now answers None, or a row that no
			// longer qualifies, falls back to the grid's colours.
			_rowColors.Remove(e.RowIndex);
			if (RequestCustomColor != null && e.RowIndex >= 0 && e.RowIndex < RowCount && !Rows[e.RowIndex].IsNewRow)
			{
				// DrawColor and CurrentCellSelectionColor start from LookAndFeel, so a handler
				// that sets only DrawMode still gets those colours. The other colours start empty
				// and are skipped by Apply.
				var args = new CustomColorEventArgs(Rows[e.RowIndex], e)
				{
					DrawColor = LookAndFeel.DrawColor,
					CurrentCellSelectionColor = LookAndFeel.CurrentCellColor,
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
			// Cells of the current row take CurrentRowColor as their selection colour, and the
			// current cell takes CurrentCellColor, whether or not the row has custom colours.
			if (CurrentCell != null && CurrentCell.RowIndex == e.RowIndex)
				e.CellStyle.SelectionBackColor = isCurrentCell ? LookAndFeel.CurrentCellColor : LookAndFeel.CurrentRowColor;
			if (!_rowColors.TryGetValue(e.RowIndex, out var c))
				return;
			Apply(c.ForeColor, v => e.CellStyle.ForeColor = v);
			Apply(c.SelectionForeColor, v => e.CellStyle.SelectionForeColor = v);
			// Every mode here except Color sets the back colour; Color changes only the text
			// colours.
			if (c.DrawMode != DrawingMode.Color)
				Apply(c.DrawColor, v => e.CellStyle.BackColor = v);
			if (c.DrawMode == DrawingMode.DrawAll)
				Apply(c.SelectionColor, v => e.CellStyle.SelectionBackColor = v);
			// In these modes the current cell's own selection colour replaces the row's selection
			// colour set above.
			if ((c.DrawMode == DrawingMode.DrawAll || c.DrawMode == DrawingMode.CustomColor || c.DrawMode == DrawingMode.Color) && isCurrentCell)
				Apply(c.CurrentCellSelectionColor, v => e.CellStyle.SelectionBackColor = v);
		}

		/// <summary>A colour the handler left empty keeps the grid's own.</summary>
		private static void Apply(Color color, Action<Color> set)
		{
			if (!color.IsEmpty)
				set(color);
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);
			// The totals are drawn at the columns' on-screen positions, so scrolling or resizing a
			// column must repaint the footer.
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
			// The footer follows the grid's parent, position and visibility, so each of these
			// changes places it again.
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

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The list handler is removed so that the bound list does not keep calling into a
				// disposed grid.
				if (_manager != null)
					_manager.ListChanged -= List_Changed;
				_manager = null;
				_footer?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>The footer rows are drawn by a strip placed right under the grid, in the grid's parent.</summary>
		private void UpdateFooter()
		{
			// With no footer rows or no parent, the strip is taken off its parent but kept for
			// reuse; it is disposed only with the grid.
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
			// The strip is one LineHeight per footer row; for example, 2 rows give a 42-pixel
			// strip starting at the grid's bottom edge.
			_footer.Bounds = new Rectangle(Left, Bottom, Width, FooterRows.Count * FooterPanel.LineHeight);
			// The footer keeps the grid's left and right anchors. It is pinned to the bottom if
			// the grid is, and to the top otherwise, so it stays under the grid when the parent
			// resizes.
			_footer.Anchor = Anchor & ~AnchorStyles.Top | ((Anchor & AnchorStyles.Bottom) != 0 ? AnchorStyles.Bottom : AnchorStyles.Top);
			_footer.Visible = Visible;
			// Brought to the front so that sibling controls do not cover it.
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
				// The strip takes the column header back colour, or the system control colour when
				// none is set.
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
						// A column scrolled entirely out of view has no display width and gets no
						// box.
						if (cell.Width <= 0)
							continue;
						var box = new Rectangle(cell.X, line * LineHeight, cell.Width, LineHeight);
						var format = column.InheritedStyle;
						// Totals use the column's own Format, or N2 when it has none; for example,
						// 1234.5 shows as 1,234.50 in an English culture.
						var text = computed.Value.HasValue ? computed.Value.Value.ToString(string.IsNullOrEmpty(format.Format) ? "N2" : format.Format, CultureInfo.CurrentCulture) : "";
						TextRenderer.DrawText(e.Graphics, text, format.Font ?? _grid.Font, Rectangle.Inflate(box, -3, 0),
							SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
						// The width and height are one less so that the right and bottom border
						// lines stay inside the box.
						e.Graphics.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
					}
			}
		}
	}

	/// <summary>The footer rows of a grid; tells the grid when one is added or removed.</summary>
	public class FooterRowCollection : Collection<FooterRow>
	{
		/// <summary>
		/// Each insert, remove, replace and clear raises this, and the grid then rebuilds or
		/// removes its footer strip. Changes to a footer row's own Columns list raise nothing.
		/// </summary>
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
			// The width is fixed to the scroll bar's width and cannot be resized, so showing this
			// column takes exactly the bar's place.
			ReadOnly = true;
			Resizable = DataGridViewTriState.False;
			SortMode = DataGridViewColumnSortMode.NotSortable;
			Width = SystemInformation.VerticalScrollBarWidth;
		}
	}
}
