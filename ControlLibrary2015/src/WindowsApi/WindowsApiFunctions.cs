using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ControlLibrary2015.WindowsApi
{
	public static class WindowsApiFunctions
	{
		private const int GWL_EXSTYLE = -20, WS_EX_CLIENTEDGE = 0x200;
		private const uint SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4, SWP_NOACTIVATE = 0x10, SWP_FRAMECHANGED = 0x20;

		[DllImport("user32.dll")] private static extern int GetWindowLong(IntPtr hWnd, int index);
		[DllImport("user32.dll")] private static extern int SetWindowLong(IntPtr hWnd, int index, int value);
		[DllImport("user32.dll")] private static extern bool SetWindowPos(IntPtr hWnd, IntPtr after, int x, int y, int cx, int cy, uint flags);

		/// <summary>
		/// Shows or hides the sunken border of an MDI client area. Only Windows draws that border; elsewhere
		/// (Mono's own window manager) the area has none, so there is nothing to change.
		/// </summary>
		public static void ShowHideMdiClientBorder(MdiClient mdiClient, bool show)
		{
			if (mdiClient == null || Environment.OSVersion.Platform != PlatformID.Win32NT)
				return;
			var style = GetWindowLong(mdiClient.Handle, GWL_EXSTYLE);
			style = show ? style | WS_EX_CLIENTEDGE : style & ~WS_EX_CLIENTEDGE;
			SetWindowLong(mdiClient.Handle, GWL_EXSTYLE, style);
			SetWindowPos(mdiClient.Handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
		}
	}
}
