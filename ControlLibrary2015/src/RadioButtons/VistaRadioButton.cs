using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.SVG;

namespace ControlLibrary2015.RadioButtons
{
	/// <summary>A radio button drawn as a Vista button; checked, it takes <see cref="LookAndFeel.CheckColor"/>.</summary>
	public class VistaRadioButton : RadioButton
	{
		private bool _hover, _pressed;

		public VistaRadioButton()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			Appearance = Appearance.Button;
			TextAlign = ContentAlignment.MiddleCenter;
			LookAndFeel = new LookAndFeel();
			LookAndFeel.Changed += (s, e) => { SetStyle(ControlStyles.Selectable, !LookAndFeel.PreventFocus); Invalidate(); };
			SVGImage = new SVGImage();
			SVGImage.Changed += (s, e) => Invalidate();
			TextCustom = new TextCustom();
			TextCustom.Changed += (s, e) => Invalidate();
			TextGlow = new TextGlow();
			TextGlow.Changed += (s, e) => Invalidate();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LookAndFeel LookAndFeel { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SVGImage SVGImage { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextCustom TextCustom { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextGlow TextGlow { get; }

		protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { _hover = false; _pressed = false; Invalidate(); base.OnMouseLeave(e); }
		protected override void OnMouseDown(MouseEventArgs e) { _pressed = e.Button == MouseButtons.Left; Invalidate(); base.OnMouseDown(e); }
		protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; Invalidate(); base.OnMouseUp(e); }
		protected override void OnCheckedChanged(EventArgs e) { Invalidate(); base.OnCheckedChanged(e); }

		protected override void OnPaint(PaintEventArgs pevent)
		{
			VistaRenderer.Paint(pevent.Graphics, this, LookAndFeel, _hover, _pressed, Checked, SVGImage.IsEmpty ? Image : SVGImage.Image,
				SVGImage.IsEmpty ? Size.Empty : SVGImage.ImageSize, TextCustom, TextGlow);
		}
	}
}
