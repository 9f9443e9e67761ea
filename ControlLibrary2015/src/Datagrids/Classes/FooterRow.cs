using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace ControlLibrary2015.Datagrids.Classes
{
	/// <summary>A line shown under a <see cref="DataGridViewEx"/> with the totals of some of its columns.</summary>
	public class FooterRow
	{
		public string Name { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ComputedColumn> Columns { get; } = new List<ComputedColumn>();
	}

	/// <summary>
	/// The total of one grid column (<see cref="DataGridColumn"/> is the grid column's Name), shown in a footer row.
	/// The grid sums it; <see cref="SetValue"/> puts another value in its place.
	/// </summary>
	public class ComputedColumn
	{
		public string Name { get; set; }
		public string DataGridColumn { get; set; }
		public FooterRow FooterRow { get; set; }
		public decimal? Value { get; private set; }

		internal event EventHandler ValueChanged;

		public void SetValue(decimal? value)
		{
			Value = value;
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>The grid's colours: the rows' custom colour and the selection colours of the current row and cell.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataGridViewLookAndFeel
	{
		internal event EventHandler Changed;
		private Color _drawColor = Color.White, _currentRowColor = SystemColors.Highlight, _currentCellColor = SystemColors.Highlight;
		private bool _freezeFirstRow;

		/// <summary>The back colour given to the rows whose colour a <c>RequestCustomColor</c> handler asks for.</summary>
		public Color DrawColor { get { return _drawColor; } set { _drawColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public Color CurrentRowColor { get { return _currentRowColor; } set { _currentRowColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public Color CurrentCellColor { get { return _currentCellColor; } set { _currentCellColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
		/// <summary>Keeps the first row in view when the grid scrolls.</summary>
		public bool FreezeFirstRow { get { return _freezeFirstRow; } set { _freezeFirstRow = value; Changed?.Invoke(this, EventArgs.Empty); } }
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataGridViewSettings
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SearchSettings SearchSettings { get; } = new SearchSettings();
	}

	/// <summary>The columns searched when text is typed for a row, and whether rows that don't match are hidden.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SearchSettings
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<string> SearchColumns { get; } = new List<string>();
		public bool FilterWhenSearch { get; set; } = true;
	}
}
