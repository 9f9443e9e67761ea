/*
 * UI tests that open each menu form, press its buttons and then read the results back from the
 * fixture's Firebird database or from the program's static state. Raspunde runs a button click on
 * the UI thread while a timer answers the message boxes it opens. Valoare reads one value with its
 * own connection, and RandNou adds a grid row and returns its bound DataRow so a test can fill in
 * columns directly. Tests that change static settings, the current cash register or temporary
 * files put them back or delete them in finally blocks.
 */
using BaseLine.Classes;
using BaseLine.Forms;
using CashRegisters.Classes.Case;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Tests.BaseLine;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program's settings and its database server are static: test classes that set them must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MarketLine.Tests.Menu
{
	/// <summary>The main menu's forms, each run through its own buttons on a database of its own.</summary>
	public class MenuTests : IClassFixture<BaseLineDatabase>
	{
		/// <summary>
		/// xUnit builds one fixture for the whole class, so rows inserted by one test are still
		/// there for the others; each test uses its own codes (G1, G2, G9) to keep them apart.
		/// </summary>
		private readonly BaseLineDatabase _db;

		public MenuTests(BaseLineDatabase db)
		{
			_db = db;
			// These settings are static, and xUnit makes a new instance of the class for every
			// test, so they are set again before each test.
			global::BaseLine.Properties.Settings.Default.DatabasePath = db.Path;
			globalShare.FbServer = null;
		}

		/// <summary>Runs the action, answering each message box it shows with its first button (OK, Yes); gives their texts.</summary>
		private static List<string> Raspunde(Action actiune)
		{
			var mesaje = new List<string>();
			// A Windows Forms timer ticks on the UI thread, so it keeps firing while a modal
			// message box started by the action runs its own message loop. If no box appears, the
			// list comes back empty, which is what Assert.Empty checks.
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					// ToList takes a copy first, because clicking a box closes it and changes
					// Application.OpenForms during the loop.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" || f is ControlLibrary2015.Forms.Form_MessageBox).ToList())
					{
						// Two kinds of box are handled: for one the text comes from the first
						// Label of its first child control, for the other from its private
						// msgbox_text field, read by reflection.
						mesaje.Add(f is ControlLibrary2015.Forms.Form_MessageBox ? f.Controls[0].Controls.OfType<Label>().First().Text
							: (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
						f.AcceptButton.PerformClick();
					}
				};
				timer.Start();
				// The action runs synchronously on this thread, and the timer is disposed once it
				// returns.
				actiune();
			}
			return mesaje;
		}

		private object Valoare(string sql)
		{
			// Each query opens and disposes its own connection. ExecuteScalar returns the first
			// column of the first row.
			using (var connection = globalShare.GetDataConnectionServer())
				return new FbCommand(sql, connection).ExecuteScalar();
		}

		private static DataRow RandNou(Form_Tabel form)
		{
			form.button_Adauga.PerformClick();
			// The row added by Adauga becomes the grid's current row, and the DataRow behind it is
			// returned so its columns can be set without typing into cells.
			return ((DataRowView)form.dataGridView_Date.CurrentRow.DataBoundItem).Row;
		}

		[Fact]
		public void GrupeAddsChangesAndDeletesAGroup()
		{
			using (var form = new Form_Grupe())
			{
				form.Show();
				DataRow grupa = RandNou(form);
				grupa["COD"] = "G1";
				grupa["DENUMIRE"] = "Bauturi";
				Assert.Empty(Raspunde(form.button_Salveaza.PerformClick));
				Assert.Equal("Bauturi", Valoare("SELECT denumire FROM articole_grupe WHERE cod='G1'"));

				// The same row is saved again under code G1, so the second save must update the
				// stored name rather than insert a new row.
				grupa["DENUMIRE"] = "Racoritoare";
				form.button_Salveaza.PerformClick();
				Assert.Equal("Racoritoare", Valoare("SELECT denumire FROM articole_grupe WHERE cod='G1'"));

				// Sterge deletes the current row, and the deletion reaches the database only
				// through the following save.
				form.button_Sterge.PerformClick();
				form.button_Salveaza.PerformClick();
				Assert.Equal(0, Convert.ToInt32(Valoare("SELECT COUNT(*) FROM articole_grupe WHERE cod='G1'")));
			}
		}

		[Fact]
		public void ArticoleAddsAnArticleInAGroupWithItsPriceWithoutVat()
		{
			// The group is inserted directly so that it shows up in the group list of the article
			// grid.
			_db.Execute("INSERT INTO articole_grupe (cod, denumire) VALUES ('G2', 'Apa')");
			using (var form = new Form_Articole())
			{
				form.Show();
				DataRow articol = RandNou(form);
				articol["COD"] = "A1";
				articol["DENUMIRE"] = "Apa plata";
				// the group is chosen by its name in the grid's list, as a user does
				var grila = form.dataGridView_Date;
				grila.CurrentCell = grila.CurrentRow.Cells["COD_GRUPA"];
				// Index 1 is expected to be the group G2; the assertion on FormattedValue checks
				// that the name "Apa" is shown.
				grila.BeginEdit(true);
				((ComboBox)grila.EditingControl).SelectedIndex = 1;
				grila.EndEdit();
				Assert.Equal("Apa", grila.CurrentCell.FormattedValue);
				// Worked example: a price of 11.9 including 19% VAT is 11.9 / 1.19 = 10 without
				// VAT, which is the stored pret the final query expects.
				articol["TVA"] = 19;
				articol["PRET_TVA"] = 11.9m;
				Assert.Empty(Raspunde(form.button_Salveaza.PerformClick));
			}
			Assert.Equal(10m, Valoare("SELECT pret FROM articole WHERE cod='A1' AND cod_grupa='G2'"));
		}

		[Fact]
		public void VanzariShowsTheReceiptsOfThePeriodWithTheLinesOfTheOneSelected()
		{
			// Receipt 101 is dated today at 10:00 and receipt 102 two days earlier. When the form
			// opens, only 101 is in the period, and its two lines are shown because it is the
			// selected receipt.
			_db.Execute("INSERT INTO comenzi (id, nr_comanda, data_comanda, total, stare_comanda, cod_ospatar) VALUES (101, 1, @p0, 15, 'I', 1)", DateTime.Today.AddHours(10));
			_db.Execute("INSERT INTO comenzi (id, nr_comanda, data_comanda, total, stare_comanda, cod_ospatar) VALUES (102, 2, @p0, 20, 'I', 1)", DateTime.Today.AddDays(-2));
			_db.Execute("INSERT INTO comenzi_detalii (id, id_comanda, denumire_articol, cantitate, total) VALUES (201, 101, 'Paine', 1, 5)");
			_db.Execute("INSERT INTO comenzi_detalii (id, id_comanda, denumire_articol, cantitate, total) VALUES (202, 101, 'Lapte', 2, 10)");
			_db.Execute("INSERT INTO comenzi_detalii (id, id_comanda, denumire_articol, cantitate, total) VALUES (203, 102, 'Oua', 1, 20)");
			using (var form = new Form_Vanzari())
			{
				form.Show();
				Assert.Equal(new[] { 101 }, form.dataGridView_Bonuri.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["ID"].Value));
				// Trim removes any padding stored with the article names.
				Assert.Equal(new[] { "Paine", "Lapte" }, form.dataGridView_Detalii.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DENUMIRE_ARTICOL"].Value.ToString().Trim()));

				// Moving the start date back two days and pressing Afiseaza reloads the list, so
				// both receipts show.
				form.dateTimePicker_DataInceput.Value = DateTime.Today.AddDays(-2);
				form.button_Afiseaza.PerformClick();
				Assert.Equal(2, form.dataGridView_Bonuri.Rows.Count);
			}
		}

		[Fact]
		public void OspatariAddsAnOperatorWhoLogsInWithHisRights()
		{
			using (var form = new Form_ConfigurareOspatari())
			{
				form.Show();
				DataRow ospatar = RandNou(form);
				ospatar["NUME"] = "Ion Popescu";
				ospatar["USERNAME"] = "ion";
				ospatar["PAROLA"] = "123";
				// The right is found in the list by its enum name and checked.
				form.checkedListBox_Drepturi.SetItemChecked(form.checkedListBox_Drepturi.Items.IndexOf(nameof(EActionRights.Acces_ecran_vanzare)), true);
				Assert.Empty(Raspunde(form.button_Salveaza.PerformClick));
				// The operator code is filled in on save; the test expects it to be 2.
				Assert.Equal(2, ospatar["COD"]);
			}
			// The log-in runs after the form is closed, so it reads the operator and rights that
			// were saved to the database.
			User user = User.LogIn("ion", "123", out _);
			Assert.Equal("Ion Popescu", user.Denumire);
			Assert.Equal(TipUser.User, user.Tip);
			Assert.True(user.ActionRights[EActionRights.Acces_ecran_vanzare]);
		}

		[Fact]
		public void OperatiiCasaMarcatSendsTheReportsAndSumsToTheRegisterInUse()
		{
			// A unique directory per run keeps report files from earlier runs from satisfying the
			// assertions.
			string cale = "/tmp/marketline_casa_" + Guid.NewGuid().ToString("N");
			BaseCashRegister casa = globalShare.CasaMarcat;
			Directory.CreateDirectory(cale);
			try
			{
				// The register is picked by its class name, and its Cale is set to the temporary
				// directory, where the tested operations write their files.
				globalShare.CasaMarcat = BaseCashRegister.CashRegisters.First(c => c.ClassName == "Sam4sPrinter");
				globalShare.CasaMarcat.Cale = cale;
				using (var form = new Form_OperatiiCasaMarcat())
				{
					form.Show();
					Assert.Equal(new[] { "Operatia a fost trimisa la casa de marcat." }, Raspunde(form.button_RaportX.PerformClick));
					Assert.Contains("X^", File.ReadAllText(Path.Combine(cale, "X.txt")));

					// A sum of zero is refused with a message.
					form.txt_Suma.Text = "0";
					Assert.Equal(new[] { "Introduceti o suma mai mare decat zero." }, Raspunde(form.button_IntroduSuma.PerformClick));
					// Worked example: 12.50 is written as I^1250, the amount in hundredths.
					form.txt_Suma.Text = "12.50";
					form.txt_Explicatie.Text = "Fond";
					Raspunde(form.button_IntroduSuma.PerformClick);
					Assert.Contains("I^1250", File.ReadAllText(Path.Combine(cale, "cashin.txt")));
				}
			}
			finally
			{
				globalShare.CasaMarcat = casa;
				Directory.Delete(cale, true);
			}
		}

		[Fact]
		public void ConfigurareSavesTheCashRegisterThatTheNextStartReadsBack()
		{
			var setari = global::BaseLine.Properties.Settings.Default;
			string casaAnterioara = setari.CasaMarcat, cale = "/tmp/marketline_casa_" + Guid.NewGuid().ToString("N");
			// A register with more than one model is required so that cbo_Model has an index 1.
			BaseCashRegister casa = BaseCashRegister.CashRegisters.First(c => c.UseModel && c.ModeleCasa.Count > 1);
			try
			{
				using (var form = new Form_Configurare())
				{
					form.Show();
					form.cbo_CasaMarcat.SelectedItem = casa.Nume;
					form.cbo_Model.SelectedIndex = 1;
					form.txt_Cale.Text = cale;
					var plati = form.dataGridView_ModalitatiPlata;
					// The payment row's Indice cell is edited through its editing control, the way
					// a user types it, and committed with EndEdit.
					plati.CurrentCell = plati.Rows[0].Cells["Indice"];
					plati.BeginEdit(true);
					plati.EditingControl.Text = "7";
					plati.EndEdit();
					form.button_Salveaza.PerformClick();
				}
				// Saving must make the chosen register object current at once, not a copy.
				Assert.Same(casa, globalShare.CasaMarcat);

				// Reloading the register settings and resetting globalShare repeats what a new
				// start does, so the assertions read the saved values rather than the in-memory
				// ones.
				BaseCashRegister.LoadSettings();
				globalShare.ResetSetari();
				Assert.Equal(casa.Nume, globalShare.CasaMarcat.Nume);
				Assert.Equal(cale, globalShare.CasaMarcat.Cale);
				Assert.Equal(casa.ModeleCasa[1].CodModel, globalShare.CasaMarcat.CodModel);
				Assert.Equal("7", globalShare.CasaMarcat.BindingListModalitatiPlata[0].Indice);
			}
			finally
			{
				// The previous register setting is saved back so later tests and starts do not
				// read the test's register.
				setari.CasaMarcat = casaAnterioara;
				setari.Save();
				globalShare.ResetSetari();
			}
		}

		[Fact]
		public void BonuriValoriceKeepsTheVoucherValuesEntered()
		{
			try
			{
				using (var form = new Form_ConfigurareBonuriValorice())
				{
					form.Show();
					RandNou(form)["VALOARE"] = 15m;
					RandNou(form)["VALOARE"] = 10m;
					form.button_Salveaza.PerformClick();
					// The test expects only 10 to remain, so after the first save row 1 must be
					// the one holding 15.
					form.dataGridView_Date.CurrentCell = form.dataGridView_Date.Rows[1].Cells[0];
					form.button_Sterge.PerformClick();
					form.button_Salveaza.PerformClick();
				}
				Assert.Equal(new[] { 10m }, globalShare.ValoriTichete);
			}
			finally
			{
				// ValoriTichete is static and is emptied for the other tests.
				globalShare.ValoriTichete = new List<decimal>();
			}
		}

		[Fact]
		public void SalvareRestaurareBringsBackTheDatabaseAsItWasSaved()
		{
			string fisier = "/tmp/marketline_test_" + Guid.NewGuid().ToString("N") + ".fbk";
			try
			{
				using (var form = new Form_SalvareRestaurare(false))
				{
					form.Show();
					form.txt_Fisier.Text = fisier;
					form.button_Salvare.PerformClick();
					Assert.Contains("succes", form.txt_Mesaje.Text);

					// This row is added after the backup was made, so the restore must remove it;
					// the final count of 0 proves the database was replaced.
					_db.Execute("INSERT INTO articole_grupe (cod, denumire) VALUES ('G9', 'Dupa salvare')");
					Raspunde(form.button_Restaurare.PerformClick);
					Assert.Contains("succes", form.txt_Mesaje.Text);
				}
				Assert.Equal(0, Convert.ToInt32(Valoare("SELECT COUNT(*) FROM articole_grupe WHERE cod='G9'")));
			}
			finally
			{
				// File.Delete does not throw when the backup was never created.
				File.Delete(fisier);
			}
		}

		[Fact]
		public void ActualizareProgramCopiesTheNewerSetupAndStartsTheUpdater()
		{
			string sursa = Path.Combine(Path.GetTempPath(), "marketline_update_" + Guid.NewGuid().ToString("N"));
			string setup = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Download", "SetupMarketLine.exe"));
			string produs = globalShare.ProductName, versiune = globalShare.VersiuneProgram;
			Directory.CreateDirectory(sursa);
			// The update source holds a copy of the setup program and a text file with its
			// version, which ShowUpdates compares with VersiuneProgram.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/Update/SetupMarketLine.exe"), Path.Combine(sursa, "SetupMarketLine.exe"));
			File.WriteAllText(Path.Combine(sursa, "SetupMarketLine.txt"), "2.1.0.0");
			// The old log is deleted so the wait below cannot pass on a log left by an earlier
			// run.
			File.Delete(setup + ".log");
			try
			{
				global::BaseLine.Properties.Settings.Default.CaleActualizari = sursa;
				globalShare.ProductName = "MarketLine";
				globalShare.VersiuneProgram = "2.1.0.0";
				// With equal versions, only the message saying the program is up to date appears.
				Assert.Contains("Aveti ultima versiune a programului (2.1.0.0).", Raspunde(() => globalShare.ShowUpdates(null)));

				globalShare.VersiuneProgram = "2.0.0.0";
				// With an older program version, the offer is answered Yes by Raspunde, which
				// starts the updater; the setup then writes its log.
				Assert.Equal(new[] { "Este disponibila versiunea 2.1.0.0. Actualizati programul acum?" }, Raspunde(() => globalShare.ShowUpdates(null)));
				// The loop waits up to 100 × 100 ms, about 10 seconds, for the log to appear.
				for (int i = 0; i < 100 && !File.Exists(setup + ".log"); i++)
					Thread.Sleep(100);
				Assert.Contains("SetupMarketLine.exe", File.ReadAllText(setup + ".log"));
			}
			finally
			{
				// The update path is set back to the relative stubs directory.
				global::BaseLine.Properties.Settings.Default.CaleActualizari = "../../../../stubs/Update";
				globalShare.ProductName = produs;
				globalShare.VersiuneProgram = versiune;
				Directory.Delete(sursa, true);
			}
		}
	}
}
