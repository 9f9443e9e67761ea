using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.SVG;

namespace ControlLibrary2015.Forms
{
	/// <summary>The base of the program's windows: its window icon may be drawn from an SVG (<see cref="SVGIcon"/>).</summary>
	public class Form_Base : Form
	{
		public Form_Base()
		{
			SVGIcon.Changed += (s, e) => SetIconFromSVG();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SVGImage SVGIcon { get; } = new SVGImage();

		private void SetIconFromSVG()
		{
			var size = SVGIcon.ImageSize.IsEmpty ? new Size(32, 32) : SVGIcon.ImageSize;
			if (SVGIcon.GetImage(size.Width, size.Height) is Bitmap bitmap)
			{
				try { Icon = Icon.FromHandle(bitmap.GetHicon()); }
				catch (Exception) { }
			}
		}
	}

	/// <summary>A window whose title bar can be hidden and shown again, and whose close button can be left out.</summary>
	public class Form_BaseEx : Form_Base
	{
		private FormBorderStyle _borderWithTitle;
		private bool _titleBarVisible = true;

		public bool TitleBarVisible
		{
			get { return _titleBarVisible; }
			set
			{
				if (value == _titleBarVisible)
					return;
				_titleBarVisible = value;
				if (value)
					FormBorderStyle = _borderWithTitle;
				else
				{
					_borderWithTitle = FormBorderStyle;
					FormBorderStyle = FormBorderStyle.None;
				}
			}
		}

		public bool ShowCloseButton
		{
			get { return ControlBox; }
			set { ControlBox = value; }
		}
	}
}
