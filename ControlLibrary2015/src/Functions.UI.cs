using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015.Forms;

namespace ControlLibrary2015
{
	public static partial class Functions
	{
		/// <summary>
		/// True only while the program runs under Visual Studio's debugger: a debugger is attached and the process
		/// is Visual Studio's host (".vshost") or was started by Visual Studio (which passes its VisualStudioVersion /
		/// VSAPPIDNAME variables to the programs it runs).
		/// </summary>
		public static bool RunFromVisualStudio
		{
			get
			{
				if (!Debugger.IsAttached)
					return false;
				return AppDomain.CurrentDomain.FriendlyName.IndexOf(".vshost", StringComparison.OrdinalIgnoreCase) >= 0
					|| !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VisualStudioVersion"))
					|| !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VSAPPIDNAME"));
			}
		}

		/// <summary>
		/// Starts the first remote-assistance program found beside the program or in its "Remote" folder: an executable
		/// whose name speaks of remote support ("remote", "support", "assist"). Tells the user when there is none.
		/// </summary>
		public static bool StartFirstRemoteAppFound()
		{
			var folders = new[] { Application.StartupPath, Path.Combine(Application.StartupPath, "Remote") }.Where(Directory.Exists);
			var words = new[] { "remote", "support", "assist" };
			var program = folders.SelectMany(Directory.GetFiles)
				.Where(f => new[] { ".exe", ".sh", "" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.FirstOrDefault(f => words.Any(w => Path.GetFileNameWithoutExtension(f).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0));
			if (program == null)
			{
				Form_MessageBox.Show("Nu a fost gasit niciun program de asistenta la distanta.", ESVGImage.Information);
				return false;
			}
			Process.Start(new ProcessStartInfo(program) { WorkingDirectory = Path.GetDirectoryName(program), UseShellExecute = false });
			return true;
		}

		/// <summary>The image stored in a database blob (bytes of any format GDI+ reads); null when there is none.</summary>
		public static Image ImageFromByte(object value)
		{
			if (!(value is byte[] bytes) || bytes.Length == 0)
				return null;
			using (var stream = new MemoryStream(bytes))
			using (var image = Image.FromStream(stream))
				return new Bitmap(image);
		}

		/// <summary>Empties the panel and disposes the controls it held, with the fonts they were given of their own:
		/// not the panel's, which a control without a font of its own shows, nor the shared ones named.</summary>
		public static void GolestePanou(Control panou, params Font[] fonturiComune)
		{
			Control[] controale = panou.Controls.Cast<Control>().ToArray();
			Font[] fonturi = controale.Select(c => c.Font == panou.Font || fonturiComune.Contains(c.Font) ? null : c.Font).ToArray();
			panou.Controls.Clear();
			for (int i = 0; i < controale.Length; i++)
			{
				controale[i].Dispose();
				fonturi[i]?.Dispose();
			}
		}
	}
}
