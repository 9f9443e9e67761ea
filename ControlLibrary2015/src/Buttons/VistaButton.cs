using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Buttons.Classes;
using ControlLibrary2015.SVG;

namespace ControlLibrary2015.Buttons
{
	/// <summary>
	/// The Vista look shared by buttons and radio buttons: rounded, coloured, with hover effect, an SVG or plain
	/// image, an outlined text and a second small text (<see cref="TextCustom"/>).
	/// </summary>
	public class VistaButtonBase : ButtonBase
	{
		private bool _hover, _pressed;
		private MouseEventArgs _release;
		private Size _imageSize = Size.Empty;

		public VistaButtonBase()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			var look = DESIGN.DEFAULT_VALUES.DefaultButtonLook;
			LookAndFeel = new LookAndFeel { ButtonColor = look.LookAndFeel.ButtonColor, HoverColor = look.LookAndFeel.HoverColor, BorderColor = look.LookAndFeel.BorderColor };
			LookAndFeel.Changed += (s, e) => { SetStyle(ControlStyles.Selectable, !LookAndFeel.PreventFocus); Invalidate(); };
			SVGImage = new SVGImage { FillColor = look.SVGImage.FillColor };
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

		/// <summary>The size the plain image is drawn at; empty means its own size.</summary>
		public Size ImageSize
		{
			get { return _imageSize; }
			set { _imageSize = value; Invalidate(); }
		}

		protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { _hover = false; _pressed = false; Invalidate(); base.OnMouseLeave(e); }
		protected override void OnMouseDown(MouseEventArgs e) { _pressed = e.Button == MouseButtons.Left; Invalidate(); base.OnMouseDown(e); }
		protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; Invalidate(); _release = e; try { base.OnMouseUp(e); } finally { _release = null; } }

		/// <summary>As a WinForms Button, a click of the mouse carries the release's MouseEventArgs (Mono's ButtonBase raises it with EventArgs.Empty).</summary>
		protected override void OnClick(EventArgs e) => base.OnClick(_release ?? e);

		/// <summary>Drawn in the check colour (a checked radio button).</summary>
		protected virtual bool IsChecked => false;

		protected override void OnPaint(PaintEventArgs pevent)
		{
			var image = SVGImage.IsEmpty ? Image : SVGImage.Image ?? Image;
			VistaRenderer.Paint(pevent.Graphics, this, LookAndFeel, _hover, _pressed, IsChecked, image,
				SVGImage.IsEmpty ? _imageSize : SVGImage.ImageSize, TextCustom, TextGlow);
		}
	}

	/// <summary>A push button in the Vista look; like Button it can close its dialog with its DialogResult.</summary>
	public class VistaButton : VistaButtonBase, IButtonControl
	{
		public VistaButton()
		{
			Size = new Size(100, 40);
		}

		public DialogResult DialogResult { get; set; }

		public void NotifyDefault(bool value)
		{
			IsDefault = value;
		}

		public void PerformClick()
		{
			if (Enabled && Visible)
				OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			var form = FindForm();
			if (form != null && DialogResult != DialogResult.None)
				form.DialogResult = DialogResult;
			base.OnClick(e);
		}
	}
}
