/*
 * Draws the check box itself through VistaRenderer.Paint, passing the hover flag kept by the mouse
 * handlers and the checked state. It repaints when the pointer enters or leaves, when Checked
 * flips, and when its LookAndFeel or TextCustom object raises Changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Buttons.Classes;

namespace ControlLibrary2015.CheckBoxes
{
	/// <summary>A check box drawn as a Vista toggle button; checked, it takes <see cref="LookAndFeel.CheckColor"/>.</summary>
	public class VistaCheckBox : CheckBox
	{
		private bool _hover;

		public VistaCheckBox()
		{
			// UserPaint sends all drawing to OnPaint. AllPaintingInWmPaint with
			// OptimizedDoubleBuffer paints into a buffer in one pass, and ResizeRedraw repaints
			// the whole box on every resize.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			TextAlign = ContentAlignment.MiddleCenter;
			LookAndFeel = new LookAndFeel();
			// Both look properties are get-only, so the objects created here are never replaced
			// and these handlers stay attached to them.
			LookAndFeel.Changed += (s, e) => Invalidate();
			TextCustom = new TextCustom();
			TextCustom.Changed += (s, e) => Invalidate();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LookAndFeel LookAndFeel { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextCustom TextCustom { get; }

		protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { _hover = false; Invalidate(); base.OnMouseLeave(e); }
		protected override void OnCheckedChanged(EventArgs e) { Invalidate(); base.OnCheckedChanged(e); }

		protected override void OnPaint(PaintEventArgs pevent)
		{
			VistaRenderer.Paint(pevent.Graphics, this, LookAndFeel, _hover, false, Checked, Image, Size.Empty, TextCustom, null);
		}
	}
}
