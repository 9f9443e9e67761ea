using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary2015.Datagrids
{
	/// <summary>Which of the colours a <see cref="CustomColorEventArgs"/> handler gives are used.</summary>
	public enum DrawingMode
	{
		/// <summary>The row keeps the grid's colours.</summary>
		None,
		/// <summary>Only the text colours.</summary>
		Color,
		/// <summary>The text colours and the back colour (<see cref="CustomColorEventArgs.DrawColor"/>).</summary>
		BackColorRow,
		/// <summary>As <see cref="BackColorRow"/>, and the current cell's selection colour.</summary>
		CustomColor,
		/// <summary>All: back colour, selection colour, current cell's selection colour and the text colours.</summary>
		DrawAll,
	}

	public delegate void CustomColorEventHandler(CustomColorEventArgs e);

	/// <summary>Asks for the colours of one row before it is drawn; a colour left empty keeps the grid's own.</summary>
	public class CustomColorEventArgs
	{
		public CustomColorEventArgs(DataGridViewRow row, DataGridViewRowPrePaintEventArgs prePaint)
		{
			Row = row;
			Data = row.DataBoundItem;
			RowPrePaintEventArgs = prePaint;
		}

		public DataGridViewRow Row { get; }
		/// <summary>The object the row shows.</summary>
		public object Data { get; }
		public DataRowView RowView => Data as DataRowView;
		public DataGridViewRowPrePaintEventArgs RowPrePaintEventArgs { get; }
		public DrawingMode DrawMode { get; set; }
		public Color DrawColor { get; set; }
		public Color SelectionColor { get; set; }
		public Color CurrentCellSelectionColor { get; set; }
		public Color ForeColor { get; set; }
		public Color SelectionForeColor { get; set; }
	}
}
