/*
 * Draws a progress bar itself, which is either a marquee or a block fill. Value is always kept
 * within 0..Maximum. OnPaint clears the control, then fills the area inside the border with blocks
 * or with the marquee band. It then draws the percent text and finally the border. While Marquee
 * is on, the timer shifts the band's offset and repaints on each tick. Dispose releases the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary2015.ProgressBars
{
	public enum BorderStyle
	{
		None,
		FixedSingle,
		Fixed3D,
	}

	/// <summary>
	/// A progress bar drawn as blocks (<see cref="BlockWidth"/> wide, <see cref="BlockSpaceWidth"/> apart) in
	/// <see cref="FillColor"/>; it can show the percent, or run as a marquee that moves every
	/// <see cref="MargueeSpeed"/> milliseconds.
	/// </summary>
	public class ProgressBarEx : Control
	{
		private float _value;
		private int _maximum = 100;
		private int _blockWidth = 1, _blockSpaceWidth;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private Color _fillColor = Color.SteelBlue;
		private bool _showPercent;
		private readonly Timer _marqueeTimer = new Timer { Interval = 25 };
		private int _marqueeOffset;

		public ProgressBarEx()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, false);
			// Each tick moves the band Width/50 pixels, at least 1, and wraps modulo Width; for a
			// width of 200 the offset runs 0, 4, …, 196, 0. Max(1, Width) keeps a zero width from
			// dividing by zero.
			_marqueeTimer.Tick += (s, e) => { _marqueeOffset = (_marqueeOffset + Math.Max(1, Width / 50)) % Math.Max(1, Width); Invalidate(); };
		}

		public float Value
		{
			get { return _value; }
			// The value is clamped: with Maximum 100, setting 150 stores 100 and setting -5 stores
			// 0.
			set { _value = Math.Max(0, Math.Min(value, _maximum)); Invalidate(); }
		}

		public int Maximum
		{
			get { return _maximum; }
			// Lowering Maximum also pulls Value down, so the drawn fill and the percent never
			// exceed 100%.
			set { _maximum = Math.Max(0, value); if (_value > _maximum) _value = _maximum; Invalidate(); }
		}

		public int BlockWidth { get { return _blockWidth; } set { _blockWidth = Math.Max(1, value); Invalidate(); } }
		public int BlockSpaceWidth { get { return _blockSpaceWidth; } set { _blockSpaceWidth = Math.Max(0, value); Invalidate(); } }
		public BorderStyle BorderStyle { get { return _borderStyle; } set { _borderStyle = value; Invalidate(); } }
		public Color FillColor { get { return _fillColor; } set { _fillColor = value; Invalidate(); } }
		public bool ShowPercent { get { return _showPercent; } set { _showPercent = value; Invalidate(); } }

		/// <summary>Milliseconds between two marquee steps.</summary>
		public int MargueeSpeed
		{
			get { return _marqueeTimer.Interval; }
			set { _marqueeTimer.Interval = Math.Max(1, value); }
		}

		public bool Marquee
		{
			get { return _marqueeTimer.Enabled; }
			// Turning the marquee on or off restarts the band at the left edge.
			set { _marqueeTimer.Enabled = value; _marqueeOffset = 0; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			var g = e.Graphics;
			g.Clear(BackColor);
			// Any border takes 2 px from each side, so the fill never covers it; BorderStyle.None
			// uses the whole client area.
			var inner = Rectangle.Inflate(ClientRectangle, _borderStyle == BorderStyle.None ? 0 : -2, _borderStyle == BorderStyle.None ? 0 : -2);
			using (var brush = new SolidBrush(_fillColor))
			{
				if (Marquee)
				{
					// The band is a quarter of the inner width, but never narrower than one block.
					var width = Math.Max(_blockWidth, inner.Width / 4);
					g.SetClip(inner);
					// The band is drawn twice, the second copy one inner width further right. As
					// it slides past the right edge, it reappears from the left, and the clip
					// hides whatever falls outside.
					g.FillRectangle(brush, inner.X + _marqueeOffset - width, inner.Y, width, inner.Height);
					g.FillRectangle(brush, inner.X + _marqueeOffset - width + inner.Width, inner.Y, width, inner.Height);
					g.ResetClip();
				}
				else if (_maximum > 0)
				{
					// The fill width is truncated: an inner width of 196 at 25 of 100 gives 49 px.
					var filled = (int)(inner.Width * _value / _maximum);
					// Blocks step by width plus gap. The last block is cut to filled - x, so the
					// fill stops exactly at filled.
					for (var x = 0; x < filled; x += _blockWidth + _blockSpaceWidth)
						g.FillRectangle(brush, inner.X + x, inner.Y, Math.Min(_blockWidth, filled - x), inner.Height);
				}
			}
			if (_showPercent && !Marquee)
			{
				// The percent is truncated, and a Maximum of 0 shows 0%.
				var percent = _maximum > 0 ? (int)(_value * 100 / _maximum) : 0;
				TextRenderer.DrawText(g, percent + "%", Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			if (_borderStyle == BorderStyle.Fixed3D)
				ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
			else if (_borderStyle == BorderStyle.FixedSingle)
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is released only on an explicit dispose, not from a finalizer.
			if (disposing)
				_marqueeTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
