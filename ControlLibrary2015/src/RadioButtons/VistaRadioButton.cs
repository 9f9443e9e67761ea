using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Buttons;

namespace ControlLibrary2015.RadioButtons
{
	/// <summary>
	/// A radio button in the Vista look: clicked, it becomes the checked one among the radio buttons of its parent
	/// and takes the check colour.
	/// </summary>
	public class VistaRadioButton : VistaButtonBase
	{
		private bool _checked;

		public VistaRadioButton()
		{
			TextAlign = ContentAlignment.MiddleCenter;
		}

		public event EventHandler CheckedChanged;

		/// <summary>Checked by a click (else only by code).</summary>
		public bool AutoCheck { get; set; } = true;

		/// <summary>Kept for the designer: the radio button is always drawn as a button.</summary>
		public Appearance Appearance { get; set; } = Appearance.Button;

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (value == _checked)
					return;
				_checked = value;
				if (value && Parent != null)
					foreach (var other in Parent.Controls.OfType<VistaRadioButton>().Where(r => r != this && r.AutoCheck))
						other.Checked = false;
				Invalidate();
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override bool IsChecked => _checked;

		public void PerformClick()
		{
			if (Enabled && Visible)
				OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			if (AutoCheck)
				Checked = true;
			base.OnClick(e);
		}
	}
}
