using ControlLibrary2015.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Classes
{
	/// <summary>What the main menu's Ajutor, Actualizare program and keyboard items and its Administrare forms call.</summary>
	public static partial class globalShare
	{
		/// <summary>
		/// Looks in the update source (the folder the setting CaleActualizari names; a relative path starts at the
		/// program's folder) for Setup&lt;product&gt;.exe and its version in Setup&lt;product&gt;.txt. A newer one is copied,
		/// with the user's consent, to ..\Download and UpdateProgram.exe &lt;product&gt; is started: it ends this program and
		/// runs the setup.
		/// </summary>
		public static void ShowUpdates(IWin32Window owner)
		{
			string sursa = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Properties.Settings.Default.CaleActualizari);
			string setup = Path.Combine(sursa, "Setup" + ProductName + ".exe"), fisierVersiune = Path.ChangeExtension(setup, ".txt");
			if (!File.Exists(setup) || !File.Exists(fisierVersiune) || !Version.TryParse(File.ReadAllText(fisierVersiune).Trim(), out Version versiuneNoua))
			{
				MessageBoxEx.Show("Nu a fost gasita nicio actualizare.", SystemIcons.Information);
				return;
			}
			Version.TryParse(VersiuneProgram, out Version versiune);
			if (versiune != null && versiuneNoua <= versiune)
			{
				MessageBoxEx.Show("Aveti ultima versiune a programului (" + VersiuneProgram + ").", SystemIcons.Information);
				return;
			}
			if (Form_MessageBox.Show(owner, "Este disponibila versiunea " + versiuneNoua + ". Actualizati programul acum?", messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, Form_MessageBox.MessageBoxDefaultButton.Button1, ESVGImage.Question, Color.Empty) != DialogResult.Yes)
				return;

			string download = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Download");
			Directory.CreateDirectory(download);
			File.Copy(setup, Path.Combine(download, Path.GetFileName(setup)), true);
			Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateProgram.exe"), ProductName);
		}

		/// <summary>The on-screen keyboard: the program the setting TastaturaVirtuala names, or the library's own keyboard.</summary>
		public static void ShowVirtualKeyboard()
		{
			string program = Properties.Settings.Default.TastaturaVirtuala.Trim();
			if (program != string.Empty)
				Process.Start(program);
			else
			{
				// It types into the control that has the focus, in the active window (or its active MDI child).
				Control tinta = Form.ActiveForm ?? MainForm;
				while (tinta is ContainerControl container && (container is Form form && form.ActiveMdiChild != null ? form.ActiveMdiChild : container.ActiveControl) is Control activ)
					tinta = activ;
				if (tinta != null)
					Form_VirtualKeyboard.ShowKeyboard(tinta, Form_VirtualKeyboard.KeyboardFormat.AlphaNumericalCentered);
			}
		}

		/// <summary>The values of the meal vouchers (tichete) taken in payment, kept in the setting BonuriValorice, in order.</summary>
		public static List<decimal> ValoriTichete
		{
			get => Properties.Settings.Default.BonuriValorice.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(v => decimal.Parse(v, CultureInfo.InvariantCulture)).ToList();
			set
			{
				Properties.Settings.Default.BonuriValorice = string.Join(";", value.Distinct().OrderBy(v => v).Select(v => v.ToString(CultureInfo.InvariantCulture)));
				Properties.Settings.Default.Save();
			}
		}

		/// <summary>The connection string with which the server's services (backup, restore) reach the product's database.</summary>
		internal static string GetConnectionStringServicii()
		{
			return CurrentServer.GetConnectionString(true);
		}
	}
}
