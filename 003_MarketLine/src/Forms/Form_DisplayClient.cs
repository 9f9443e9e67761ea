using System;
using System.ComponentModel;
using System.Windows.Forms;

using ControlLibrary2015.Forms;

namespace MarketLine.Forms
{
	public partial class Form_DisplayClient : Form_BaseEx, IMessageFilter
	{
		// Constructor
		public Form_DisplayClient()
		{
			// The filter sees mouse messages for every window on this thread, so the title bar
			// tracks the pointer even over the panels and labels covering the form.
			InitializeComponent();
			
			// Add the event message filter before the form is finished loading.
			// You can also add it whenever you want to stop capturing events and
			// re-add it when you want to start capturing again.
			Application.AddMessageFilter(this);
		}

		// The filter that intercepts window messages
		public bool PreFilterMessage(ref Message m)
		{
			// Check for the mouse move or mouse leave message
			if (m.Msg == 0x200 || m.Msg == 0x2a3)
			{
				// Check if the mouse is in our form rectangle (could be other control's too)
				if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
					this.TitleBarVisible = true;
				else
					this.TitleBarVisible = false;
			}

			// Indicate that we didn't process the message
			return false;
		}

		// Add mouse in/out event handlers
		private void Form_DisplayClient_MouseEnter(object sender, EventArgs e) { this.TitleBarVisible = true; }
		/// <summary>
		/// This also fires when the pointer moves onto a child control, and the filter shows the
		/// title bar again on the next mouse move.
		/// </summary>
		private void Form_DisplayClient_MouseLeave(object sender, EventArgs e) { this.TitleBarVisible = false; }

		// Remember to remove the filter when finished!
		protected override void OnClosing(CancelEventArgs e)
		{
			Application.RemoveMessageFilter(this);
			base.OnClosing(e);
		}
	}
}
