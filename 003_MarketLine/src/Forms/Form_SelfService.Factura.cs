/*
 * Invoice and client handling for the self-service order form. The closed receipt row in
 * bs_Comenzi and its lines in ds_Data.COMENZI_DETALII are turned into a FacturaSAGA invoice.
 * PrepareRaportFactura then copies the same data into dtFacturi, dtFacturiGrupuri and
 * dtFacturiDetalii. AfiseazaFacturaComanda shows those tables either as a Crystal report or as a
 * custom print-preview report in panel_Rapoarte. The client is taken from bs_Clienti and written
 * both to the in-memory receipt row and to the comenzi table. Other handlers reopen past receipts,
 * add free-text articles to the order, and print whichever report viewer is in the first tab.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using BaseLine.Classes;
using BaseLine.Classes.Rapoarte;
using BaseLine.Classes.SAGA;
using BaseLine.CommonReports;
using BaseLine.DATABASES;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using CashRegisters;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.CrystalReports;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.TabControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
#endregion

namespace MarketLine.Forms
{
	#region Form SELF SERVICE

	/// <summary>
	/// Form SELF SERVICE
	/// </summary>
	public partial class Form_SelfService : Form
	{
		#region Events

		// events
		private void richTextBox_CautaClient_Enter(object sender, EventArgs e)
		{
			// Selecting the text first means the placeholder is removed and any real search text
			// is highlighted for overwriting as soon as the box gains focus.
			richTextBox_CautaClient.SelectAll();
			// The literal is the placeholder text; it is cleared so the user types into an empty
			// box, while real search text is kept.
			if (richTextBox_CautaClient.Text == "Cauta client")
			{
				richTextBox_CautaClient.Text = "";
			}
			richTextBox_CautaClient.Font = new Font(richTextBox_CautaClient.Font, FontStyle.Regular);
			richTextBox_CautaClient.ForeColor = Color.Black;
		}

		/// <summary>
		/// A click on an already focused box raises no Enter event, so the Enter handler is called
		/// directly to apply the same placeholder clearing and styling.
		/// </summary>
		private void richTextBox_CautaClient_MouseClick(object sender, MouseEventArgs e)
		{
			// simulez enter
			richTextBox_CautaClient_Enter(richTextBox_CautaClient, new EventArgs());
		}

		/// <summary>
		/// Restores the placeholder only when the box is left empty; italic light-grey styling
		/// marks it as a hint rather than a search term.
		/// </summary>
		private void richTextBox_CautaClient_Leave(object sender, EventArgs e)
		{
			if (richTextBox_CautaClient.Text == string.Empty)
			{
				richTextBox_CautaClient.Text = "Cauta client";
			}
			richTextBox_CautaClient.Font = new Font(richTextBox_CautaClient.Font, FontStyle.Italic);
			richTextBox_CautaClient.ForeColor = Color.FromArgb(224, 224, 224);
		}

		private void vistaButton_GenereazaFactura_Click(object sender, EventArgs e)
		{
			#region Verific datele

			// An invoice can only be built from a closed receipt, so an open one stops here before
			// any data is changed.
			if (_bon.StareBon == StareComanda.Deschisa)
			{
				Form_MessageBox.Show(
					"Pentru a genera factura trebuie sa inchideti bonul.",
					ESVGImage.SVG_Stop, null);
				return;
			}

			if (bs_Comenzi.Count == 0)
			{
				Form_MessageBox.Show(
					"Bonul nu contine inregistrari.",
					ESVGImage.SVG_Stop, null);
				return;
			}

			DataRowView currentBon = bs_Comenzi.Current as DataRowView;
			// When the receipt already has an invoice, no new one is generated; the stored one is
			// loaded into the report tables and shown, which is why the button later reads as a
			// print action.
			if (HasFactura)
			{
				// factura exista deja, o afisez
				globalShare.RapoarteSetari[ReportType.FacturaNoua].LoadSettings(null);
				PrepareRaportFactura(false);
				AfiseazaFacturaComanda(ReportType.FacturaNoua, false);
				return;
			}

			DataRowView clientSelectat = bs_Clienti.Current as DataRowView;
			// A client row with an empty code counts as no client. Its code, name and account are
			// copied onto the receipt row because FacturaSAGA reads them from
			// ds_Data.COMENZI.Rows[0].
			if (clientSelectat != null && clientSelectat["cod"].ToString() != string.Empty)
			{
				currentBon["cod_client"] = clientSelectat["cod"].ToString().Trim();
				currentBon["denumire_client"] = clientSelectat["denumire"].ToString().Trim();
				currentBon["cont_client"] = clientSelectat["analitic"].ToString().Trim();
				currentBon["tip_doc"] = cbo_TipDocumentTransfer.SelectedValue;
			}
			else
			{
				Form_MessageBox.Show(
					"Trebuie sa alegeti un client pentru a genera factura.",
					ESVGImage.SVG_Stop, null);
				return;
			}

			#endregion

			// EndEdit commits the pending client fields into the DataRow so the invoice
			// constructor below sees them.
			currentBon.EndEdit();
			// generez factura in SAGA
			FacturaSAGA factura = new FacturaSAGA(ds_Data.COMENZI.Rows[0], ds_Data.COMENZI_DETALII)
			{
				ProvenientaFactura = FacturaSAGA.TipFactura.ComandaSelfService
			};

			factura.SerieFactura = factura.Tip == "" ? ConfigGlobal.serieFacturi : ConfigGlobal.serieBonuri;
			factura.Tip = currentBon["tip_doc"].ToString();

			factura.Incasari = new List<Incasare>();
			// Payments with zero value are dropped, and the rest are grouped by payment mode and
			// calendar day, each group keeping its source rows. For example, two cash payments of
			// 10 and 5 on the same day become one Incasare with Valoare 15 and two rows.
			factura.Incasari = (from incasare in ds_Tables.incasari.Where(incasare => incasare.valoare != 0)
								group incasare by new { ModalitatePlata = incasare.mod_plata, Data = incasare.data.Date }
				into g
								select new Incasare { Incasari = (from a in g select (DataRow)a).ToList(), ModalitatePlata = g.Key.ModalitatePlata, Valoare = (from x in g select x.valoare).Sum(), Data = g.Key.Data }).ToList();

			// generez factura fizica
			modificareLocala = true; // the invoice marks the receipt (nr_factura)
			// On success the row changes made while generating (such as nr_factura) are accepted
			// as the new baseline. The button text and _bon.NrFactura are then switched so a
			// second click goes through the HasFactura branch.
			if (factura.GenereazaFactura(globalShare.firmaSaga))
			{
				// accept modificarile pe date
				ds_Data.COMENZI.AcceptChanges();
				bs_Comenzi.ResetCurrentItem();

				// trec butonul pe tipareste
				SetButtonStates();
				vistaButton_GenereazaFactura.Text = "Tipareste factura";

				_bon.NrFactura = factura.NrIesire;
				try
				{
					// Writes the current timestamp into a text file named after the product, one
					// folder above CaleFirmaSaga; any failure while writing is ignored and does
					// not affect the generated invoice.
					File.WriteAllText(globalShare.firmaSaga.CaleFirmaSaga + @"\..\" + globalShare.ProductName + ".txt", DateTime.Now.ToString("dd.MM.yyyy hh.mm.ss"));
				}
				catch { }

			}
			else
			{
				Form_MessageBox.Show(
					"A aparut o problema la generarea facturii.",
					ESVGImage.SVG_Stop, null);
			}
		}

		/// <summary>
		/// Preparez datele pentru raportul cu factura
		/// </summary>
		private void PrepareRaportFactura(bool isProforma)
		{
			// curat datele vechi
			dtFacturi.Clear();
			// All three report tables are cleared first, so each call holds exactly one invoice
			// with its groups and lines.
			dtFacturiGrupuri.Clear();
			dtFacturiDetalii.Clear();

			// deschid bonul pentru a avea datele de afisat
			DeschideBon(Int32.Parse(bonCurent.Tag.ToString()));

			// informatii suplimentare factura
			List<string> suplimentareFacturi = new List<string>();
			// Payment modes are listed only on real invoices, never on proformas, and only when
			// the global setting asks for them.
			if (!isProforma && ConfigGlobal.include_metoda_incasare)
			{
				// Modes are joined in row order, lower-cased and without removing repeats, so Card
				// and Numerar payments give "card, numerar".
				string luCList = string.Join(", ", ds_Tables.incasari.Select(incasare => incasare.mod_plata.ToLower()).ToList());
				if (luCList != "")
				{
					suplimentareFacturi.Add(@"Factura a fost incasata prin " + luCList);
				}
			}
			if (ConfigGlobal.text_supl_factura != "")
			{
				suplimentareFacturi.Add(ConfigGlobal.text_supl_factura);
			}
			// The joined lines become the invoice footer; both report paths read this text box as
			// footer_text.
			richTextBox_InformatiiSuplimentareFactura.Text = string.Join(Environment.NewLine, suplimentareFacturi);
			// grupuri
			dtFacturiGrupuri.Rows.Add(new object[] { 1, _bon.IdComanda });
			// Two group rows with the same order id are added, so the report receives the single
			// invoice under group values 1 and 2.
			dtFacturiGrupuri.Rows.Add(new object[] { 2, _bon.IdComanda });

			DataRowView randBon = bs_Comenzi.Current as DataRowView;
			string nrFactura = randBon["nr_factura"].ToString();
			if (isProforma)
			{

				// A proforma has no invoice number yet, so the order id is printed in its place.
				nrFactura = _bon.IdComanda.ToString();
			}

			// data_factura fills both date columns. Every value is parsed from text, so an empty
			// or null field in the receipt row throws here.
			dtFacturi.AddfacturiRow(int.Parse(randBon["id"].ToString()), nrFactura, randBon["cod_client"].ToString(), randBon["denumire_client"].ToString(), DateTime.Parse(randBon["data_factura"].ToString()), DateTime.Parse(randBon["data_factura"].ToString()), decimal.Parse(randBon["valoare"].ToString()), decimal.Parse(randBon["valoare_tva"].ToString()), decimal.Parse(randBon["total"].ToString()), short.Parse(randBon["tvai"].ToString()));
			foreach (DataRow row in ds_Data.COMENZI_DETALII.Rows)
			{
				// Cancelled lines are left out, as are lines whose quantity text is exactly "0";
				// the comparison is on the string, not the number.
				if (!Functions.ParseBoolObject(row["anulat"]) && row["cantitate"].ToString() != "0")
				{
					dtFacturiDetalii.Addfacturi_detaliiRow(int.Parse(row["id"].ToString()), int.Parse(row["id_comanda"].ToString()), row["cod_articol"].ToString(), row["denumire_articol"].ToString(), row["denumire_tip"].ToString(), row["cod_gestiune"].ToString(), row["denumire_gestiune"].ToString(), int.Parse(row["tva"].ToString()), row["um"].ToString(), decimal.Parse(row["cantitate"].ToString()), decimal.Parse(row["pret"].ToString()), decimal.Parse(row["pret_tva"].ToString()), decimal.Parse(row["valoare"].ToString()), decimal.Parse(row["valoare_tva"].ToString()), decimal.Parse(row["total"].ToString()), "", row["cont_ven"].ToString());
				}
			}
		}

		private void AfiseazaFacturaComanda(ReportType reportType, bool isProforma)
		{
			// Only the two invoice report types fill the viewer; any other value just switches to
			// the report panel with whatever tab was shown before.
			switch (reportType)
			{
				case ReportType.FacturaNoua:
					AfiseazaFactura(isProforma);
					break;
				case ReportType.FacturaNouaCustom:
					AfiseazaFacturaCustom(isProforma);
					break;
			}

			// deschid panel-ul raport
			ShowMainPanel(panel_Rapoarte);
			panel_Rapoarte.BringToFront();

			// The generic report panel is hidden so the invoice panel is the only visible one
			// inside panel_Rapoarte.
			panel_RaportGeneric.Visible = false;
			panel_RaportFactura.Visible = true;
		}

		private void AfiseazaFacturaCustom(bool isProforma)
		{
			// The custom report takes its layout settings from the FacturaNouaCustom entry and
			// receives the same tables and parameters that AfiseazaFactura passes to the Crystal
			// report.
			CustomReport report = new CustomReportFactura();
			report.DtSetari = globalShare.RapoarteSetari[ReportType.FacturaNouaCustom].DtSetari;

			// sources
			report.DataSources["facturi"] = dtFacturi;
			DS_Data.CLIENTIDataTable clienti = new DS_Data.CLIENTIDataTable();
			// Only the current client row is copied into a fresh CLIENTI table, so the report sees
			// exactly one client; with no current client this line throws.
			clienti.ImportRow((bs_Clienti.Current as DataRowView).Row);
			report.DataSources["clienti"] = clienti;
			// Detail rows are handed over sorted by id, so lines print in the order they were
			// added to the order.
			report.Details = ((DataTable)dtFacturiDetalii).Select("", "id asc").ToList();

			// parameters
			report.Parameters["denumire_firma"] = globalShare.firmaSaga.Denumire;
			report.Parameters["cod_fiscal"] = globalShare.firmaSaga.CodFiscal;
			report.Parameters["reg_com"] = globalShare.firmaSaga.RegistruComert;
			report.Parameters["cap_soc"] = globalShare.firmaSaga.CapitalSocial;
			report.Parameters["adresa_firma"] = globalShare.firmaSaga.Adresa.ToString();
			report.Parameters["A5"] = vistaRadioButton_FormatA5.Checked;
			report.Parameters["banca"] = globalShare.firmaSaga.Banca;
			report.Parameters["iban"] = globalShare.firmaSaga.IBAN;

			string tipRaport;
			if (isProforma)
			{
				tipRaport = "Factura proforma comanda";
				report.Parameters["nume_factura"] = "FACTURA PROFORMA";
			}
			else
			{
				tipRaport = "Factura comanda";
				report.Parameters["nume_factura"] = "FACTURA";
			}


			report.Parameters["header_text"] = "";
			report.Parameters["footer_text"] = richTextBox_InformatiiSuplimentareFactura.Text.Trim();

			report.Parameters["predator_nume"] = globalShare.currentUser.Denumire;
			report.Parameters["predator_bi"] = globalShare.currentUser.Buletin;
			report.Parameters["predator_cnp"] = globalShare.currentUser.CNP;

			// The custom report prints on its own configured printer, not through the Crystal
			// viewer.
			report.PrinterName = ConfigGlobal.ImprimantaImplicitaFacturaCustom;

			// afisez
			customTabControl_Rapoarte.TabPages.Clear();
			PrintPreviewControlEx printPreviewControl = new PrintPreviewControlEx();
			printPreviewControl.HeaderVisible = false;
			printPreviewControl.Dock = DockStyle.Fill;
			TabPageEx tabPage = new TabPageEx(tipRaport);
			printPreviewControl.Raport = report;
			tabPage.Controls.Add(printPreviewControl);
			customTabControl_Rapoarte.TabPages.Add(tabPage);
		}

		private void AfiseazaFactura(bool isProforma)
		{
			// The report cache is cleared before a new Raport_Factura instance is bound to fresh
			// data sources.
			ClearReportCache();

			// incarc setarile
			ReportClass report = new Raport_Factura();
			report.Database.Tables["facturi_grupuri"].SetDataSource(dtFacturiGrupuri);
			report.Database.Tables["facturi"].SetDataSource(dtFacturi);
			// CopyToDataTable throws on an empty row sequence, so an invoice with no printable
			// lines fails here.
			report.Database.Tables["facturi_detalii"].SetDataSource(((DataTable)dtFacturiDetalii).Select("", "id asc").CopyToDataTable());
			DS_Data.CLIENTIDataTable clienti = new DS_Data.CLIENTIDataTable();
			clienti.ImportRow((bs_Clienti.Current as DataRowView).Row);
			report.Database.Tables["CLIENTI"].SetDataSource(clienti);
			// Judete come from FREETAB.GetJudete and are bound alongside the single client row.
			report.Database.Tables["JUDETE"].SetDataSource(FREETAB.GetJudete());
			report.SetParameterValue("denumire_firma", globalShare.firmaSaga.Denumire);
			report.SetParameterValue("cod_fiscal", globalShare.firmaSaga.CodFiscal);
			report.SetParameterValue("reg_com", globalShare.firmaSaga.RegistruComert);
			report.SetParameterValue("cap_soc", globalShare.firmaSaga.CapitalSocial);
			report.SetParameterValue("adresa_firma", globalShare.firmaSaga.Adresa.ToString());
			report.SetParameterValue("A5", vistaRadioButton_FormatA5.Checked);
			report.SetParameterValue("banca", globalShare.firmaSaga.Banca);
			report.SetParameterValue("iban", globalShare.firmaSaga.IBAN);
			string tipRaport;
			if (isProforma)
			{
				tipRaport = "Factura proforma comanda";
				report.SetParameterValue("nume_factura", "FACTURA PROFORMA");
			}
			else
			{
				tipRaport = "Factura comanda";
				report.SetParameterValue("nume_factura", "FACTURA");
			}


			report.SetParameterValue("header_text", "");
			report.SetParameterValue("footer_text", richTextBox_InformatiiSuplimentareFactura.Text.Trim());

			report.SetParameterValue("predator_nume", globalShare.currentUser.Denumire);
			report.SetParameterValue("predator_bi", globalShare.currentUser.Buletin);
			report.SetParameterValue("predator_cnp", globalShare.currentUser.CNP);

			// afisez raportul
			customTabControl_Rapoarte.TabPages.Clear();
			CrystalReportViewerEx crystalReportViewer = new CrystalReportViewerEx();
			crystalReportViewer.Dock = DockStyle.Fill;
			// The viewer's own print button is hidden; printing goes through
			// vistaButton_TiparesteDocument_Click instead.
			crystalReportViewer.ShowPrintButton = false;
			TabPageEx tabPage = new TabPageEx(tipRaport);
			crystalReportViewer.ReportSource = report;
			crystalReportViewer.Zoom(100);
			tabPage.Controls.Add(crystalReportViewer);
			customTabControl_Rapoarte.TabPages.Add(tabPage);
		}

		private void vistaButton_AcceptClient_Click(object sender, EventArgs e)
		{
			// An id of zero means no receipt is open yet, so one is opened first; otherwise
			// UpdateClientBon would skip the write.
			if (_bon.IdComanda == 0)
			{
				// deschid bon nou
				DeschideBonNou(null);
			}

			// The client is saved before the order information is refreshed, so the refresh shows
			// the new client.
			UpdateClientBon();

			RefreshInformatiiComanda();

			ShowMainArticolePanel(panel_ArticoleVandute);
		}

		/// <summary>
		/// Update bon location id
		/// </summary>
		private void UpdateClientBon()
		{
			// Nothing is written without an open receipt id, because the UPDATE below is keyed on
			// it.
			if (_bon.IdComanda != 0)
			{
				DataRowView bonCurent = bs_Comenzi.Current as DataRowView;
				DataRowView clientSelectat = bs_Clienti.Current as DataRowView;

				// The document type is stored even when no client is selected; in that case only
				// tip_doc changes and the client columns keep their old values.
				bonCurent["tip_doc"] = cbo_TipDocumentTransfer.SelectedValue;

				if (clientSelectat != null)
				{
					bonCurent["cod_client"] = clientSelectat["cod"].ToString().Trim();
					bonCurent["denumire_client"] = clientSelectat["denumire"].ToString().Trim();
					bonCurent["cont_client"] = clientSelectat["analitic"].ToString().Trim();

					// The address is passed through VFP.LEFT with 100 before being stored.
					bonCurent["adresa"] = VFP.LEFT(clientSelectat["adresa"].ToString().Trim(), 100);

					_bon.ClientBon = new Client()
					{
						Cod = clientSelectat["cod"].ToString().Trim()
					};
					// _bon.ClientBon is rebuilt from the code alone, and GetData fills the rest of
					// the client details.
					_bon.ClientBon.GetData();
				}

				bonCurent.EndEdit();

				// The row is written straight to comenzi with a parameterised UPDATE, so the
				// client stays on the receipt after the form is reloaded.
				FbCommand fb = new FbCommand("", globalShare.GetDataConnectionServer(true, null));

				// Set before the write, matching the flag set before invoice generation, so the
				// database change is marked as made by this form.
				modificareLocala = true;

				// modific inregistrarea din COMENZI
				fb.CommandText = "UPDATE comenzi SET cod_client=@cod_client,denumire_client=@denumire_client,cont_client=@cont_client,adresa=@adresa,tip_doc=@tip_doc WHERE id=@id";

				fb.Parameters.Add("@cod_client", FbDbType.VarChar).Value = bonCurent["cod_client"];
				fb.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = bonCurent["denumire_client"];
				fb.Parameters.Add("@cont_client", FbDbType.VarChar).Value = bonCurent["cont_client"];
				fb.Parameters.Add("@adresa", FbDbType.VarChar).Value = bonCurent["adresa"];

				fb.Parameters.Add("@tip_doc", FbDbType.VarChar).Value = bonCurent["tip_doc"];

				fb.Parameters.Add("@id", FbDbType.Integer).Value = bonCurent["id"];
				try
				{
					Functions.OpenConnection(fb.Connection);
					fb.ExecuteNonQuery();
				}
				finally
				{
					// The connection is closed and the command disposed even when ExecuteNonQuery
					// throws; the exception still reaches the caller.
					Functions.CloseConnection(fb.Connection);
					fb.Dispose();
				}

			}
		}

		private void vistaButton_RenuntClient_Click(object sender, EventArgs e)
		{
			ShowMainArticolePanel(panel_ArticoleVandute);
		}

		private void extendedDataGridView_Clienti_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		private void extendedDataGridView_IstoricMasa_RequestCustomColor(CustomColorEventArgs e)
		{
			// Receipts that are neither printed nor in state "A" are drawn in pink tones to stand
			// out in the history grid.
			if (!Functions.ParseBoolObject(e.RowView["b_tiparit"]) && e.RowView["stare_comanda"].ToString() != "A")
			{
				e.DrawMode = DrawingMode.DrawAll;
				e.SelectionColor = Color.Pink;
				e.CurrentCellSelectionColor = e.SelectionColor;
				e.DrawColor = Color.MistyRose;
			}
		}

		private void vistaButton_DeschideBon_Click(object sender, EventArgs e)
		{
			// With an empty history grid there is no row to open, so nothing else runs.
			if (extendedDataGridView_Istoric.Rows.Count == 0)
			{
				return;
			}

			vistaButton_Bonuri.Visible = true;
			vistaButton_OperatiiSpeciale.LookAndFeel.BorderStyle = BorderStyles.Window;
			DataRowView row = extendedDataGridView_Istoric.SelectedRows[0].DataBoundItem as DataRowView;
			ShowMainArticolePanel(panel_ArticoleVandute);

			#region Verific pentru butoanele deja create

			// Each open receipt has a menu item whose Tag is its id; if this receipt already has
			// one, clicking it reuses the same button instead of adding a duplicate.
			foreach (ToolStripMenuItemCustomText tssb in contextMenuStrip_Bonuri.Items)
			{
				if (tssb.Tag.ToString() == row["id"].ToString())
				{
					tssb.PerformClick();
					return;
				}
			}

			#endregion

			// extrag datele despre bon
			AdaugaButonBon(row["id"].ToString(), DateTime.Parse(row["data_comanda"].ToString()),
				row["nr_comanda"].ToString(), decimal.Parse(row["total"].ToString()));

			(contextMenuStrip_Bonuri.Items[contextMenuStrip_Bonuri.Items.Count - 1] as
				ToolStripMenuItemCustomText).PerformClick();
		}

		private void multiColumnComboboxEx_ArticoleGlobalValoric_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter with non-empty text creates a free-text article; the key is consumed so the
			// combobox does not also act on it.
			if (e.KeyCode == Keys.Return && multiColumnComboboxEx_ArticoleGlobalValoric.Text != string.Empty)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;

				// generare articol global valoric
				// tipul 1 - denumire libera
				DataRow randArticolGlobalValoric = ds_Data.COMENZI_DETALII.NewCOMENZI_DETALIIRow();

				randArticolGlobalValoric["cod_articol"] = "";
				randArticolGlobalValoric["denumire_articol"] = multiColumnComboboxEx_ArticoleGlobalValoric.Text;
				randArticolGlobalValoric["denumire_tip"] = "Nedefinit";
				randArticolGlobalValoric["um"] = "buc";
				randArticolGlobalValoric["tva"] = globalShare.firmaSaga.IsPlatitorTVA ? globalShare.tvaMare : 0;
				randArticolGlobalValoric["pret"] = 1;
				randArticolGlobalValoric["pret_tva"] = 1 + (globalShare.firmaSaga.IsPlatitorTVA ? globalShare.tvaMare : 0) / 100d;
				randArticolGlobalValoric["cantitate"] = txt_Cantitate.Text;
				randArticolGlobalValoric["cod_gestiune"] = "";
				randArticolGlobalValoric["denumire_gestiune"] = "";
				randArticolGlobalValoric["cont_ven"] = "707";
				randArticolGlobalValoric["cont_che"] = "607";

				multiColumnComboboxEx_ArticoleGlobalValoric.ClosePopup();
				Form_ModificaArticol modificaArticol = new Form_ModificaArticol(ArticolVandut.FromDataRow(randArticolGlobalValoric, true), "");
				DialogResult dr = modificaArticol.ShowDialog();

				// The article is built from the dialog values whatever the result, but it is added
				// to the order only when the dialog returns OK.
				ArticolVandut articolNou = new ArticolVandut("", modificaArticol.DenumireArticol);
				articolNou.DenumireTip = randArticolGlobalValoric["denumire_tip"].ToString();
				articolNou.Um = modificaArticol.UM;
				articolNou.Tva = modificaArticol.TVA;
				articolNou.Pret = modificaArticol.Pret;
				articolNou.Pret_TVA = modificaArticol.PretTVA;
				articolNou.Cantitate = modificaArticol.Cantitate;
				articolNou.CodGestiune = "";
				articolNou.DenumireGestiune = "";
				articolNou.ContVenituri = modificaArticol.ContVenituri;
				articolNou.ContCheltuieli = randArticolGlobalValoric["cont_che"].ToString();
				modificaArticol.Dispose();

				if (dr == DialogResult.OK)
				{
					AdaugaArticolLaComanda(articolNou);

					// Accepted free-text articles are also kept in dtArticoleGlobalValoric, so
					// they can be sold again from the list through VindeGlobalValoric.
					dtArticoleGlobalValoric.Rows.Add(new object[]
					{
						articolNou.Denumire, articolNou.Um, articolNou.Tva, articolNou.Pret, articolNou.Pret_TVA,
						articolNou.ContVenituri
					});
				}
				// The search text is cleared whether the dialog was accepted or cancelled.
				multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
			}
		}

		private void multiColumnComboboxEx_ArticoleGlobalValoric_DropDownClosed(object sender, EventArgs e)
		{
			multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
		}

		private void extendedDataGridView5_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only a click in the sell column adds the article; clicks in other cells are ignored.
			if (e.ColumnIndex == Column_Vinde.Index)
			{
				VindeGlobalValoric();
			}
		}

		private void VindeGlobalValoric()
		{
			DataRowView articol = bs_ArticoleGlobalValoric.Current as DataRowView;
			if (articol != null)
			{
				ArticolVandut articolVandut = new ArticolVandut("", articol["denumire_articol"].ToString());
				articolVandut.Um = articol["um"].ToString();
				decimal cantitate;
				// A quantity that does not parse as a decimal ends the sale silently, and the
				// combobox text is left as it was.
				if (!decimal.TryParse(txt_Cantitate.Text, out cantitate))
				{
					return;
				}
				articolVandut.Cantitate = cantitate;
				articolVandut.Pret = decimal.Parse(articol["pret"].ToString());
				articolVandut.Pret_TVA = decimal.Parse(articol["pret_tva"].ToString());
				articolVandut.Tva = int.Parse(articol["tva"].ToString());
				articolVandut.DenumireTip = "Nedefinit";

				// Articles sold from this list always use the fixed accounts 707 and 607; price,
				// VAT and unit come from the stored row.
				articolVandut.ContVenituri = "707";
				articolVandut.ContCheltuieli = "607";

				AdaugaArticolLaComanda(articolVandut);

				multiColumnComboboxEx_ArticoleGlobalValoric.ClosePopup();

			}
			multiColumnComboboxEx_ArticoleGlobalValoric.Text = "";
		}

		private void extendedDataGridView5_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		private void vistaButton_TiparesteDocument_Click(object sender, EventArgs e)
		{
			// The first tab's first control tells which report path filled the panel: a Crystal
			// viewer from AfiseazaFactura or a print preview from AfiseazaFacturaCustom.
			object viewer = customTabControl_Rapoarte.TabPages[0].Controls[0] as CrystalReportViewerEx;
			if (viewer != null)
			{
				TiparesteDocumentCrystal();
			}
			else
			{
				TiparestePrintDocument();
			}
		}

		/// <summary>
		/// Prints the custom report's PrintDocument directly, on the printer set in
		/// AfiseazaFacturaCustom.
		/// </summary>
		private void TiparestePrintDocument()
		{
			(customTabControl_Rapoarte.TabPages[0].Controls[0] as PrintPreviewControlEx).Raport.PrintDocument.Print();
		}

		#endregion
	}

	#endregion
}
