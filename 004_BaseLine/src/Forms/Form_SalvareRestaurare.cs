using BaseLine.Classes;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>
	/// Administrare / Salvare-Restaurare (and the program's "debug" start): backs the product's database up into a file
	/// on its server, or restores it from one, with the server's own backup (gbak services). The file's path is the server's.
	/// </summary>
	public class Form_SalvareRestaurare : Form
	{
		public TextBox txt_Fisier, txt_Mesaje;
		public Button button_Salvare, button_Restaurare;

		/// <param name="depanare">Opened by the "debug" argument, before the database is checked and anyone logs in.</param>
		public Form_SalvareRestaurare(bool depanare)
		{
			Text = "Salvare / restaurare baza de date" + (depanare ? " (depanare)" : "");
			Size = new Size(700, 420);
			StartPosition = FormStartPosition.CenterParent;
			string baza = Properties.Settings.Default.DatabasePath;
			txt_Fisier = new TextBox { Dock = DockStyle.Top, Text = Path.Combine(Path.GetDirectoryName(baza), Path.GetFileNameWithoutExtension(baza) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".fbk") };
			txt_Mesaje = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
			var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
			button_Restaurare = new Button { Text = "Restaurare", AutoSize = true };
			button_Salvare = new Button { Text = "Salvare", AutoSize = true };
			button_Salvare.Click += (s, e) => Executa(Salvare);
			button_Restaurare.Click += (s, e) =>
			{
				if (Form_MessageBox.Show("Baza de date va fi inlocuita cu cea din fisierul ales. Continuati?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Warning) == DialogResult.Yes)
					Executa(Restaurare);
			};
			panel.Controls.AddRange(new Control[] { button_Restaurare, button_Salvare });
			Controls.AddRange(new Control[] { txt_Mesaje, new Label { Text = "Fisierul de salvare (pe server)", Dock = DockStyle.Top }, txt_Fisier, panel });
			txt_Fisier.BringToFront();
			txt_Mesaje.BringToFront();
		}

		public void Salvare()
		{
			var backup = new FbBackup(globalShare.GetConnectionStringServicii());
			backup.BackupFiles.Add(new FbBackupFile(txt_Fisier.Text));
			backup.Verbose = true;
			backup.ServiceOutput += Mesaj;
			backup.Execute();
		}

		/// <summary>Replaces the database with the one in the file; the program's pooled connections are closed first.</summary>
		public void Restaurare()
		{
			FbConnection.ClearAllPools();
			var restore = new FbRestore(globalShare.GetConnectionStringServicii()) { Options = FbRestoreFlags.Replace };
			restore.BackupFiles.Add(new FbBackupFile(txt_Fisier.Text));
			restore.Verbose = true;
			restore.ServiceOutput += Mesaj;
			restore.Execute();
		}

		void Mesaj(object sender, ServiceOutputEventArgs e) => txt_Mesaje.AppendText(e.Message + Environment.NewLine);

		void Executa(Action operatie)
		{
			Cursor = Cursors.WaitCursor;
			txt_Mesaje.Clear();
			try
			{
				operatie();
				txt_Mesaje.AppendText("Operatia s-a incheiat cu succes." + Environment.NewLine);
			}
			catch (Exception ex)
			{
				txt_Mesaje.AppendText("Eroare: " + ex.Message + Environment.NewLine);
			}
			Cursor = Cursors.Default;
		}
	}
}
