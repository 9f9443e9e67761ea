/*
 * Shows an on-screen keyboard above a target control without taking the focus. A static field
 * keeps at most one keyboard open at a time. Each key button calls Press, which finds the focused
 * control inside the target and raises its protected key methods by reflection. If no handler took
 * the key, Press edits the selection of an editable text box itself. Enter closes the keyboard,
 * and so does disposing the target.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlLibrary2015.Buttons;

namespace ControlLibrary2015.Forms
{
	/// <summary>
	/// An on-screen keyboard for touch screens: it stays on top without taking the focus and types into the
	/// control it was shown for: each key raises the control's KeyDown, KeyPress and KeyUp, as a real key would.
	/// </summary>
	public class Form_VirtualKeyboard : Form
	{
		public enum KeyboardFormat
		{
			AlphaNumericalCentered,
			Numeric,
			Cantitate,
		}

		public enum KeyboardPreferredPosition
		{
			centered,
			Corner,
		}

		/// <summary>
		/// The keyboard now open. ShowKeyboard closes it before opening another, and the field is
		/// cleared when that keyboard closes.
		/// </summary>
		private static Form_VirtualKeyboard _shown;
		private readonly Control _target;

		private Form_VirtualKeyboard(Control target, KeyboardFormat format)
		{
			_target = target;
			Text = "Tastatura";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Font = new Font("Arial", 14F, FontStyle.Bold);

			var separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			// Either alphanumeric rows, or a keypad whose last row holds 0, the culture's decimal
			// separator, and then '*' for Cantitate or '-' otherwise.
			var rows = format == KeyboardFormat.AlphaNumericalCentered
				? new[] { "1234567890", "QWERTYUIOP", "ASDFGHJKL-", "ZXCVBNM.,@" }
				: new[] { "789", "456", "123", "0" + separator + (format == KeyboardFormat.Cantitate ? "*" : "-") };
			var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, Padding = new Padding(4) };
			foreach (var row in rows)
				panel.Controls.Add(Row(row.Select(c => c.ToString()).ToArray()));
			// Space (alphanumeric layout only), backspace and Enter are carried as their own
			// characters; Row gives them readable labels.
			panel.Controls.Add(Row(format == KeyboardFormat.AlphaNumericalCentered ? new[] { " ", "\b", "\r" } : new[] { "\b", "\r" }));
			Controls.Add(panel);
		}

		/// <summary>
		/// Shown without activation, so the target's window keeps the focus.
		/// </summary>
		protected override bool ShowWithoutActivation => true;

		private FlowLayoutPanel Row(string[] keys)
		{
			var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
			foreach (var key in keys)
			{
				// Single letters, digits and the listed punctuation get square 56-pixel keys; the
				// labelled keys are 120 pixels wide.
				var button = new VistaButton
				{
					Text = key == " " ? "Spatiu" : key == "\b" ? "\u2190" : key == "\r" ? "Enter" : key,
					Size = new Size(key.Length == 1 && char.IsLetterOrDigit(key[0]) || key.Length == 1 && ".,@-*".Contains(key) ? 56 : 120, 56),
					Margin = new Padding(2),
				};
				button.LookAndFeel.PreventFocus = true;
				// Each button captures its own key string.
				button.Click += (s, e) => Press(key);
				row.Controls.Add(button);
			}
			return row;
		}

		/// <summary>The control typed into: the target, or, for a window, the control that has the focus in it now.</summary>
		private Control Target()
		{
			var target = _target;
			// Walks down through container controls to the innermost active control; for an MDI
			// parent form it follows the active child window instead.
			while (target is ContainerControl container && (target is Form form && form.ActiveMdiChild != null ? form.ActiveMdiChild : container.ActiveControl) is Control active)
				target = active;
			return target;
		}

		private void Press(string key)
		{
			// Once the target is gone, a key press closes the keyboard instead of typing.
			if (_target == null || _target.IsDisposed)
			{
				Close();
				return;
			}
			var target = Target();
			target.Focus();
			var keyChar = key[0];
			// A letter or digit maps to the Keys value equal to its upper-case character code, so
			// 'a' gives Keys.A. Punctuation maps to Keys.None.
			var keyCode = key == "\b" ? Keys.Back : key == "\r" ? Keys.Enter : key == " " ? Keys.Space
				: char.IsLetterOrDigit(keyChar) ? (Keys)char.ToUpperInvariant(keyChar) : Keys.None;
			var down = new KeyEventArgs(keyCode);
			Raise(target, "OnKeyDown", down);
			var press = new KeyPressEventArgs(keyChar);
			// As with a real key, SuppressKeyPress set in KeyDown skips KeyPress.
			if (!down.SuppressKeyPress)
				Raise(target, "OnKeyPress", press);
			// The text is changed here only when no handler marked the key as handled and the
			// target is a text box that is not read-only.
			if (!down.Handled && !press.Handled && target is TextBoxBase box && !box.ReadOnly)
			{
				if (keyChar == '\b')
				{
					// With nothing selected, the character before the caret is selected so that
					// clearing the selection deletes it. At the start of the text, nothing is
					// deleted.
					if (box.SelectionLength == 0 && box.SelectionStart > 0)
						box.Select(box.SelectionStart - 1, 1);
					box.SelectedText = "";
				}
				else if (keyChar != '\r')
					box.SelectedText = key;
			}
			Raise(target, "OnKeyUp", new KeyEventArgs(keyCode));
			// Enter closes the keyboard, after KeyUp has been raised.
			if (key == "\r")
				Close();
		}

		/// <summary>Raises a key event of the target as a real key press would.</summary>
		private static void Raise(Control target, string method, EventArgs e)
		{
			// Invokes the protected Control method of that name on the target.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
		}

		public static void ShowKeyboard(Control target, KeyboardFormat format, KeyboardPreferredPosition position = KeyboardPreferredPosition.centered)
		{
			if (_shown != null && !_shown.IsDisposed)
				_shown.Close();
			var keyboard = new Form_VirtualKeyboard(target, format);
			// The closing keyboard clears _shown only if the field still points to it, so a newer
			// keyboard stays recorded.
			keyboard.FormClosed += (s, e) => { if (_shown == keyboard) _shown = null; keyboard.Dispose(); };
			target.Disposed += (s, e) => keyboard.Close();
			var screen = Screen.FromControl(target).WorkingArea;
			// The controls are created before the window is shown, so that PreferredSize can be
			// used to place it.
			keyboard.CreateControl();
			var size = keyboard.PreferredSize;
			// Places the keyboard in the bottom right corner, or centred horizontally along the
			// bottom, of the working area of the target's screen.
			keyboard.Location = position == KeyboardPreferredPosition.Corner
				? new Point(screen.Right - size.Width, screen.Bottom - size.Height)
				: new Point(screen.X + (screen.Width - size.Width) / 2, screen.Bottom - size.Height);
			_shown = keyboard;
			keyboard.Show(target.FindForm());
		}
	}
}
