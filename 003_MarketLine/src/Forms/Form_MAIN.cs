/*
 * Main MDI window of the application, which restores its saved size and runs startup work when
 * first shown. Startup handles the optional command-line modes, updates the database, resets
 * settings, creates a default user, checks reports and ends by logging off. Menu handlers open
 * other windows in one of two ways: as modal dialogs that are disposed once closed, or as
 * maximized or normal MDI children. Several handlers call globalShare.EnsureServerConnection
 * first. The sales, shop and self-service modules stop with a message when ConfigGlobal.Load
 * returns false. Closing is blocked while MDI children are open, and the window size is saved only
 * on a real close.
 */
using BaseLine.Classes;
using BaseLine.Forms;
using ControlLibrary2015.Forms;
using ControlLibrary2015.SVG;
using ControlLibrary2015.WindowsApi;
using MarketLine.Classes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
	public class Form_MAIN : ControlLibrary2015.Forms.Form_Base
	{
		#region Var
		private IContainer components;
		public System.Windows.Forms.MenuStrip mainMenuStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_SalvareRestaurare;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Operatii;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_ModMagazin;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Administrare;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_ConfigurareProgram;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Ospatari;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Ajutor;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_ManualDeUtilizare;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_AsistentaRemote;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Despre;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Rapoarte;
		public ControlLibrary2015.ToolStripCustomItems.ToolStripLabel toolStripMenuItem_User;
		private ControlLibrary2015.ToolStripCustomItems.ToolStripLabel toolStripLabel1;
		private ControlLibrary2015.ToolStripCustomItems.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Fisiere;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Grupe;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Vanzari;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_SituatieVanzari;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_ActualizareProgram;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		public BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_ConfigurareRapoarte;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Articole;
		private ControlLibrary2015.Menus.ToolStripMenuItemCustomText toolStripMenuItem_SelfService;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_CasaDeMarcat;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripButton_Exit;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripButton_VirtualKeyboard;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripButton_LogOff;
		private BaseLine.Classes.Drepturi.ToolStripMenuItemEx toolStripMenuItem_Tichete;

		/// <summary>
		/// Holds the command-line arguments; Form_MAIN_Shown looks only at the first entry.
		/// </summary>
		private string[] programArgs = new string[0];
		#endregion

		#region Construct
		public Form_MAIN(string[] args)
		{
			InitializeComponent();
			programArgs = args;

			// Runs under Visual Studio skip both the saved size and the full-screen setting.
			if (ControlLibrary2015.Functions.RunFromVisualStudio)
			{
				WindowState = System.Windows.Forms.FormWindowState.Normal;
			}
			else
			{
				if (BaseLine.Properties.Settings.Default.StartFullScreen == false)
				{
					// A saved size is restored only when it is at least 800 by 600; a saved
					// 1024x500 fails the height test, so the designer size of 1008x729 client area
					// stays.
					if (BaseLine.Properties.Settings.Default.LastSize.Width >= 800)
					{
						if (BaseLine.Properties.Settings.Default.LastSize.Height >= 600)
						{
							Size = BaseLine.Properties.Settings.Default.LastSize;
						}
					}
				}
				else
				{
					WindowState = System.Windows.Forms.FormWindowState.Maximized;
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// The border is hidden again whenever the menu strip's visibility changes, since that
			// can bring it back.
			Hide3DBorder();
			base.OnLoad(e);
		}

		private void Hide3DBorder()
		{
			// The MdiClient exists because InitializeComponent sets IsMdiContainer; without one
			// there is nothing to hide.
			MdiClient mdiClient = this.Controls.OfType<MdiClient>().FirstOrDefault();
			if (mdiClient == null)
				return;

			WindowsApiFunctions.ShowHideMdiClientBorder(mdiClient, false);
		}

		/// <summary>
		/// Runs once the window is visible, so dialogs opened here have the main window behind
		/// them; as an async void handler it returns to the message loop at the await.
		/// </summary>
		private async void Form_MAIN_Shown(object sender, EventArgs e)
		{
			this.Text = globalShare.ProductName + " " + globalShare.VersiuneProgram;

			//Porneste direct un modul, daca a fost setat prin argument
			if (programArgs.Count() > 0)
			{
				// "debug" opens database maintenance in its true mode and then exits, skipping all
				// the startup steps below.
				if (programArgs[0] == "debug")
				{
					new BaseLine.Forms.Form_SalvareRestaurare(true).ShowDialog();
					System.Windows.Forms.Application.Exit();
					return;
				}
				// "uninstallCR" does its removal and then goes on with normal startup.
				if (programArgs[0] == "uninstallCR")
					globalShare.UninstallOldCrystalReports();
			}

			helpProvider.HelpNamespace = globalShare.GetHelpNamespace();

			// Settings reset, user creation and the report check run only after the database
			// update finishes.
			await globalShare.UpdateDatabaseIfNeeded();

			globalShare.ResetSetari();
			globalShare.currentUser = new BaseLine.Classes.User(BaseLine.Classes.TipUser.User);
			globalShare.CheckCrystalReports();

			globalShare.ConfigureMButtons();
			// Ends with the same call the log-off button makes, so the session starts in the
			// logged-off state.
			globalShare.LogOff(true);
		}

		/// <summary>
		/// Hides the base property because the MDI client area covers the form; the getter returns
		/// the color of the first MdiClient and falls back to the form's own color, and the setter
		/// colors both.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				foreach (Control ctrl in Controls)
				{
					if (ctrl.GetType() == typeof(MdiClient))
						return ctrl.BackColor;
				}

				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				foreach (Control ctrl in Controls)
				{
					if (ctrl.GetType() == typeof(MdiClient))
						ctrl.BackColor = value;
				}
			}
		}
		#endregion

		#region Tool Strip events
		private void toolStripButton_VirtualKeyboard_Click(object sender, EventArgs e)
		{
			globalShare.ShowVirtualKeyboard();
		}

		//Logout
		private void toolStripButton_LogOff_Click(object sender, EventArgs e)
		{
			globalShare.LogOff(true);
		}

		//Iesire
		private void toolStripButton_Exit_Click(object sender, EventArgs e)
		{
			// Exit goes through the current user object rather than closing the form here.
			globalShare.currentUser.ExitApplication();
		}

		//MOD MAGAZIN
		private void toolStripMenuItem_ModMagazin_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();

			// ConfigGlobal.Load must succeed before a sales module starts; on false the user gets
			// the message and nothing opens.
			if (BaseLine.Classes.ConfigGlobal.Load() == false)
			{
				ControlLibrary2015.Forms.Form_MessageBox.Show("Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul.", ESVGImage.Exclamation);
				return;
			}

			global.StartModVanzare<Form_MarketSell>();
		}

		//Configurare program
		private void toolStripMenuItem_ConfigurareProgram_Click(object sender, EventArgs e)
		{
			// Forms shown with ShowDialog are not disposed when closed, so each modal handler
			// disposes its dialog itself.
			var F = new BaseLine.Forms.Form_Configurare();
			F.ShowDialog(this);
			F.Dispose();
			// The server connection is checked after the configuration dialog closes, unlike the
			// other handlers, which check before opening.
			globalShare.EnsureServerConnection();
		}

		//Configurare Ospatari
		private void toolStripMenuItem_Ospatari_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();
			var F = new BaseLine.Forms.Form_ConfigurareOspatari();
			F.ShowDialog(this);
			F.Dispose();
		}

		//Administrare baze de date
		private void toolStripMenuItem_AdministrareBazaDeDate_Click(object sender, EventArgs e)
		{
			var F = new BaseLine.Forms.Form_SalvareRestaurare(false);
			F.ShowDialog(this);
			F.Dispose();
		}

		//Manual de utilizare-------------
		private void toolStripMenuItem_ManualDeUtilizare_Click(object sender, EventArgs e)
		{
			// Uses the help namespace that Form_MAIN_Shown assigned at startup.
			Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TableOfContents);
		}

		//Asistenta remote
		private void toolStripMenuItem_AsistentaRemote_Click(object sender, EventArgs e)
		{
			ControlLibrary2015.Functions.StartFirstRemoteAppFound();
		}

		//Link Despre-------------
		private void toolStripMenuItem_Despre_Click(object sender, EventArgs e)
		{
			// The About dialog gets a 120x120 logo rendered from an embedded SVG, using the
			// default button fill color.
			var F = new Form_Despre(
				new SVGImage()
				{
					SVGPath = "MarketLine.Resources.SVG.logo.svg",
					FillColor = ControlLibrary2015.DESIGN.DEFAULT_VALUES.DefaultButtonLook.SVGImage.FillColor
				}.GetImage(120, 120));
			F.ShowDialog(this);
			F.Dispose();
		}

		private void toolStripMenuItem_ActualizareProgram_Click(object sender, EventArgs e)
		{
			globalShare.ShowUpdates(this);
		}
		#endregion

		private void Form_MAIN_FormClosing(object sender, FormClosingEventArgs e)
		{
			// While any MDI child is open, a user close is cancelled and only the first child is
			// asked to close, so each close attempt closes one child. Closes for other reasons,
			// such as Application.Exit, go straight to the else branch.
			if (this.MdiChildren.Count() > 0 && e.CloseReason == CloseReason.UserClosing)
			{
				// A sell window is closed by clicking its own exit button, so its exit handling
				// runs instead of a plain Close.
				if (this.MdiChildren[0] is Form_MarketSell)
					(this.MdiChildren[0] as Form_MarketSell).vistaButton_Iesire.PerformClick();
				else
					this.MdiChildren[0].Close();

				e.Cancel = true;
			}
			else
			{
				// Size is stored only when the close goes ahead; when the window is maximized,
				// this records the maximized size.
				BaseLine.Properties.Settings.Default.LastSize = this.Size;
				BaseLine.Properties.Settings.Default.Save();
			}
		}

		#region Meniul Fisiere
		private void toolStripMenuItem_Vanzari_Click(object sender, EventArgs e)
		{
			if (BaseLine.Classes.ConfigGlobal.Load() == false)
			{
				ControlLibrary2015.Forms.Form_MessageBox.Show("Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul.", ESVGImage.Exclamation);
				return;
			}
			// The sales list opens as an MDI child and is maximized after Show; the vouchers
			// window further down is left in normal state instead.
			var F = new BaseLine.Forms.Form_Vanzari()
			{
				MdiParent = this
			};
			F.Show();
			F.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		}

		private void toolStripMenuItem_SituatieVanzari_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();
			MarketLine.Forms.Form_SituatieVanzari F = new MarketLine.Forms.Form_SituatieVanzari()
			{
				MdiParent = this
			};
			F.Show();
			F.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		}

		private void toolStripMenuItem_Grupe_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();
			var F = new BaseLine.Forms.Form_Grupe()
			{
				MdiParent = this
			};
			F.Show();
		}
		#endregion

		/// <summary>
		/// Visibility is worked out again each time the menu opens. The cash register item and its
		/// separator are hidden only when the register can do none of the three operations, so one
		/// allowed operation is enough to show them.
		/// </summary>
		private void toolStripMenuItem_Operatii_DropDownOpening(object sender, EventArgs e)
		{
			if (globalShare.CasaMarcat.PoateIntroduceSume == false && globalShare.CasaMarcat.PoateScoateSume == false && globalShare.CasaMarcat.PoateTipariRaportZ == false)
			{
				toolStripSeparator2.Visible = false;
				toolStripMenuItem_CasaDeMarcat.Visible = false;
			}
			else
			{
				toolStripSeparator2.Visible = true;
				toolStripMenuItem_CasaDeMarcat.Visible = true;
			}

			// Self service starts hidden from the designer and is made visible here only under
			// Visual Studio; nothing in this form hides it again.
			if (ControlLibrary2015.Functions.RunFromVisualStudio)
				toolStripMenuItem_SelfService.Visible = true;
		}

		private void toolStripMenuItem_CasaDeMarcat_Click(object sender, EventArgs e)
		{
			var F = new BaseLine.Forms.Form_OperatiiCasaMarcat();
			F.ShowDialog(this);
			F.Dispose();
		}

		private void toolStripMenuItem_Tichete_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();
			var F = new BaseLine.Forms.Form_ConfigurareBonuriValorice()
			{
				MdiParent = this
			};
			F.Show();
			F.WindowState = FormWindowState.Normal;
		}

		private void toolStripMenuItem_ConfigurareRapoarte_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();
			var F = new BaseLine.Forms.Form_ConfigurareRapoarte();
			F.ShowDialog(this);
			F.Dispose();
		}

		private void toolStripMenuItemCustomText_Articole_Click(object sender, EventArgs e)
		{
			var F = new BaseLine.Forms.Form_Articole()
			{
				MdiParent = this
			};
			F.Show();
			F.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		}

		private void toolStripMenuItem_SelfService_Click(object sender, EventArgs e)
		{
			globalShare.EnsureServerConnection();

			if (BaseLine.Classes.ConfigGlobal.Load() == false)
			{
				ControlLibrary2015.Forms.Form_MessageBox.Show("Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul.", ESVGImage.Exclamation);
				return;
			}

			global.StartSelfService();
		}

		private void mainMenuStrip_VisibleChanged(object sender, EventArgs e)
		{
			Hide3DBorder();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container's components before the base form disposes itself
			// and its controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_MAIN));
			mainMenuStrip = new System.Windows.Forms.MenuStrip();
			toolStripMenuItem_Fisiere = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Grupe = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Articole = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Operatii = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Vanzari = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_ModMagazin = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem_CasaDeMarcat = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_SelfService = new ControlLibrary2015.Menus.ToolStripMenuItemCustomText();
			toolStripMenuItem_Rapoarte = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_SituatieVanzari = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Administrare = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_ConfigurareProgram = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_ConfigurareRapoarte = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Ospatari = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Tichete = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem_SalvareRestaurare = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_Ajutor = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_ManualDeUtilizare = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_AsistentaRemote = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem_ActualizareProgram = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem_Despre = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripButton_Exit = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripLabel1 = new ControlLibrary2015.ToolStripCustomItems.ToolStripLabel();
			toolStripButton_LogOff = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripLabel2 = new ControlLibrary2015.ToolStripCustomItems.ToolStripLabel();
			toolStripButton_VirtualKeyboard = new BaseLine.Classes.Drepturi.ToolStripMenuItemEx();
			toolStripMenuItem_User = new ControlLibrary2015.ToolStripCustomItems.ToolStripLabel();
			helpProvider = new System.Windows.Forms.HelpProvider();
			mainMenuStrip.SuspendLayout();
			SuspendLayout();
			// 
			// mainMenuStrip
			// 
			mainMenuStrip.BackColor = Color.White;
			mainMenuStrip.GripMargin = new System.Windows.Forms.Padding(0);
			mainMenuStrip.Items.AddRange(new ToolStripItem[] { toolStripMenuItem_Fisiere, toolStripMenuItem_Operatii, toolStripMenuItem_Rapoarte, toolStripMenuItem_Administrare, toolStripMenuItem_Ajutor, toolStripButton_Exit, toolStripLabel1, toolStripButton_LogOff, toolStripLabel2, toolStripButton_VirtualKeyboard, toolStripMenuItem_User });
			mainMenuStrip.Location = new Point(0, 0);
			mainMenuStrip.Name = "mainMenuStrip";
			mainMenuStrip.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
			mainMenuStrip.Size = new Size(1008, 52);
			mainMenuStrip.TabIndex = 0;
			mainMenuStrip.Text = "menuStrip1";
			mainMenuStrip.VisibleChanged += mainMenuStrip_VisibleChanged;
			// 
			// toolStripMenuItem_Fisiere
			// 
			toolStripMenuItem_Fisiere.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem_Grupe, toolStripMenuItem_Articole });
			toolStripMenuItem_Fisiere.Image = (Image)resources.GetObject("toolStripMenuItem_Fisiere.Image");
			toolStripMenuItem_Fisiere.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Fisiere.Name = "toolStripMenuItem_Fisiere";
			toolStripMenuItem_Fisiere.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Fisiere.Size = new Size(84, 48);
			toolStripMenuItem_Fisiere.SVGImage.SVGPath = "MarketLine.Resources.SVG._1_0___Fisiere.svg";
			toolStripMenuItem_Fisiere.Text = "Fisiere";
			// 
			// toolStripMenuItem_Grupe
			// 
			toolStripMenuItem_Grupe.Image = (Image)resources.GetObject("toolStripMenuItem_Grupe.Image");
			toolStripMenuItem_Grupe.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Grupe.Name = "toolStripMenuItem_Grupe";
			toolStripMenuItem_Grupe.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Grupe.Size = new Size(131, 38);
			toolStripMenuItem_Grupe.SVGImage.SVGPath = "MarketLine.Resources.SVG._1_8___Grupe_v2.svg";
			toolStripMenuItem_Grupe.Text = "Grupe";
			toolStripMenuItem_Grupe.Click += toolStripMenuItem_Grupe_Click;
			// 
			// toolStripMenuItem_Articole
			// 
			toolStripMenuItem_Articole.Image = (Image)resources.GetObject("toolStripMenuItem_Articole.Image");
			toolStripMenuItem_Articole.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Articole.Name = "toolStripMenuItem_Articole";
			toolStripMenuItem_Articole.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Articole.Size = new Size(131, 38);
			toolStripMenuItem_Articole.SVGImage.SVGPath = "MarketLine.Resources.SVG.articole.svg";
			toolStripMenuItem_Articole.Text = "Articole";
			toolStripMenuItem_Articole.Click += toolStripMenuItemCustomText_Articole_Click;
			// 
			// toolStripMenuItem_Operatii
			// 
			toolStripMenuItem_Operatii.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem_Vanzari, toolStripMenuItem_ModMagazin, toolStripSeparator2, toolStripMenuItem_CasaDeMarcat, toolStripMenuItem_SelfService });
			toolStripMenuItem_Operatii.Image = (Image)resources.GetObject("toolStripMenuItem_Operatii.Image");
			toolStripMenuItem_Operatii.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Operatii.Name = "toolStripMenuItem_Operatii";
			toolStripMenuItem_Operatii.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Operatii.Size = new Size(93, 48);
			toolStripMenuItem_Operatii.SVGImage.SVGPath = "MarketLine.Resources.SVG._2_0___Operatii.svg";
			toolStripMenuItem_Operatii.Text = "Operatii";
			toolStripMenuItem_Operatii.DropDownOpening += toolStripMenuItem_Operatii_DropDownOpening;
			// 
			// toolStripMenuItem_Vanzari
			// 
			toolStripMenuItem_Vanzari.Image = (Image)resources.GetObject("toolStripMenuItem_Vanzari.Image");
			toolStripMenuItem_Vanzari.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Vanzari.Name = "toolStripMenuItem_Vanzari";
			toolStripMenuItem_Vanzari.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Vanzari.Size = new Size(214, 38);
			toolStripMenuItem_Vanzari.SVGImage.SVGPath = "MarketLine.Resources.SVG._2_1___Comenzi.svg";
			toolStripMenuItem_Vanzari.Text = "Vanzari";
			toolStripMenuItem_Vanzari.Click += toolStripMenuItem_Vanzari_Click;
			// 
			// toolStripMenuItem_ModMagazin
			// 
			toolStripMenuItem_ModMagazin.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
			toolStripMenuItem_ModMagazin.Image = (Image)resources.GetObject("toolStripMenuItem_ModMagazin.Image");
			toolStripMenuItem_ModMagazin.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_ModMagazin.Name = "toolStripMenuItem_ModMagazin";
			toolStripMenuItem_ModMagazin.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_ModMagazin.Size = new Size(214, 38);
			toolStripMenuItem_ModMagazin.SVGImage.SVGPath = "MarketLine.Resources.SVG.basket_v3.svg";
			toolStripMenuItem_ModMagazin.Text = "MOD MAGAZIN";
			toolStripMenuItem_ModMagazin.Click += toolStripMenuItem_ModMagazin_Click;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(211, 6);
			// 
			// toolStripMenuItem_CasaDeMarcat
			// 
			toolStripMenuItem_CasaDeMarcat.Image = (Image)resources.GetObject("toolStripMenuItem_CasaDeMarcat.Image");
			toolStripMenuItem_CasaDeMarcat.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_CasaDeMarcat.Name = "toolStripMenuItem_CasaDeMarcat";
			toolStripMenuItem_CasaDeMarcat.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_CasaDeMarcat.Size = new Size(214, 38);
			toolStripMenuItem_CasaDeMarcat.SVGImage.SVGPath = "MarketLine.Resources.SVG._2_6___Operatii_case_marcat.svg";
			toolStripMenuItem_CasaDeMarcat.Text = "Operatii casa de marcat";
			toolStripMenuItem_CasaDeMarcat.Click += toolStripMenuItem_CasaDeMarcat_Click;
			// 
			// toolStripMenuItem_SelfService
			// 
			toolStripMenuItem_SelfService.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
			toolStripMenuItem_SelfService.Name = "toolStripMenuItem_SelfService";
			toolStripMenuItem_SelfService.Size = new Size(214, 38);
			toolStripMenuItem_SelfService.SVGImage.FillColor = Color.FromArgb(3, 115, 161);
			toolStripMenuItem_SelfService.Text = "SELF SERVICE";
			toolStripMenuItem_SelfService.Visible = false;
			toolStripMenuItem_SelfService.Click += toolStripMenuItem_SelfService_Click;
			// 
			// toolStripMenuItem_Rapoarte
			// 
			toolStripMenuItem_Rapoarte.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem_SituatieVanzari });
			toolStripMenuItem_Rapoarte.Image = (Image)resources.GetObject("toolStripMenuItem_Rapoarte.Image");
			toolStripMenuItem_Rapoarte.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Rapoarte.Name = "toolStripMenuItem_Rapoarte";
			toolStripMenuItem_Rapoarte.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Rapoarte.Size = new Size(98, 48);
			toolStripMenuItem_Rapoarte.SVGImage.SVGPath = "MarketLine.Resources.SVG._3_0___Rapoarte.svg";
			toolStripMenuItem_Rapoarte.Text = "Rapoarte";
			// 
			// toolStripMenuItem_SituatieVanzari
			// 
			toolStripMenuItem_SituatieVanzari.Image = (Image)resources.GetObject("toolStripMenuItem_SituatieVanzari.Image");
			toolStripMenuItem_SituatieVanzari.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_SituatieVanzari.Name = "toolStripMenuItem_SituatieVanzari";
			toolStripMenuItem_SituatieVanzari.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_SituatieVanzari.Size = new Size(169, 38);
			toolStripMenuItem_SituatieVanzari.SVGImage.SVGPath = "MarketLine.Resources.SVG._3_1___Situatie_comenzi_v3.svg";
			toolStripMenuItem_SituatieVanzari.Text = "Situatie vanzari";
			toolStripMenuItem_SituatieVanzari.Click += toolStripMenuItem_SituatieVanzari_Click;
			// 
			// toolStripMenuItem_Administrare
			// 
			toolStripMenuItem_Administrare.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem_ConfigurareProgram, toolStripMenuItem_ConfigurareRapoarte, toolStripMenuItem_Ospatari, toolStripMenuItem_Tichete, toolStripSeparator1, toolStripMenuItem_SalvareRestaurare });
			toolStripMenuItem_Administrare.Image = (Image)resources.GetObject("toolStripMenuItem_Administrare.Image");
			toolStripMenuItem_Administrare.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Administrare.Name = "toolStripMenuItem_Administrare";
			toolStripMenuItem_Administrare.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_Administrare.Size = new Size(119, 48);
			toolStripMenuItem_Administrare.SVGImage.SVGPath = "MarketLine.Resources.SVG._4_0___Administrare.svg";
			toolStripMenuItem_Administrare.Text = "Administrare";
			// 
			// toolStripMenuItem_ConfigurareProgram
			// 
			toolStripMenuItem_ConfigurareProgram.Image = (Image)resources.GetObject("toolStripMenuItem_ConfigurareProgram.Image");
			toolStripMenuItem_ConfigurareProgram.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_ConfigurareProgram.Name = "toolStripMenuItem_ConfigurareProgram";
			toolStripMenuItem_ConfigurareProgram.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_ConfigurareProgram.Size = new Size(235, 38);
			toolStripMenuItem_ConfigurareProgram.SVGImage.SVGPath = "MarketLine.Resources.SVG._4_1___Configurare_program_v2.svg";
			toolStripMenuItem_ConfigurareProgram.Text = "Configurare program";
			toolStripMenuItem_ConfigurareProgram.Click += toolStripMenuItem_ConfigurareProgram_Click;
			// 
			// toolStripMenuItem_ConfigurareRapoarte
			// 
			toolStripMenuItem_ConfigurareRapoarte.Image = (Image)resources.GetObject("toolStripMenuItem_ConfigurareRapoarte.Image");
			toolStripMenuItem_ConfigurareRapoarte.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_ConfigurareRapoarte.Name = "toolStripMenuItem_ConfigurareRapoarte";
			toolStripMenuItem_ConfigurareRapoarte.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_ConfigurareRapoarte.Size = new Size(235, 38);
			toolStripMenuItem_ConfigurareRapoarte.SVGImage.SVGPath = "MarketLine.Resources.SVG._4_2___Configurare_rapoarte.svg";
			toolStripMenuItem_ConfigurareRapoarte.Text = "Configurare rapoarte";
			toolStripMenuItem_ConfigurareRapoarte.Click += toolStripMenuItem_ConfigurareRapoarte_Click;
			// 
			// toolStripMenuItem_Ospatari
			// 
			toolStripMenuItem_Ospatari.Image = (Image)resources.GetObject("toolStripMenuItem_Ospatari.Image");
			toolStripMenuItem_Ospatari.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Ospatari.Name = "toolStripMenuItem_Ospatari";
			toolStripMenuItem_Ospatari.Rights = new BaseLine.Classes.Drepturi.Rights();
			toolStripMenuItem_Ospatari.Size = new Size(235, 38);
			toolStripMenuItem_Ospatari.SVGImage.SVGPath = "MarketLine.Resources.SVG._4_3_Ospatari.svg";
			toolStripMenuItem_Ospatari.Text = "Configurare casieri";
			toolStripMenuItem_Ospatari.Click += toolStripMenuItem_Ospatari_Click;
			// 
			// toolStripMenuItem_Tichete
			// 
			toolStripMenuItem_Tichete.Image = (Image)resources.GetObject("toolStripMenuItem_Tichete.Image");
			toolStripMenuItem_Tichete.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Tichete.Name = "toolStripMenuItem_Tichete";
			toolStripMenuItem_Tichete.Rights = new BaseLine.Classes.Drepturi.Rights();
			toolStripMenuItem_Tichete.Size = new Size(235, 38);
			toolStripMenuItem_Tichete.SVGImage.SVGPath = "MarketLine.Resources.SVG._1_2___Bonuri_valorice.svg";
			toolStripMenuItem_Tichete.Text = "Configurare bonuri valorice";
			toolStripMenuItem_Tichete.Click += toolStripMenuItem_Tichete_Click;
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(232, 6);
			// 
			// toolStripMenuItem_SalvareRestaurare
			// 
			toolStripMenuItem_SalvareRestaurare.Image = (Image)resources.GetObject("toolStripMenuItem_SalvareRestaurare.Image");
			toolStripMenuItem_SalvareRestaurare.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_SalvareRestaurare.Name = "toolStripMenuItem_SalvareRestaurare";
			toolStripMenuItem_SalvareRestaurare.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_SalvareRestaurare.Size = new Size(235, 38);
			toolStripMenuItem_SalvareRestaurare.SVGImage.SVGPath = "MarketLine.Resources.SVG._4_4___Salvare_restaurare.svg";
			toolStripMenuItem_SalvareRestaurare.Text = "Intretinere BD";
			toolStripMenuItem_SalvareRestaurare.Click += toolStripMenuItem_AdministrareBazaDeDate_Click;
			// 
			// toolStripMenuItem_Ajutor
			// 
			toolStripMenuItem_Ajutor.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem_ManualDeUtilizare, toolStripMenuItem_AsistentaRemote, toolStripSeparator3, toolStripMenuItem_ActualizareProgram, toolStripSeparator5, toolStripMenuItem_Despre });
			toolStripMenuItem_Ajutor.Image = (Image)resources.GetObject("toolStripMenuItem_Ajutor.Image");
			toolStripMenuItem_Ajutor.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Ajutor.Name = "toolStripMenuItem_Ajutor";
			toolStripMenuItem_Ajutor.Rights = new BaseLine.Classes.Drepturi.Rights()
			{
				ShowAcces = false,
				ShowAMS = false
			};
			toolStripMenuItem_Ajutor.Size = new Size(84, 48);
			toolStripMenuItem_Ajutor.SVGImage.SVGPath = "MarketLine.Resources.SVG._5_0_Ajutor.svg";
			toolStripMenuItem_Ajutor.Text = "Ajutor";
			// 
			// toolStripMenuItem_ManualDeUtilizare
			// 
			toolStripMenuItem_ManualDeUtilizare.Image = (Image)resources.GetObject("toolStripMenuItem_ManualDeUtilizare.Image");
			toolStripMenuItem_ManualDeUtilizare.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_ManualDeUtilizare.Name = "toolStripMenuItem_ManualDeUtilizare";
			toolStripMenuItem_ManualDeUtilizare.Rights = new BaseLine.Classes.Drepturi.Rights()
			{
				ShowAcces = false,
				ShowAMS = false
			};
			toolStripMenuItem_ManualDeUtilizare.Size = new Size(197, 38);
			toolStripMenuItem_ManualDeUtilizare.SVGImage.SVGPath = "MarketLine.Resources.SVG._5_1_Manual_de_utilizare_v2.svg";
			toolStripMenuItem_ManualDeUtilizare.Text = "Manual de utilizare";
			toolStripMenuItem_ManualDeUtilizare.Click += toolStripMenuItem_ManualDeUtilizare_Click;
			// 
			// toolStripMenuItem_AsistentaRemote
			// 
			toolStripMenuItem_AsistentaRemote.Image = (Image)resources.GetObject("toolStripMenuItem_AsistentaRemote.Image");
			toolStripMenuItem_AsistentaRemote.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_AsistentaRemote.Name = "toolStripMenuItem_AsistentaRemote";
			toolStripMenuItem_AsistentaRemote.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_AsistentaRemote.Size = new Size(197, 38);
			toolStripMenuItem_AsistentaRemote.SVGImage.SVGPath = "MarketLine.Resources.SVG._5_2_Asistenta_remote.svg";
			toolStripMenuItem_AsistentaRemote.Text = "Asistenta remote";
			toolStripMenuItem_AsistentaRemote.Click += toolStripMenuItem_AsistentaRemote_Click;
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(194, 6);
			// 
			// toolStripMenuItem_ActualizareProgram
			// 
			toolStripMenuItem_ActualizareProgram.Image = (Image)resources.GetObject("toolStripMenuItem_ActualizareProgram.Image");
			toolStripMenuItem_ActualizareProgram.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_ActualizareProgram.Name = "toolStripMenuItem_ActualizareProgram";
			toolStripMenuItem_ActualizareProgram.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripMenuItem_ActualizareProgram.Size = new Size(197, 38);
			toolStripMenuItem_ActualizareProgram.SVGImage.SVGPath = "MarketLine.Resources.SVG._5_3_Actualizare_program.svg";
			toolStripMenuItem_ActualizareProgram.Text = "Actualizare program";
			toolStripMenuItem_ActualizareProgram.Click += toolStripMenuItem_ActualizareProgram_Click;
			// 
			// toolStripSeparator5
			// 
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new Size(194, 6);
			// 
			// toolStripMenuItem_Despre
			// 
			toolStripMenuItem_Despre.Image = (Image)resources.GetObject("toolStripMenuItem_Despre.Image");
			toolStripMenuItem_Despre.ImageScaling = ToolStripItemImageScaling.None;
			toolStripMenuItem_Despre.Name = "toolStripMenuItem_Despre";
			toolStripMenuItem_Despre.Rights = new BaseLine.Classes.Drepturi.Rights()
			{
				ShowAcces = false,
				ShowAMS = false
			};
			toolStripMenuItem_Despre.Size = new Size(197, 38);
			toolStripMenuItem_Despre.SVGImage.SVGPath = "MarketLine.Resources.SVG._5_4_Despre.svg";
			toolStripMenuItem_Despre.Text = "Despre";
			toolStripMenuItem_Despre.Click += toolStripMenuItem_Despre_Click;
			// 
			// toolStripButton_Exit
			// 
			toolStripButton_Exit.Alignment = ToolStripItemAlignment.Right;
			toolStripButton_Exit.AutoSize = false;
			toolStripButton_Exit.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButton_Exit.Image = (Image)resources.GetObject("toolStripButton_Exit.Image");
			toolStripButton_Exit.ImageScaling = ToolStripItemImageScaling.None;
			toolStripButton_Exit.ImageTransparentColor = Color.Magenta;
			toolStripButton_Exit.Name = "toolStripButton_Exit";
			toolStripButton_Exit.Rights = new BaseLine.Classes.Drepturi.Rights() { ShowAMS = false };
			toolStripButton_Exit.Size = new Size(48, 48);
			toolStripButton_Exit.SVGImage.ImageSize = new Size(24, 24);
			toolStripButton_Exit.SVGImage.SVGPath = "MarketLine.Resources.SVG.exit_v2.svg";
			toolStripButton_Exit.Text = "Iesire";
			toolStripButton_Exit.Click += toolStripButton_Exit_Click;
			// 
			// toolStripLabel1
			// 
			toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
			toolStripLabel1.AutoSize = false;
			toolStripLabel1.Enabled = false;
			toolStripLabel1.Name = "toolStripLabel1";
			toolStripLabel1.Size = new Size(5, 36);
			toolStripLabel1.Text = " ";
			// 
			// toolStripButton_LogOff
			// 
			toolStripButton_LogOff.Alignment = ToolStripItemAlignment.Right;
			toolStripButton_LogOff.AutoSize = false;
			toolStripButton_LogOff.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButton_LogOff.Image = (Image)resources.GetObject("toolStripButton_LogOff.Image");
			toolStripButton_LogOff.ImageScaling = ToolStripItemImageScaling.None;
			toolStripButton_LogOff.ImageTransparentColor = Color.Magenta;
			toolStripButton_LogOff.Name = "toolStripButton_LogOff";
			toolStripButton_LogOff.Rights = new BaseLine.Classes.Drepturi.Rights()
			{
				Show = false,
				ShowAcces = false,
				ShowAMS = false
			};
			toolStripButton_LogOff.Size = new Size(48, 48);
			toolStripButton_LogOff.SVGImage.ImageSize = new Size(24, 24);
			toolStripButton_LogOff.SVGImage.SVGPath = "MarketLine.Resources.SVG.key.svg";
			toolStripButton_LogOff.Text = "Log-off";
			toolStripButton_LogOff.Click += toolStripButton_LogOff_Click;
			// 
			// toolStripLabel2
			// 
			toolStripLabel2.Alignment = ToolStripItemAlignment.Right;
			toolStripLabel2.AutoSize = false;
			toolStripLabel2.Enabled = false;
			toolStripLabel2.Name = "toolStripLabel2";
			toolStripLabel2.Size = new Size(5, 36);
			toolStripLabel2.Text = " ";
			// 
			// toolStripButton_VirtualKeyboard
			// 
			toolStripButton_VirtualKeyboard.Alignment = ToolStripItemAlignment.Right;
			toolStripButton_VirtualKeyboard.AutoSize = false;
			toolStripButton_VirtualKeyboard.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButton_VirtualKeyboard.Image = (Image)resources.GetObject("toolStripButton_VirtualKeyboard.Image");
			toolStripButton_VirtualKeyboard.ImageScaling = ToolStripItemImageScaling.None;
			toolStripButton_VirtualKeyboard.ImageTransparentColor = Color.Magenta;
			toolStripButton_VirtualKeyboard.Name = "toolStripButton_VirtualKeyboard";
			toolStripButton_VirtualKeyboard.Rights = new BaseLine.Classes.Drepturi.Rights() { Show = false };
			toolStripButton_VirtualKeyboard.Size = new Size(48, 48);
			toolStripButton_VirtualKeyboard.SVGImage.ImageSize = new Size(24, 24);
			toolStripButton_VirtualKeyboard.SVGImage.SVGPath = "MarketLine.Resources.SVG._7_1_Toolbar_Keyboard.svg";
			toolStripButton_VirtualKeyboard.Text = "Tastatura";
			toolStripButton_VirtualKeyboard.Click += toolStripButton_VirtualKeyboard_Click;
			// 
			// toolStripMenuItem_User
			// 
			toolStripMenuItem_User.Alignment = ToolStripItemAlignment.Right;
			toolStripMenuItem_User.Name = "toolStripMenuItem_User";
			toolStripMenuItem_User.Size = new Size(46, 45);
			toolStripMenuItem_User.Text = "ADMIN";
			// 
			// Form_MAIN
			// 
			AutoScaleDimensions = new SizeF(6F, 14F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackgroundImageLayout = ImageLayout.Stretch;
			ClientSize = new Size(1008, 729);
			ControlBox = false;
			Controls.Add(mainMenuStrip);
			DoubleBuffered = true;
			helpProvider.SetHelpKeyword(this, "40");
			helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
			Icon = (Icon)resources.GetObject("$this.Icon");
			IsMdiContainer = true;
			MainMenuStrip = mainMenuStrip;
			Name = "Form_MAIN";
			helpProvider.SetShowHelp(this, true);
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "MarketLine";
			FormClosing += Form_MAIN_FormClosing;
			Shown += Form_MAIN_Shown;
			mainMenuStrip.ResumeLayout(false);
			mainMenuStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
