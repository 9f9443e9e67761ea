/*
 * Builds the payment-note preview for the current self-service order, switches between open
 * receipts from a menu, colours and strikes through sold-item grid rows by status, and edits,
 * increments, decrements or cancels the selected item. Order lines come from
 * ds_Data.COMENZI_DETALII through bs_ComenziDetalii, and the order header comes from bs_Comenzi.
 * The edit, increment and decrement handlers all pass their new values to ActualizeazaCantitate.
 * Cancelling an item marks the row locally, checks that the order total stays non-negative, then
 * writes the detail and the header totals to Firebird in one transaction. The methods share _bon,
 * bonCurent and articoleNotaPlata as form state.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BaseLine.Classes;
using BaseLine.Classes.Rapoarte;
using BaseLine.Datasets;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Menus;
using ControlLibrary2015.TabControls;

namespace MarketLine.Forms
{
	public partial class Form_SelfService
	{
		#region NotaPlata
        private void AfiseazaNotaPlata()
		{
			const string masa = "Magazin";
			// This first filter is only a gate. It keeps non-cancelled lines with non-zero
			// quantity that are not "DISCOUNT" and do not start with "DISCOUNT CLIENT" or
			// "DISCOUNT MENIU" ("ADAOS" also passes). An order holding only discount lines
			// therefore gets the message and prints nothing.
			articoleNotaPlata = (ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0 && (articol.DENUMIRE_ARTICOL != "DISCOUNT" && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT") && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT MENIU") || articol.DENUMIRE_ARTICOL=="ADAOS") && articol.CANTITATE!=0)).ToList();

			if (articoleNotaPlata.Count() == 0)
			{
				Form_MessageBox.Show(@"Pentru a tipari bonul de comanda trebuie sa aveti cel putin un articol adaugat.", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Information);
				return;
			}

			// The list is rebuilt to include the discount lines, so the printed note shows them
			// next to the articles.
			articoleNotaPlata = ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0 && articol.CANTITATE != 0).ToList();

			var ds = new DS_Data.COMENZI_DETALIIDataTable();

			// When cumulating, rows that share article, type, accounts, unit, VAT, prices, stock
			// location and specifications collapse into one. For example, two rows of the same
			// article with quantities 1 and 2 and totals 5 and 10 become one row with quantity 3
			// and total 15. Rows with a different PRET or SPECIFICATII stay separate.
			if (ConfigGlobal.cumuleaza_articole_nota)
			{
				var grupChelner = from articol in articoleNotaPlata
								  group articol by new
								  {
									  articol.DENUMIRE_TIP,
									  articol.COD_ARTICOL,
									  articol.DENUMIRE_ARTICOL,
									  articol.CONT_VEN,
									  articol.CONT_CHE,
									  articol.UM,
									  articol.TVA,
									  articol.PRET,
									  articol.PRET_TVA,
									  articol.COD_GESTIUNE,
									  articol.DENUMIRE_GESTIUNE,
									  SPECIFICATII = ((DataRow) articol)["SPECIFICATII"].ToString()
								  }
								  into g
								  select g;

				var id = 0;

				foreach (var dr in grupChelner.ToList())
				{
					var rowArticol = ds.NewCOMENZI_DETALIIRow();
					// IDs count up from 0 inside this temporary table, and ID_COMANDA is -1. These
					// rows only feed the report and are never added to ds_Data.
					rowArticol.ID = id++;
					rowArticol.ID_COMANDA = -1;

					rowArticol.NR_DESCARCARE = "";
					rowArticol.COD_GESTIUNE = dr.Key.COD_GESTIUNE;
					rowArticol.DENUMIRE_GESTIUNE = dr.Key.DENUMIRE_GESTIUNE;
					rowArticol.COD_ARTICOL = dr.Key.COD_ARTICOL;
					rowArticol.DENUMIRE_ARTICOL = dr.Key.DENUMIRE_ARTICOL;
					rowArticol.DENUMIRE_TIP = dr.Key.DENUMIRE_TIP;
					rowArticol.UM = dr.Key.UM;
					rowArticol.TVA = dr.Key.TVA;
					rowArticol.CANTITATE = dr.Sum(p => p.CANTITATE);
					rowArticol.PRET = dr.Key.PRET;
					rowArticol.PRET_TVA = dr.Key.PRET_TVA;
					rowArticol.VALOARE = dr.Sum(p => p.VALOARE);
					rowArticol.VALOARE_TVA = dr.Sum(p => p.VALOARE_TVA);
					rowArticol.TOTAL = dr.Sum(p => p.TOTAL);
					rowArticol.CONT_VEN = dr.Key.CONT_VEN;
					rowArticol.CONT_CHE = dr.Key.CONT_CHE;
					// The merged row takes the earliest add time of its group, and below it the
					// earliest order, preparation and serving times.
					rowArticol.DATA_ADAUGARE = dr.Min(p => p.DATA_ADAUGARE);

					rowArticol.COMANDAT = 1;
					// A row never sent out has no DATA_COMANDA, so its DATA_ADAUGARE is used in
					// the minimum instead.
					rowArticol["DATA_COMANDA"] = dr.Min(p => p["DATA_COMANDA"] == DBNull.Value ? p["DATA_ADAUGARE"] : p["DATA_COMANDA"]);
					rowArticol.PREPARAT = 1;
					rowArticol["DATA_PREPARAT"] = dr.Min(p => p["DATA_PREPARAT"]);
					rowArticol.SERVIT = 1;
					rowArticol["DATA_SERVIRE"] = dr.Min(p => p["DATA_SERVIRE"]);
					rowArticol.ANULAT = 0;
					rowArticol["DATA_ANULARE"] = DBNull.Value;
					rowArticol.SPECIFICATII = dr.Key.SPECIFICATII;
					rowArticol.N_TIPARIT = 0;
					rowArticol.ID_MENIU = 0;
					rowArticol.ID_GRUP_MENIU = 0;
					rowArticol.NR_MENIURI = 0;
					rowArticol.CATEGORIE = "0";
					ds.AddCOMENZI_DETALIIRow(rowArticol);
				}
			}
			else
			{
				// Without cumulation the filtered rows are copied unchanged into the report table.
				ds.Merge(ControlLibrary2015.Functions.CopyToDataTable(articoleNotaPlata));
			}
            
			// The report object comes from the global settings, and its Details and Parameters are
			// overwritten on each call.
			var raport = ((CustomReport)globalShare.RapoarteSetari[ReportType.NotaPlata]);

			raport.Details = ds.Select().ToList();
			raport.Parameters["ospatar"] = _bon.NumeOspatar;

			raport.Parameters["masa"] = masa;

			raport.Parameters["comanda"] = _bon.NrComanda.ToString();

			raport.Parameters["denumireFirma"] = globalShare.firmaSaga.Denumire;
			raport.Parameters["codFiscal"] = globalShare.firmaSaga.CodFiscal;

			// Shop sales have no room, so camera is set to -1 and both camera fields are hidden on
			// the printout.
			raport.Parameters["camera"] = "-1";
			raport.FieldSettings["camera_text"].Supress = true;
			raport.FieldSettings["camera_valoare"].Supress = true;

			var telefon = string.Empty;
			// Customer details are added only when CodMasa is 0 and the current order has a
			// cod_client. The text is the name, then a new line, then "phone, address", taken from
			// the current row of bs_Clienti.
			if (_bon.CodMasa == 0 && (bs_Comenzi.Current as DataRowView)["cod_client"].ToString().Trim() != string.Empty)
			{
				var drvClient = bs_Clienti.Current as DataRowView;
				if (drvClient != null)
				{
					telefon = drvClient["denumire"].ToString().Trim() + Environment.NewLine + drvClient["telefon"].ToString().Trim() + ", " + drvClient["adresa"].ToString();
				}
			}
			raport.Parameters["informatiiSuplimentare"] = telefon;

			var denumireImprimanta = ConfigGlobal.ImprimantaImplicitaNotaPlata;
			// The configured printer is applied unless a fiscal device exists that can print
			// non-fiscal data and its ClassName equals that printer name; in that case the
			// report's PrinterName is left as it was.
			if (casaMarcat == null || !casaMarcat.PoateTipariDateNefiscale || casaMarcat.ClassName != denumireImprimanta)
			{
				raport.PrinterName = denumireImprimanta;
			}
			// Any earlier preview tab is removed first, so only one note is shown.
			customTabControl_Rapoarte.TabPages.Clear();
			var tabPage1 = new ControlLibrary2015.TabControls.TabPageEx("Bon comanda");

			var preview = new BaseLine.UserControls.PrintPreviewControlEx()
			{
				HeaderVisible = false,
				Dock = DockStyle.Fill
			};
			preview.Raport = raport;
			tabPage1.Controls.Add(preview);
			customTabControl_Rapoarte.TabPages.Add(tabPage1);

			// Shows the generic report panel and hides the invoice one.
			ShowMainPanel(panel_Rapoarte);
			panel_RaportFactura.Visible = false;
			panel_RaportGeneric.Visible = true;
			panel_Rapoarte.BringToFront();
		}
		#endregion

		#region progMethods

		private void vistaButton_AnuleazaVanzare_Click(object sender, EventArgs e)
		{
			AnuleazaBon();
		}

		/// <summary>
		/// These fonts are static, so all forms share them and they are created once for the
		/// selected and unselected receipt menu items.
		/// </summary>
		private static readonly System.Drawing.Font fontBonSelectat = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold);
		private static readonly System.Drawing.Font fontTextBonSelectat = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
		private static readonly System.Drawing.Font fontBonNeselectat = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular);
		private static readonly System.Drawing.Font fontTextBonNeselectat = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);

		private void vistaRadioButtonBon_Click(object sender, EventArgs e)
		{
			// The menu item's Tag holds the receipt number that DeschideBon opens.
			bonCurent = sender as ControlLibrary2015.Menus.ToolStripMenuItemCustomText;

			DeschideBon(int.Parse(bonCurent.Tag.ToString()));
			bonCurent = sender as ControlLibrary2015.Menus.ToolStripMenuItemCustomText; // again: a new receipt's item (tag 0) opens through ResetBon, which forgets the current item
			vistaButton_Bonuri.Text = bonCurent.Text;
			// An order dated before today is shown in violet, so a receipt left open from an
			// earlier day stands out.
			if (_bon.DataComanda.Date== DateTime.Now.Date)
			{
				lbl_Bon.ForeColor = System.Drawing.Color.Black;
				lbl_TotalPlata.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				lbl_Bon.ForeColor = System.Drawing.Color.Violet;
				lbl_TotalPlata.ForeColor = System.Drawing.Color.Violet;
			}
            foreach (var mi in contextMenuStrip_Bonuri.Items)
            {
                // The item whose Tag is the same object as the current item's Tag gets bold fonts
                // and the report icon; every other item is reset to regular fonts with no image.
                if (((ToolStripMenuItemCustomText)mi).Tag == bonCurent.Tag)
                {
                    ((ToolStripMenuItemCustomText)mi).Font = fontBonSelectat;
                    ((ToolStripMenuItemCustomText)mi).TextCustom.Font = fontTextBonSelectat;
                    ((ToolStripMenuItemCustomText)mi).Image = Properties.Resources.icon_report;
                }
                else
                {
                    ((ToolStripMenuItemCustomText)mi).Font = fontBonNeselectat;
                    ((ToolStripMenuItemCustomText)mi).TextCustom.Font = fontTextBonNeselectat;
                    ((ToolStripMenuItemCustomText)mi).Image = null;
                }
              
            }

		}

		/// <summary>
		/// Colours follow a fixed priority: cancelled, then discount or ADAOS, then served, then
		/// ordered, otherwise the grid defaults. Discount means a trimmed name equal to "DISCOUNT"
		/// or starting with "DISCOUNT CLIENT".
		/// </summary>
		private void extendedDataGridView_ArticoleVandute_RequestCustomColor(ControlLibrary2015.Datagrids.CustomColorEventArgs e)
		{
			#region Custom colours
			var isComandat = Functions.ParseBoolObject(e.RowView["comandat"]);
			var isServit = Functions.ParseBoolObject(e.RowView["servit"]);
			var isAnulat = Functions.ParseBoolObject(e.RowView["anulat"]);
			var isDiscount = e.RowView["denumire_articol"].ToString().Trim() == "DISCOUNT" || e.RowView["denumire_articol"].ToString().Trim().StartsWith("DISCOUNT CLIENT");
            var isAdaos = e.RowView["denumire_articol"].ToString().Trim() == "ADAOS";

            // Defaults are set first, so a row that matches no status keeps the grid's
            // look-and-feel colours.
            e.DrawMode = BaseLine.Classes.globalShare.globalDrawMode;
			e.DrawColor = extendedDataGridView_ArticoleVandute.LookAndFeel.DrawColor;
			e.CurrentCellSelectionColor = extendedDataGridView_ArticoleVandute.LookAndFeel.CurrentRowColor;

			// Cancelled rows also override the selection colours, so they stay grey even when
			// selected.
			if (isAnulat)
			{
				e.DrawMode = BaseLine.Classes.globalShare.globalDrawMode;
				e.DrawColor = System.Drawing.Color.LightGray;
				e.SelectionColor = System.Drawing.Color.Gray;
				e.CurrentCellSelectionColor = System.Drawing.Color.Gray;
				e.ForeColor = System.Drawing.Color.Salmon;
				e.SelectionForeColor = System.Drawing.Color.Salmon;
				return;
			}
			if (isDiscount||isAdaos)
			{
				e.ForeColor = System.Drawing.Color.Orange;
				e.SelectionForeColor = System.Drawing.Color.Orange;
				return;
			}
			if (isServit)
			{
				e.ForeColor = System.Drawing.Color.ForestGreen;
				e.SelectionForeColor = System.Drawing.Color.ForestGreen;
				return;
			}
			if (isComandat)
			{
				e.ForeColor = System.Drawing.Color.Blue;
				e.SelectionForeColor = System.Drawing.Color.Blue;
				return;
			}
			#endregion

		}

		/// <summary>
		/// Cancelled rows get a red line across their vertical middle. A row with no bound
		/// DataRowView is skipped.
		/// </summary>
		private void extendedDataGridView_ArticoleVandute_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			var drWholeRow = extendedDataGridView_ArticoleVandute.Rows[e.RowIndex].DataBoundItem as DataRowView;
			if (drWholeRow == null) return;
			if (Functions.ParseBoolObject(drWholeRow["anulat"]))
			{
				var myPen = new System.Drawing.Pen(System.Drawing.Color.Red, 1);
				e.Graphics.DrawLine(myPen, new System.Drawing.Point(e.RowBounds.Left, e.RowBounds.Top + e.RowBounds.Height / 2),
				new System.Drawing.Point(e.RowBounds.Right, e.RowBounds.Top + e.RowBounds.Height / 2));
				myPen.Dispose();
			}
		}

		private void comenziDetaliiBindingSource_PositionChanged(object sender, EventArgs e)
		{
			// The available buttons depend on the selected line, so they are refreshed whenever
			// the position moves.
			SetButtonStates();
		}
		
		private void vistaButton_ModificaArticol_Click(object sender, EventArgs e)
		{
			var drv = bs_ComenziDetalii.Current as DataRowView;
			if (drv == null) return;

			#region Se creeaza obiectul ArticolVandut
			// When the row has an article code, the stock flags NESTOCAT and PRODUS are copied
			// from the matching ARTICOLE row onto the edited object.
			var articol = ArticolVandut.FromDataRow(drv.Row, true);
			if (articol.Cod != "")
			{
				var dr = ds_Data.ARTICOLE.Where(articolN => articolN.COD == articol.Cod).FirstOrDefault();
				if (dr != null)
				{
					articol.Nestocat = Functions.ParseBoolObject(dr.NESTOCAT);
					articol.Produs = Functions.ParseBoolObject(dr.PRODUS);
				}
			}
			#endregion

			var f = new BaseLine.Forms.Form_ModificaArticol(articol, "");

			// Once a line has been printed, only Administrator and Service users may change its
			// quantity in the dialog.
			if (Functions.ParseBoolObject(drv["n_tiparit"]))
			{
				if (globalShare.currentUser.Tip != TipUser.Administrator && globalShare.currentUser.Tip != TipUser.Service)
				{
					f.txt_Cantitate.Enabled = false;
				}
			}

			// The price field is editable only for users with the SchimbaPretArticolSelf right.
			f.txt_PretTva.Enabled = BaseLine.Classes.globalShare.currentUser.ActionRights[EActionRights.SchimbaPretArticolSelf];

			// The results are read before Dispose but applied only on OK.
			var result = f.ShowDialog(this);
			var tva = f.TVA;
			var pretTva = f.PretTVA;
			var cantitate = f.Cantitate;
			var denumireArticol = f.DenumireArticol;
			var um = f.UM;
			var contVenituri = f.ContVenituri;
			var categorie = f.Categorie;
			var codGestiune = f.DrvGestiune["cod_gestiune"].ToString();
			var denumireGestiune = f.DrvGestiune["denumire_gestiune"].ToString();
			f.Dispose();
			if (result != DialogResult.OK) return;

			ActualizeazaCantitate(drv.Row, tva, pretTva, cantitate, denumireArticol, um, codGestiune, denumireGestiune, contVenituri, categorie);
		}

		private void vistaButton_AdaugaCantitate_Click(object sender, EventArgs e)
		{
			if (_bon.StareBon != StareComanda.Deschisa) return;
			var drv = bs_ComenziDetalii.Current as DataRowView;
			if (drv == null) return;
			// Passes the row's current values unchanged except quantity plus 1, for example 2
			// becomes 3. This works only while the order is open.
			ActualizeazaCantitate(drv.Row, int.Parse(drv["tva"].ToString()), decimal.Parse(drv["pret_tva"].ToString()), decimal.Parse(drv["cantitate"].ToString()) + 1, drv["denumire_articol"].ToString(), drv["um"].ToString(), drv["cod_gestiune"].ToString(), drv["denumire_gestiune"].ToString(), drv["cont_ven"].ToString(), drv["categorie"].ToString());
		}

		private void vistaButton_ScadeCantitate_Click(object sender, EventArgs e)
		{
			if (_bon.StareBon != StareComanda.Deschisa) return;
			var drv = bs_ComenziDetalii.Current as DataRowView;
			if (drv == null) return;
			// Subtracts 1 with no lower bound here, so 1 becomes 0; how that is handled is left to
			// ActualizeazaCantitate.
			ActualizeazaCantitate(drv.Row, int.Parse(drv["tva"].ToString()), decimal.Parse(drv["pret_tva"].ToString()), decimal.Parse(drv["cantitate"].ToString()) - 1, drv["denumire_articol"].ToString(), drv["um"].ToString(), drv["cod_gestiune"].ToString(), drv["denumire_gestiune"].ToString(), drv["cont_ven"].ToString(), drv["categorie"].ToString());
		}

		private void vistaButton_StergeArticol_Click(object sender, EventArgs e)
		{
			//Verifica daca are articole in comanda
			if (bs_ComenziDetalii.Count == 0) return;

			//Verific daca bonul se poate anula
			if (_bon.StareBon != StareComanda.Deschisa) return;


			//Se determina articolul ce trebuie sters
			var drv = bs_ComenziDetalii.Current as DataRowView;
			// The earlier Count check means a current row is expected here.
			var denumireArticol = drv["denumire_articol"].ToString().Trim();

			//Daca nu are drepturi , se cere username + parola
            if (globalShare.currentUser.ActionRights[EActionRights.AnuleazaArticol] == false)
            {
	            // A user without the AnuleazaArticol right must log in as a user who has it. The
	            // dialog is disposed on every path.
	            var f = new BaseLine.Forms.Form_Autentificare(true, "Anulare  articol" + Environment.NewLine + denumireArticol);
	            if (f.ShowDialog(this) == DialogResult.OK)
	            {
		            if (f.SelectedUser.ActionRights[EActionRights.AnuleazaArticol] == false)
		            {
			            f.Dispose();
			            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Error);
			            return;
		            }
	            }
	            else
	            {
		            f.Dispose();
		            return;
	            }
	            f.Dispose();

            }
			
			//Verifica daca este sigur userul , ss mai anuleze inca o data
			if (Form_MessageBox.Show("Sigur doriti sa anulati acest articol?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Question) == DialogResult.No) return;

			//Se anuleaza lcoal 
			drv["anulat"] = true;
			// The cancel flag is committed to the row before the total check so the recomputed
			// total excludes this line. If the total would be below zero, the flag is reverted and
			// nothing is written.
			drv.EndEdit();

			if (TOTALPLATA_FARA_DISCOUNT_CLIENT() < 0)
			{
				drv["anulat"] = false;
				drv.EndEdit();
				Form_MessageBox.Show("Nu puteti anula acest articol deoarece totalul comenzii va deveni negativ.", ESVGImage.Error);
				return;
			}

			drv["data_anulare"] = DateTime.Now;
			// Math.Abs followed by negation makes the amounts negative whatever their sign was,
			// for example quantity 2 and total 10 become -2 and -10. Only anulat and data_anulare
			// are written to comenzi_detalii; the negated amounts stay in the local row.
			drv["cantitate"] = -Math.Abs(decimal.Parse(drv["cantitate"].ToString()));
			drv["valoare"] = -Math.Abs(decimal.Parse(drv["valoare"].ToString()));
			drv["valoare_tva"] = -Math.Abs(decimal.Parse(drv["valoare_tva"].ToString()));
			drv["total"] = -Math.Abs(decimal.Parse(drv["total"].ToString()));
			drv.EndEdit();

			// Repaints the row so the strike-through and the cancelled colours appear at once.
			extendedDataGridView_ArticoleVandute.InvalidateRow(extendedDataGridView_ArticoleVandute.CurrentRow.Index);

			var server = globalShare.GetDataConnectionServer(true);
			var cmd = new FirebirdSql.Data.FirebirdClient.FbCommand("", server);
			ControlLibrary2015.Functions.OpenConnection(server);
			try
			{
				// The detail update and the header update share one transaction, so they are
				// committed together or not at all.
				cmd.Transaction = server.BeginTransaction();

				//Se antulez detaliul
				cmd.CommandText = "UPDATE comenzi_detalii SET anulat=1,data_anulare=@data_anulare WHERE id=@id";
				cmd.Parameters.Add("@data_anulare", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp).Value = drv["data_anulare"];
				cmd.Parameters.Add("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = drv["id"];
				modificareLocala = true;
				cmd.ExecuteNonQuery();

				// Se actualizeaza antetul
				var drvAntet = bs_Comenzi.Current as DataRowView;
				// Header totals are recomputed from the local rows, which now include the
				// cancelled line.
				drvAntet["valoare"] = VALOARE();
				drvAntet["valoare_tva"] = TVA();
				drvAntet["total"] = TOTALPLATA();
				drvAntet.EndEdit();
				cmd.Parameters.Clear();
				cmd.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id";
				cmd.Parameters.Add("@valoare", FirebirdSql.Data.FirebirdClient.FbDbType.Numeric).Value = drvAntet["valoare"];
				cmd.Parameters.Add("@valoare_tva", FirebirdSql.Data.FirebirdClient.FbDbType.Numeric).Value = drvAntet["valoare_tva"];
				cmd.Parameters.Add("@total", FirebirdSql.Data.FirebirdClient.FbDbType.Numeric).Value = drvAntet["total"];
				cmd.Parameters.Add("@id", FirebirdSql.Data.FirebirdClient.FbDbType.Integer).Value = drvAntet["id"];
				modificareLocala = true;
				cmd.ExecuteNonQuery();

				cmd.Transaction.Commit();

			}
			catch (Exception Ex)
			{
				// RejectChanges reverts every uncommitted change in ds_Data, not only this row. A
				// failing rollback is ignored, and FbServer is cleared.
				ds_Data.RejectChanges();
				if (cmd.Transaction != null)
				{
					try
					{
						cmd.Transaction.Rollback();
					}
					catch
					{
					}
				}
				globalShare.FbServer = null;
				Form_MessageBox.Show(Ex.Message, ESVGImage.Error);
			}
			finally
			{
				// Runs whether or not the statements succeeded, closing the connection and
				// disposing the transaction and command.
				ControlLibrary2015.Functions.CloseConnection(server);
				if (cmd.Transaction != null) cmd.Transaction.Dispose();
				cmd.Dispose();
			}
			RefreshInformatiiComanda();
			SetButtonStates();
			// The customer display shows the row's name, quantity with three decimals and total
			// with two, as the row holds them after the commit or the reject.
			BaseLine.Classes.globalShare._customerDisplay.ShowText(drv["denumire_articol"].ToString(), decimal.Parse(drv["cantitate"].ToString()).ToString("N3"), drv["um"].ToString(), decimal.Parse(drv["total"].ToString()).ToString("N2"));
			if (_timer != null)
			{
				// Stopping and starting again restarts the timer's interval from now.
				_timer.Stop();
				_timer.Start();
			}
			
			
		}
		#endregion
	}
}
