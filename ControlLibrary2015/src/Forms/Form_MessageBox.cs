/*
 * Shows a modal message box laid out in a table: an icon and the text in the first row, and a
 * right-to-left row of buttons below them. Every public Show overload goes through the full Show.
 * That method builds the private form, shows it over its owner (or centred on the screen when
 * there is no owner), and maps Cancel to No for two-button boxes. The image values are mapped in
 * groups onto four system icons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.Buttons;

namespace ControlLibrary2015.Forms
{
	/// <summary>The icons a <see cref="Form_MessageBox"/> can show.</summary>
	public enum ESVGImage
	{
		Error,
		error_icon,
		SVG_Stop,
		stop,
		Cancel,
		UserExcept,
		Warning,
		Warning_Yellow,
		status_warning,
		status_warning_gray,
		Exclamation,
		Alert,
		Attention,
		attention_sign_svgrepo_com,
		SVG_Care_Icon,
		Question,
		SVG_Question_Icon,
		Information,
		ARROW_BLUE,
	}

	/// <summary>
	/// A message box with an icon, a text (in a colour, when one is given) and its buttons. The answer is the button
	/// pressed: OK for <see cref="MessageBoxButtons.OK"/>, and Yes or No (the first or the second button) for
	/// <see cref="MessageBoxButtons.YesNo"/> and <see cref="MessageBoxButtons.OKCancel"/>; closing it answers No.
	/// </summary>
	public class Form_MessageBox : Form
	{
		public enum MessageBoxButtons
		{
			OK,
			OKCancel,
			YesNo,
		}

		public enum MessageBoxDefaultButton
		{
			Button1,
			Button2,
		}

		private Form_MessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, ESVGImage image, Color textColor)
		{
			// A null caption falls back to the product name.
			Text = caption ?? Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Font = new Font("Arial", 11F);
			Padding = new Padding(12);

			var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2, Dock = DockStyle.Fill };
			var icon = new PictureBox { Image = IconOf(image).ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) };
			// A maximum size with height 0 lets the label wrap at 560 pixels while growing as tall
			// as it needs.
			var label = new Label { Text = text ?? "", AutoSize = true, MaximumSize = new Size(560, 0), Margin = new Padding(0, 6, 0, 12) };
			// Color.Empty keeps the form's text colour.
			if (!textColor.IsEmpty)
				label.ForeColor = textColor;
			var row = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, WrapContents = false };
			layout.Controls.Add(icon, 0, 0);
			layout.Controls.Add(label, 1, 0);
			layout.Controls.Add(row, 0, 1);
			// The button row spans both columns, under both the icon and the text.
			layout.SetColumnSpan(row, 2);
			Controls.Add(layout);

			// Labels and results are parallel arrays: a single OK button, or otherwise Yes for the
			// first button and No for the second, so OKCancel also answers Yes or No.
			var labels = buttons == MessageBoxButtons.OK ? new[] { "OK" } : buttons == MessageBoxButtons.YesNo ? new[] { "Da", "Nu" } : new[] { "OK", "Renunta" };
			var results = buttons == MessageBoxButtons.OK ? new[] { DialogResult.OK } : new[] { DialogResult.Yes, DialogResult.No };
			var made = labels.Select((t, i) => new VistaButton { Text = t, DialogResult = results[i], Size = new Size(110, 40), Margin = new Padding(6, 0, 0, 0) }).ToArray();
			// The buttons are added in reverse order to a right-to-left flow, so the first one
			// added sits at the far right. They end up reading in array order from left to right,
			// aligned to the right.
			foreach (var button in Enumerable.Reverse(made))
				row.Controls.Add(button);
			// Button2 chooses the second button only when there is one; with OK alone, the first
			// button is used.
			AcceptButton = made[defaultButton == MessageBoxDefaultButton.Button2 && made.Length > 1 ? 1 : 0];
			// Escape presses the last button: No for two buttons, OK when it is the only one.
			CancelButton = made[made.Length - 1];
			ActiveControl = (Control)AcceptButton;
		}

		/// <summary>
		/// Anything not listed here, such as the warning, alert and attention values, shows the
		/// warning icon.
		/// </summary>
		private static Icon IconOf(ESVGImage image)
		{
			switch (image)
			{
				case ESVGImage.Error:
				case ESVGImage.error_icon:
				case ESVGImage.SVG_Stop:
				case ESVGImage.stop:
				case ESVGImage.Cancel:
				case ESVGImage.UserExcept:
					return SystemIcons.Error;
				case ESVGImage.Question:
				case ESVGImage.SVG_Question_Icon:
					return SystemIcons.Question;
				case ESVGImage.Information:
				case ESVGImage.ARROW_BLUE:
				case ESVGImage.SVG_Care_Icon:
					return SystemIcons.Information;
				default:
					return SystemIcons.Warning;
			}
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, ESVGImage image, Color textColor)
		{
			using (var box = new Form_MessageBox(text, caption, buttons, defaultButton, image, textColor))
			{
				// CenterParent has nothing to centre on without an owner, so the box is centred on
				// the screen instead.
				if (owner == null)
					box.StartPosition = FormStartPosition.CenterScreen;
				var result = box.ShowDialog(owner);
				// Closing the box from its title bar returns Cancel. A two-button box answers that
				// as No; a one-button box returns it as Cancel.
				return result == DialogResult.Cancel && buttons != MessageBoxButtons.OK ? DialogResult.No : result;
			}
		}

		/// <summary>
		/// Each shorter overload fills in whatever it lacks with the same defaults: no owner, the
		/// product name as caption, a single OK button, the first button as default, the
		/// information icon and the default text colour.
		/// </summary>
		public static DialogResult Show(string text) => Show(null, text, null, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, ESVGImage.Information, Color.Empty);
		public static DialogResult Show(string text, string caption) => Show(null, text, caption, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, ESVGImage.Information, Color.Empty);
		public static DialogResult Show(string text, ESVGImage image) => Show(null, text, null, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, image, Color.Empty);
		public static DialogResult Show(string text, ESVGImage image, IWin32Window owner) => Show(owner, text, null, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, image, Color.Empty);
		public static DialogResult Show(string text, string caption, ESVGImage image) => Show(null, text, caption, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, image, Color.Empty);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, ESVGImage image) => Show(null, text, caption, buttons, MessageBoxDefaultButton.Button1, image, Color.Empty);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, ESVGImage image, Color textColor) => Show(null, text, caption, buttons, MessageBoxDefaultButton.Button1, image, textColor);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, ESVGImage image) => Show(null, text, caption, buttons, defaultButton, image, Color.Empty);
	}
}
