/*
 * Builds a three-tab settings dialog in code: the database server, the SAGA transfer data and the
 * cash register. Text fields are bound by setting name and write into Properties.Settings on every
 * change. Register fields write into the chosen BaseCashRegister object. Nothing is persisted
 * until Salveaza saves both and has globalShare read them again; closing any other way reloads
 * settings and registers from their files, dropping the edits held in memory. The helpers add to
 * whichever page Pagina created last, so fields must be added right after their page.
 */
using BaseLine.Classes;
using CashRegisters.Classes.Case;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
	/// <summary>
	/// Administrare / Configurare program: the database server, the company in SAGA with what the transfer uses, and the
	/// cash register (type, path, model, driver, payment and VAT indices). The register's settings are written with
	/// BaseCashRegister.SaveSettings, the rest with the program's settings, and both are read back at the next start.
	/// </summary>
	public class Form_Configurare : Form
	{
		/// <summary>
		/// This is the shared default settings instance, so edits made here are seen by the whole
		/// program until it is saved or reloaded.
		/// </summary>
		readonly Properties.Settings setari = Properties.Settings.Default;
		/// <summary>
		/// The shared register list is used, so path, model and driver changes land on the same
		/// objects that SaveSettings writes.
		/// </summary>
		readonly List<BaseCashRegister> caseMarcat = BaseCashRegister.CashRegisters;
		public ComboBox cbo_CasaMarcat, cbo_Model, cbo_Driver;
		public TextBox txt_Cale;
		public DataGridView dataGridView_ModalitatiPlata, dataGridView_CoteTVA;
		public Button button_Salveaza;
		/// <summary>
		/// The page being filled: set by Pagina and used by Rand and Buton.
		/// </summary>
		TableLayoutPanel pagina;

		public Form_Configurare()
		{
			Text = "Configurare program";
			Size = new Size(760, 600);
			StartPosition = FormStartPosition.CenterParent;
			var tabControl = new TabControl { Dock = DockStyle.Fill };
			Controls.Add(tabControl);

			tabControl.TabPages.Add(Pagina("Baza de date"));
			Camp("Server", nameof(setari.ServerName));
			Camp("Port", nameof(setari.ServerPort));
			Camp("Baza de date", nameof(setari.DatabasePath));

			tabControl.TabPages.Add(Pagina("Transfer date"));
			var txt_CaleFirma = Camp("Calea catre firma din SAGA", nameof(setari.CaleFirmaSaga));
			// The folder picker starts at the typed path and replaces it only when confirmed.
			Buton("...", () => { using (var fbd = new FolderBrowserDialog { SelectedPath = txt_CaleFirma.Text }) if (fbd.ShowDialog(this) == DialogResult.OK) txt_CaleFirma.Text = fbd.SelectedPath; });
			Camp("Serie facturi", nameof(setari.SerieFacturi));
			Camp("Serie bonuri", nameof(setari.SerieBonuri));
			Camp("Cod client implicit", nameof(setari.ClientImplicit));
			Camp("Cod gestiune implicita", nameof(setari.CodGestiuneImplicita));
			Camp("Denumire gestiune implicita", nameof(setari.DenumireGestiuneImplicita));
			Camp("Cont protocol", nameof(setari.ContProtocol));
			Camp("Plafon vanzare", nameof(setari.PlafonBF));

			tabControl.TabPages.Add(Pagina("Casa de marcat"));
			cbo_CasaMarcat = Lista("Casa de marcat");
			// With no setting name the path is not bound to the settings; it reaches the register
			// through the TextChanged handler below.
			txt_Cale = Camp("Cale", null);
			// The chosen path replaces the text, and the TextChanged handler then stores it in the
			// register's Cale.
			Buton("...", () => { if (CasaAleasa != null) txt_Cale.Text = CasaAleasa.AlegeCale(); });
			txt_Cale.TextChanged += (s, e) => { if (CasaAleasa != null) CasaAleasa.Cale = txt_Cale.Text; };
			cbo_Model = Lista("Model");
			cbo_Driver = Lista("Driver");
			dataGridView_ModalitatiPlata = Tabel("Modalitati de plata");
			dataGridView_CoteTVA = Tabel("Cote TVA");

			// The empty first entry stands for no register: selecting it makes CasaAleasa null and
			// disables the register fields.
			cbo_CasaMarcat.DataSource = new[] { "" }.Concat(caseMarcat.Select(c => c.Nume)).ToList();
			cbo_CasaMarcat.SelectedItem = setari.CasaMarcat;
			// The handler is attached after the initial selection, and AfiseazaCasa is called once
			// explicitly further down.
			cbo_CasaMarcat.SelectedIndexChanged += (s, e) => AfiseazaCasa();
			cbo_Model.SelectedIndexChanged += (s, e) =>
			{
				// The comparison keeps a rebinding from writing the same model back; only a
				// different code changes the register and reloads its drivers.
				if (CasaAleasa != null && cbo_Model.SelectedValue is string cod && cod != CasaAleasa.CodModel)
				{
					CasaAleasa.CodModel = cod;
					// Once the model is set, the driver list is taken again from the register and
					// the index grids are rebound.
					cbo_Driver.DataSource = CasaAleasa.DriverList.ToList();
					AfiseazaIndici();
				}
			};
			cbo_Driver.SelectedIndexChanged += (s, e) =>
			{
				// Only a driver different from the register's own is written, so rebinding the
				// list with the current driver changes nothing.
				if (CasaAleasa != null && cbo_Driver.SelectedItem is string driver && driver != CasaAleasa.Driver)
				{
					CasaAleasa.Driver = driver;
					AfiseazaIndici();
				}
			};
			AfiseazaCasa();

			var butoane = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
			var button_Renunta = new Button { Text = "Renunta", AutoSize = true, DialogResult = DialogResult.Cancel };
			button_Salveaza = new Button { Text = "Salveaza", AutoSize = true };
			button_Salveaza.Click += (s, e) => { Salveaza(); DialogResult = DialogResult.OK; };
			butoane.Controls.AddRange(new Control[] { button_Renunta, button_Salveaza });
			Controls.Add(butoane);
			CancelButton = button_Renunta;
		}

		/// <summary>
		/// Looked up by name each time, so it follows the combo; the empty entry or no selection
		/// gives null.
		/// </summary>
		BaseCashRegister CasaAleasa => caseMarcat.FirstOrDefault(c => c.Nume == cbo_CasaMarcat.SelectedItem as string);

		void AfiseazaCasa()
		{
			var casa = CasaAleasa;
			txt_Cale.Text = casa?.Cale ?? "";
			// A single flag enables or disables the path, model and driver fields together.
			txt_Cale.Enabled = cbo_Model.Enabled = cbo_Driver.Enabled = casa != null;
			if (casa == null)
			{
				cbo_Model.DataSource = cbo_Driver.DataSource = dataGridView_ModalitatiPlata.DataSource = dataGridView_CoteTVA.DataSource = null;
				return;
			}
			cbo_Model.DisplayMember = nameof(ModelCasa.DenumireModel);
			cbo_Model.ValueMember = nameof(ModelCasa.CodModel);
			// A register without models gets no model list, and the model combo stays empty.
			cbo_Model.DataSource = casa.UseModel ? casa.ModeleCasa.ToList() : null;
			if (casa.UseModel) cbo_Model.SelectedValue = casa.ModelCasa.CodModel;
			// The driver is read before rebinding: setting DataSource selects the first item,
			// whose handler would write that item into casa.Driver, and the saved value is then
			// selected again.
			string driver = casa.Driver;
			cbo_Driver.DataSource = casa.DriverList.ToList();
			cbo_Driver.SelectedItem = driver;
			AfiseazaIndici();
		}

		/// <summary>The payment and VAT indices; a register makes new lists when its model or driver changes.</summary>
		void AfiseazaIndici()
		{
			// CasaAleasa is assumed non-null here; both callers reach this only with a register
			// chosen.
			dataGridView_ModalitatiPlata.DataSource = CasaAleasa.BindingListModalitatiPlata;
			dataGridView_CoteTVA.DataSource = CasaAleasa.BindingListCoteTVA;
		}

		/// <summary>Writes the settings and the cash registers' settings, then the program reads them again.</summary>
		public void Salveaza()
		{
			// Validate commits the control being edited, so its last TextChanged value is in the
			// settings before Save.
			Validate();
			// An empty string is stored when no register is selected.
			setari.CasaMarcat = cbo_CasaMarcat.SelectedItem as string ?? "";
			setari.Save();
			BaseCashRegister.SaveSettings(caseMarcat);
			globalShare.ResetSetari();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// What was not saved is dropped: the settings and the registers are read again from their files.
			if (DialogResult != DialogResult.OK)
			{
				setari.Reload();
				BaseCashRegister.LoadSettings();
			}
			base.OnFormClosed(e);
		}

		TabPage Pagina(string titlu)
		{
			// The three columns are label, field and an optional button.
			pagina = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };
			pagina.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			pagina.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			pagina.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			var tabPage = new TabPage(titlu);
			tabPage.Controls.Add(pagina);
			return tabPage;
		}

		T Rand<T>(string eticheta, T control) where T : Control
		{
			control.Dock = DockStyle.Fill;
			// RowCount is read before it is incremented, so the label and control share a row. The
			// first field goes to row 0, after which RowCount is 1.
			pagina.Controls.Add(new Label { Text = eticheta, AutoSize = true, Margin = new Padding(3, 6, 3, 0) }, 0, pagina.RowCount);
			pagina.Controls.Add(control, 1, pagina.RowCount++);
			return control;
		}

		TextBox Camp(string eticheta, string setare)
		{
			var textBox = Rand(eticheta, new TextBox());
			if (setare != null)
			{
				// The setting is read by name through the settings indexer.
				textBox.Text = setari[setare].ToString();
				// The text is converted to the setting's current type. For an integer port, "3050"
				// is stored as 3050, while "30a" throws FormatException and is ignored, so the
				// setting keeps the last value that parsed.
				textBox.TextChanged += (s, e) => { try { setari[setare] = Convert.ChangeType(textBox.Text, setari[setare].GetType()); } catch (FormatException) { } };
			}
			return textBox;
		}

		ComboBox Lista(string eticheta) => Rand(eticheta, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });

		DataGridView Tabel(string eticheta) => Rand(eticheta, new DataGridView { Height = 150, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });

		void Buton(string text, Action click)
		{
			var buton = new Button { Text = text, AutoSize = true };
			buton.Click += (s, e) => click();
			// RowCount - 1 is the row of the field added last, so the button sits in the third
			// column beside it.
			pagina.Controls.Add(buton, 2, pagina.RowCount - 1);
		}
	}
}
