/*
 * Holds one shared instance of each look, and new grids copy their starting colours from it. Each
 * DataGridViewEx reads these values only in its constructor, so a change made here reaches only
 * grids created afterwards.
 */
using System.Drawing;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.Datagrids.Classes;
using ControlLibrary2015.SVG;

namespace ControlLibrary2015.DESIGN
{
	/// <summary>The program-wide look that new buttons and grids start from.</summary>
	public static class DEFAULT_VALUES
	{
		public static ButtonLook DefaultButtonLook { get; } = new ButtonLook();
		public static DataGridViewLook DefaultDataGridViewLook { get; } = new DataGridViewLook();

		public class ButtonLook
		{
			public LookAndFeel LookAndFeel { get; } = new LookAndFeel { ButtonColor = Color.WhiteSmoke, HoverColor = Color.Gainsboro, BorderColor = Color.Gray };
			/// <summary>The colour of the buttons' SVG icons.</summary>
			public SVGImage SVGImage { get; } = new SVGImage { FillColor = Color.FromArgb(0, 115, 160) };
		}

		public class DataGridViewLook
		{
			/// <summary>
			/// DataGridViewEx copies only these two selection colours; the other grid colours keep
			/// their own defaults.
			/// </summary>
			public DataGridViewLookAndFeel LookAndFeel { get; } = new DataGridViewLookAndFeel { CurrentRowColor = Color.FromArgb(0, 115, 160), CurrentCellColor = Color.FromArgb(0, 95, 135) };
		}
	}
}
