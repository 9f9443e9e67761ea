using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary2015.Forms;

namespace ControlLibrary2015.TextBoxes
{
	/// <summary>
	/// A one-line text box that shows a grey hint (<see cref="PlaceHolder"/>) while it is empty, and can open the on-screen
	/// keyboard when it gets the focus (<see cref="KeyboardSettings"/>).
	/// </summary>
	public class RichTextBoxEx : RichTextBox, ISupportInitialize
	{
		private readonly Label _hint = new Label { ForeColor = Color.Gray, BackColor = Color.Transparent, AutoSize = false, Dock = DockStyle.Fill, Visible = false };

		public RichTextBoxEx()
		{
			Multiline = false;
			_hint.Click += (s, e) => Focus();
			Controls.Add(_hint);
		}

		public string PlaceHolder
		{
			get { return _hint.Text; }
			set { _hint.Text = value; ShowHint(); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KeyboardSettings KeyboardSettings { get; } = new KeyboardSettings();

		void ISupportInitialize.BeginInit() => SuspendLayout();

		void ISupportInitialize.EndInit()
		{
			ResumeLayout();
			ShowHint();
		}

		private void ShowHint()
		{
			_hint.Font = Font;
			_hint.Visible = TextLength == 0 && !string.IsNullOrEmpty(_hint.Text) && !Focused;
		}

		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); ShowHint(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); ShowHint(); }

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			ShowHint();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (KeyboardSettings.ShowKeyboardOnEnter)
				Form_VirtualKeyboard.ShowKeyboard(this, Form_VirtualKeyboard.KeyboardFormat.AlphaNumericalCentered);
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class KeyboardSettings
	{
		/// <summary>Open the on-screen keyboard each time the text box gets the focus.</summary>
		public bool ShowKeyboardOnEnter { get; set; }
	}
}
