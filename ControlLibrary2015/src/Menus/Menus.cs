using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.SVG;

namespace ControlLibrary2015.Menus
{
	/// <summary>A context menu drawn flat, with room for the items' images.</summary>
	public class ContextMenuStripEx : ContextMenuStrip
	{
		public ContextMenuStripEx()
		{
			Renderer = new ToolStripProfessionalRenderer { RoundedEdges = false };
		}

		public ContextMenuStripEx(IContainer container) : this()
		{
			container?.Add(this);
		}
	}

	/// <summary>
	/// A menu item whose image may come from an SVG (<see cref="SVGImage"/>) and which shows a second text
	/// (<see cref="TextCustom"/>) in its own font, colour and place.
	/// </summary>
	public class ToolStripMenuItemCustomText : ToolStripMenuItem
	{
		public ToolStripMenuItemCustomText()
		{
			SVGImage.Changed += (s, e) => { if (!SVGImage.IsEmpty) Image = SVGImage.Image; };
			TextCustom.Changed += (s, e) => Invalidate();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SVGImage SVGImage { get; } = new SVGImage();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextCustom TextCustom { get; } = new TextCustom();

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (string.IsNullOrEmpty(TextCustom.Text))
				return;
			var box = new Rectangle(Padding.Left + 4, 1, Width - Padding.Horizontal - 16, Height - 2);
			using (var format = VistaRenderer.Format(TextCustom.TextAlign))
			using (var brush = new SolidBrush(TextCustom.ForeColor.IsEmpty ? ForeColor : TextCustom.ForeColor))
			{
				format.FormatFlags |= StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
				format.Trimming = StringTrimming.None;
				e.Graphics.DrawString(TextCustom.Text, TextCustom.Font ?? Font, brush, box, format);
			}
		}
	}
}

namespace ControlLibrary2015.ToolStripCustomItems
{
	/// <summary>A tool strip label; while its text is blank it is drawn as a thin vertical divider.</summary>
	public class ToolStripLabel : System.Windows.Forms.ToolStripLabel
	{
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!string.IsNullOrWhiteSpace(Text))
			{
				base.OnPaint(e);
				return;
			}
			var x = Width / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
		}
	}
}
