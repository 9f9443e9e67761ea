/*
 * Adds a sold article to the self-service receipt, or, in continuous scale-reading mode, only
 * stages it for the scale display. Before adding, it validates the quantity, checks available
 * server stock when negative stock is disallowed, and resolves the stock location (gestiune), by
 * walking the article's group hierarchy or asking the user. Inside one Firebird transaction it
 * opens a new receipt if needed. It then either merges the quantity into a matching pending line
 * through ActualizeazaCantitate, or inserts a new comenzi_detalii row and rewrites the receipt
 * totals in both the local dataset and the database. On failure the dataset changes are rejected
 * and the transaction is rolled back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using CashRegisters;
using ControlLibrary2015;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;

namespace MarketLine.Forms
{
  public partial class Form_SelfService : Form
  {
    /// <summary>
    /// Works on shared form state: _bon (the current receipt), ds_Data with its binding sources
    /// bs_Comenzi and bs_ComenziDetalii, SelectedArticol and the modificareLocala flag. Every early
    /// return leaves the receipt unchanged.
    /// </summary>
    private void AdaugaArticolLaComanda(ArticolVandut articol)
    {
      // With continuous scale reading on, the article is only kept in articolCantar and shown in
      // the labels, and nothing is written. A null article with the option on falls through to the
      // else branch and returns there.
      if (articol != null && vistaCheckBox_CitireContinuaCantar.Checked)
      {
        articolCantar = articol;
        lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
        // An empty unit of measure is displayed as kilograms.
        lbl_PretUnitarProdusCantar.Text = articolCantar.Pret_TVA.ToString("N2") + " RON / " + (articolCantar.Um == string.Empty ? " kg" : articolCantar.Um);
      }
      else
      {
        if (articol == null)
        {
          return;
        }

        // A zero quantity is refused. Negative quantities are not rejected by this check.
        if (articol.Cantitate == 0m)
        {
          Form_MessageBox.Show("Nu puteti vinde " + articol.Cantitate.ToString("N3") + " " + articol.Um + " din produsul " + articol.Denumire + ".", globalShare.messageBoxTitle);
          return;
        }
          
        // Catches a barcode scanned into the quantity field. The quantity is formatted with no
        // decimals and stripped of space, comma and point separators, so a 13-digit code read as a
        // number is tested as a digit string.
        if (Ean13.IsEan13Valid(articol.Cantitate.ToString("N0").Replace(" ", "").Replace(",", "").Replace(".", "")))
        {
          Form_MessageBox.Show("Atentie! Ati scanat codul de bare in campul cantitate." + Environment.NewLine + "Va rog sa modificati.");
          return;
        }
          
        // Quantities above 100 need explicit confirmation, and answering No aborts.
        if (articol.Cantitate > 100)
        {
          if (Form_MessageBox.Show("Atentie. Cantitatea introdusa este foarte mare." + Environment.NewLine + "Sunteti sigur ca doriti sa continuati?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Question) == DialogResult.No)
          {
            return;
          }
        }

        // An empty receipt dated before today is cancelled first, so the article is not added to a
        // stale receipt from an earlier day.
        if (TOTALPLATA() == 0m && _bon.DataComanda.Date < DateTime.Now.Date)
        {
          AnuleazaBon();
        }
        // DISCOUNT, DISCOUNT CLIENT… and ADAOS are pseudo-articles. They skip the stock check and
        // location choice, and further down they are inserted already marked as ordered and
        // served.
        bool isNonStockArticol = articol.Denumire == "DISCOUNT" || articol.Denumire.StartsWith("DISCOUNT CLIENT") || articol.Denumire == "ADAOS";
        bool isDeductFromGestiuneWhenSold = !articol.Nestocat;
        // Articles with an empty code skip both the stock check and the location resolution.
        if (articol.Cod != string.Empty)
        {
          // Stock is checked only for stock-tracked, real, non-service articles, and only when the
          // configuration forbids negative stock.
          if (isDeductFromGestiuneWhenSold && !isNonStockArticol && !articol.IsServiciu && !ConfigGlobal.allow_negative_stock)
          {
            FbCommand cmdStoc = new FbCommand("", globalShare.GetDataConnectionServer());
            // Available stock is stoc minus the reserved stoc_tmp, with a null reservation counted
            // as 0. Locations that have an ospatari_gestiuni row for cod_ospatar 0 are excluded by
            // the LEFT JOIN … IS NULL filter.
            cmdStoc.CommandText = "SELECT (a.stoc-coalesce(a.stoc_tmp,0)) as stoc FROM articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=0 WHERE (og.cod_gestiune is null) AND a.cod=@cod AND a.cod_gestiune=@cod_gestiune";
            cmdStoc.Parameters.Add("@cod", FbDbType.VarChar).Value = articol.Cod ?? string.Empty;
            cmdStoc.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = articol.CodGestiune ?? string.Empty;
            object results;
            try
            {
              Functions.OpenConnection(cmdStoc.Connection);
              results = cmdStoc.ExecuteScalar();
            }
            catch (Exception exStoc)
            {
              Form_MessageBox.Show(exStoc.Message, globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Error);
              // A query error aborts the sale. The finally block still closes the connection.
              return;
            }
            finally
            {
              Functions.CloseConnection(cmdStoc.Connection);
            }
            // No matching row, or a value that does not parse, leaves the stock at 0, which is
            // reported as no stock.
            decimal result = 0;
            if (results != null)
            {
              decimal.TryParse(results.ToString(), out result);
            }

            articol.Stoc = result;
            if (articol.Stoc <= 0)
            {
              Form_MessageBox.Show("Nu exista stoc.");
              return;
            }

            // The quantity exceeds stock, so an edit dialog opens with location, activity, account
            // and unit locked, leaving only the quantity changeable. For example, with stock 2.5
            // and quantity 3, the title offers 2.500 as the maximum. OK takes the edited quantity,
            // and any other result aborts.
            if (articol.Cantitate > articol.Stoc)
            {
              Form_ModificaArticol formModifica = new Form_ModificaArticol(articol, "Depasire stoc!!." + Environment.NewLine + "Cantitatea maxima ce poate fi vanduta: " + articol.Stoc.ToString("N3") + " " + articol.Um + ".")
              {
                cbo_GestiuneCantitativValorica =
                {
                  Enabled = false
                },
                cbo_Activitate =
                {
                  Enabled = false
                },
                txt_Cont =
                {
                  ReadOnly = true
                },
                txt_UM =
                {
                  ReadOnly = true
                },
                Text = "Cantitatea maxima ce poate fi vanduta: " + articol.Stoc.ToString("N3")
              };
              if (formModifica.ShowDialog() == DialogResult.OK)
              {
                articol.Cantitate = formModifica.Cantitate;
                formModifica.Dispose();
              }
              else
              {
                formModifica.Dispose();
                return;
              }
            }

            // Checked again after the dialog, because the user may confirm a quantity still above
            // stock. For example, 2.5 − 3 < 0 is refused.
            if (articol.Stoc - articol.Cantitate < 0)
            {
              Form_MessageBox.Show("Nu este permisa vanzarea pe stoc negativ." + Environment.NewLine + "Stocul actual al articolului este " + result.ToString() + " " + articol.Um + ".");
              return;
            }
          }
        }
        if (articol.Cod != string.Empty)
        {
          // Articles that may not be sold in fractional quantities stop here.
          if (!articol.PoateVindeFractionat())
          {
            return;
          }

          // With exactly one stock location defined, it is assigned without asking.
          if (articol.CodGestiune == string.Empty && !isNonStockArticol && !articol.IsServiciu && dtToateGestiunile.Rows.Count == 1)
          {
            articol.CodGestiune = dtToateGestiunile.Rows[0]["cod_gestiune"].ToString();
            articol.DenumireGestiune = dtToateGestiunile.Rows[0]["denumire_gestiune"].ToString();
          }

          if (articol.CodGestiune == string.Empty && !isNonStockArticol && !articol.IsServiciu)
          {
            // The configured default location is the fallback if no group in the hierarchy carries
            // a location.
            string codGestiune = ConfigGlobal.cod_gestiune_implicita;
            string denGestiune = ConfigGlobal.denumire_gestiune_implicita;
            bool isfoundImplicita = false;
            string codGrupa = articol.CodGrupa.Trim();
            // Walks up the dotted group code until a group with a location is found. For example,
            // "01.02.03" becomes "01.02", then "01". For "01", LastIndexOf('.') is −1, so
            // Remove(0) yields "" and the loop ends. A group code missing from ARTICOLE_GRUPE
            // clears codGrupa and stops the walk.
            while (!isfoundImplicita && codGrupa != string.Empty)
            {
              // SingleOrDefault throws if two groups share the same trimmed code.
              DataRow rowArticolGrupa = ds_Data.ARTICOLE_GRUPE.Where(gr => gr.COD.Trim() == codGrupa).SingleOrDefault();
              if (rowArticolGrupa != null)
              {
                if (rowArticolGrupa["cod_gestiune"].ToString().Trim() != string.Empty)
                {
                  codGestiune = rowArticolGrupa["cod_gestiune"].ToString().Trim();
                  denGestiune = rowArticolGrupa["denumire_gestiune"].ToString().Trim();
                  isfoundImplicita = true;
                }
                else
                {
                  codGrupa = codGrupa.Remove(codGrupa.LastIndexOf('.') > 0 ? codGrupa.LastIndexOf('.') : 0);
                }
              }
              else
              {
                codGrupa = string.Empty;
                isfoundImplicita = true;
              }
            }

            // The user is asked unless the location comes from the article's own group and has a
            // GESTIUNI_SETARI entry. A location inherited from a parent group or the default
            // changes codGrupa. An article with no group, or a location with no settings row, also
            // forces the dialog.
            if (codGrupa.Trim() != articol.CodGrupa.Trim() || articol.CodGrupa.Trim() == string.Empty || ds_Data.GESTIUNI_SETARI.Where(a => a.COD_GESTIUNE == codGestiune).Count() == 0)
            {
              if (!articol.IsServiciu)
              {
                // The dialog is preselected with the computed location. Cancel or an empty choice
                // aborts the sale.
                Form_AlegeGestiune formGestiuni = new Form_AlegeGestiune(articol.Denumire, codGestiune);
                if (formGestiuni.ShowDialog() == DialogResult.Cancel)
                {
                  formGestiuni.Dispose();
                  return;
                }

                if (formGestiuni.CodGestiune == string.Empty)
                {
                  formGestiuni.Dispose();
                  Form_MessageBox.Show("Trebuie sa alegeti gestiunea de descarcare pentru a putea vinde acest articol.");
                  return;
                }

                codGestiune = formGestiuni.CodGestiune;
                denGestiune = formGestiuni.DenumireGestiune;
                formGestiuni.Dispose();
              }
            }
            // The resolved location is written to the article, to its cached row, and to every
            // articole row with this code, so later sales reuse it. AcceptChanges keeps the cached
            // row from showing as a pending edit.
            articol.CodGestiune = codGestiune;
            articol.DenumireGestiune = denGestiune;
            articol.Row["cod_gestiune"] = codGestiune;
            articol.Row["denumire_gestiune"] = denGestiune;
            articol.Row.AcceptChanges();
            FbCommand cmd = new FbCommand("", globalShare.GetDataConnectionServer());
            cmd.CommandText = "UPDATE articole SET cod_gestiune=@cod_gestiune,denumire_gestiune=@denumire_gestiune WHERE cod=@cod";
            cmd.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = articol.CodGestiune;
            cmd.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = articol.DenumireGestiune;
            cmd.Parameters.Add("@cod", FbDbType.VarChar).Value = articol.Cod;
            Functions.OpenConnection(cmd.Connection);
            try
            {
              // A failed update is swallowed. The locally assigned location still applies to this
              // sale.
              cmd.ExecuteNonQuery();
            }
            catch
            {
              // ignored
            }
            finally
            {
              Functions.CloseConnection(cmd.Connection);
            }
          }
        }

        // The price is resolved for the receipt's client. A zero price asks the user for the
        // missing data, and Cancel aborts.
        articol.GetPret(_bon.ClientBon);
        if (articol.Pret_TVA == 0 && articol.QueryUserForData() == DialogResult.Cancel)
          return;

        FbCommand command = new FbCommand("", globalShare.GetDataConnectionServer());

        // When set, the open-receipts list is reloaded at the end.
        bool isNewBon = false;
        
        try
        {
          Functions.OpenConnection(command.Connection);
          // One transaction covers opening a new receipt, inserting the line and updating the
          // receipt totals, so they succeed or fail together.
          command.Transaction = command.Connection.BeginTransaction();
          // A new receipt is opened when none exists yet or the current one is no longer open.
          if (_bon.IdComanda == 0 || _bon.StareBon != StareComanda.Deschisa)
          {
            DeschideBonNou(command.Transaction);
            isNewBon = true;
          }

          try
          {
            // When cumulation is enabled, the article is merged into a line with the same
            // non-empty code, location and VAT-inclusive price. That line must not yet be ordered,
            // served or cancelled.
            if (ConfigGlobal.cumuleaza_articole_vanzare)
            {
              DataRow comandaDetaliu = ds_Data.COMENZI_DETALII.Where(articolComanda => articolComanda.COD_ARTICOL == articol.Cod &&
                                                                                       articolComanda.COD_ARTICOL != string.Empty &&
                                                                                       articolComanda.COD_GESTIUNE == articol.CodGestiune &&
                                                                                       articolComanda.PRET_TVA == articol.Pret_TVA &&
                                                                                       !Functions.ParseBoolObject(articolComanda.COMANDAT) &&
                                                                                       !Functions.ParseBoolObject(articolComanda.SERVIT) &&
                                                                                       !Functions.ParseBoolObject(articolComanda.ANULAT)).FirstOrDefault();
              if (comandaDetaliu != null)
              {
                // The line must also be found in the binding source. It is then selected and the
                // transaction committed, which commits any receipt just opened.
                // ActualizeazaCantitate receives the old plus the new quantity, for example 2 + 1
                // = 3. This branch resets the input fields itself, because it returns before the
                // common tail.
                int findComanda = bs_ComenziDetalii.Find("id", comandaDetaliu["id"]);
                if (findComanda >= 0)
                {
                  bs_ComenziDetalii.Position = findComanda;
                  command.Transaction.Commit();
                  ActualizeazaCantitate(comandaDetaliu, int.Parse(comandaDetaliu["tva"].ToString()),
                    decimal.Parse(comandaDetaliu["pret_tva"].ToString()),
                    decimal.Parse(comandaDetaliu["cantitate"].ToString()) + articol.Cantitate,
                    comandaDetaliu["denumire_articol"].ToString(),
                    comandaDetaliu["um"].ToString(), comandaDetaliu["cod_gestiune"].ToString(), comandaDetaliu["denumire_gestiune"].ToString(), comandaDetaliu["cont_ven"].ToString(), comandaDetaliu["categorie"].ToString());
                  articol.Stoc -= articol.Cantitate;

                  if (SelectedArticol != null)
                  {
                    SelectedArticol.RefreshIconitaStoc();
                    SelectedArticol = null;
                  }
                  txt_CautaArticol.Text = "";
                  txt_Cantitate.Text = "1.000";
                  if (panel_ArticoleVandute.Visible == false && ConfigGlobal.leave_table_after_valid_order)
                  {
                    ShowMainArticolePanel(panel_ArticoleVandute);
                  }

                  RefreshInformatiiComanda();
                  SetButtonStates();
                  return;
                }
              }
            }
          }
          catch (Exception ex1)
          {
            // Errors in the merge lookup show a message and return. The outer finally closes the
            // connection.
            Form_MessageBox.Show(ex1.Message, globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Error);
            return;
          }
          // VAT is extracted from a VAT-inclusive total. For example, price 10.00 × quantity 3
          // gives valoare 30.00. With Tva 19, tva = 30 × 19 / 119 = 4.789… → 4.79. The net unit
          // price is (30 − 4.79) / 3 = 8.40333… → 8.4033.
          decimal valoare = Math.Round(articol.Pret_TVA * articol.Cantitate, 2, MidpointRounding.AwayFromZero);
          decimal tva = 0;
          tva = Math.Round(valoare * articol.Tva / (100 + articol.Tva), 2, MidpointRounding.AwayFromZero);
          articol.Pret = Math.Round((valoare - tva) / articol.Cantitate, 4, MidpointRounding.AwayFromZero);
          // The local row is built first and its values are then passed as parameters, so the
          // dataset and the database hold the same data.
          DataRow linie = ds_Data.COMENZI_DETALII.NewRow();          
          // The id is drawn inside the same transaction.
          linie["id"] = globalShare.GetNextValue("id", "comenzi_detalii", command.Transaction);
          linie["id_comanda"] = _bon.IdComanda;
          linie["cod_gestiune"] = articol.CodGestiune.Trim();
          linie["denumire_gestiune"] = articol.DenumireGestiune.Trim();
          linie["cod_articol"] = articol.Cod;
          linie["denumire_articol"] = articol.Denumire.Trim();
          linie["denumire_tip"] = articol.DenumireTip.Trim();
          linie["um"] = articol.Um;
          linie["tva"] = articol.Tva;
          linie["cantitate"] = articol.Cantitate;
          linie["pret"] = articol.Pret;
          linie["pret_tva"] = articol.Pret_TVA;
          linie["total"] = valoare;
          linie["valoare_tva"] = tva;
          linie["valoare"] = (valoare - tva);
          linie["cont_ven"] = articol.ContVenituri.Trim();
          linie["cont_che"] = articol.ContCheltuieli.Trim();
          linie["data_adaugare"] = DateTime.Now;
          // data_comanda and data_servire are inlined into the SQL as either NULL or
          // current_timestamp. Pseudo-articles get the server time, while regular lines stay
          // unordered and unserved.
          string dataServireAsConstant = "NULL";
          string dataComandaAsConstant = "NULL";
          if (articol.Denumire == "DISCOUNT" || articol.Denumire.StartsWith("DISCOUNT CLIENT") || articol.Denumire == "ADAOS")
          {
            dataComandaAsConstant = "current_timestamp";
            linie["data_comanda"] = DateTime.Now;
            linie["comandat"] = true;
            dataServireAsConstant = "current_timestamp";
            linie["data_servire"] = DateTime.Now;
            linie["servit"] = true;
          }
          else
          {
            linie["comandat"] = false;
            linie["servit"] = false;
          }

          linie["preparat"] = false;
          linie["anulat"] = false;
          linie["n_tiparit"] = false;
          linie["specificatii"] = articol.Specificatii;
          // The menu fields are set only on the local row, because the INSERT below does not list
          // these columns.
          linie["id_meniu"] = "-1";
          linie["id_grup_meniu"] = "-1";
          linie["nr_meniuri"] = "0";
          linie["categorie"] = articol.Categorie;
          ds_Data.COMENZI_DETALII.Rows.Add(linie);
          // Selects the newly added row, which is last in the binding source.
          bs_ComenziDetalii.Position = bs_ComenziDetalii.Count - 1;
          // In the database, data_adaugare takes the server's current_timestamp, while the local
          // row holds the client's DateTime.Now.
          command.CommandText = "INSERT INTO comenzi_detalii(id,id_comanda,cod_gestiune,denumire_gestiune,cod_articol,denumire_articol,denumire_tip " +
                                ",um,tva,cantitate,pret,pret_tva,valoare,valoare_tva,total,cont_ven,cont_che,data_adaugare,comandat,data_comanda " +
                                ",preparat,data_preparat,servit,data_servire,anulat,data_anulare,specificatii,n_tiparit,categorie) " +
                                "VALUES(@id,@id_comanda,@cod_gestiune,@denumire_gestiune,@cod_articol,@denumire_articol,@denumire_tip " +
                                ",@um,@tva,@cantitate,@pret,@pret_tva,@valoare,@valoare_tva,@total,@cont_ven,@cont_che,current_timestamp,@comandat," + dataComandaAsConstant + " " +
                                ",@preparat,NULL,@servit," + dataServireAsConstant + ",@anulat,NULL,@specificatii,@n_tiparit,@categorie)";
                                       
          command.Parameters.Add("@id", FbDbType.Integer).Value = linie["id"];
          command.Parameters.Add("@id_comanda", FbDbType.Integer).Value = linie["id_comanda"];
          command.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = linie["cod_gestiune"];
          command.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = linie["denumire_gestiune"];
          command.Parameters.Add("@cod_articol", FbDbType.VarChar).Value = linie["cod_articol"];
          command.Parameters.Add("@denumire_articol", FbDbType.VarChar).Value = linie["denumire_articol"];
          command.Parameters.Add("@denumire_tip", FbDbType.VarChar).Value = linie["denumire_tip"];
          command.Parameters.Add("@um", FbDbType.VarChar).Value = linie["um"];
          command.Parameters.Add("@tva", FbDbType.Integer).Value = linie["tva"];
          command.Parameters.Add("@cantitate", FbDbType.Numeric).Value = linie["cantitate"];
          command.Parameters.Add("@pret", FbDbType.Numeric).Value = linie["pret"];
          command.Parameters.Add("@pret_tva", FbDbType.Numeric).Value = linie["pret_tva"];
          command.Parameters.Add("@valoare", FbDbType.Numeric).Value = linie["valoare"];
          command.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = linie["valoare_tva"];
          command.Parameters.Add("@total", FbDbType.Numeric).Value = linie["total"];
          command.Parameters.Add("@cont_ven", FbDbType.VarChar).Value = linie["cont_ven"];
          command.Parameters.Add("@cont_che", FbDbType.VarChar).Value = linie["cont_che"];
          // Boolean flags are sent as SmallInt values.
          command.Parameters.Add("@comandat", FbDbType.SmallInt).Value = linie["comandat"];
          command.Parameters.Add("@preparat", FbDbType.SmallInt).Value = linie["preparat"];
          command.Parameters.Add("@servit", FbDbType.SmallInt).Value = linie["servit"];
          command.Parameters.Add("@anulat", FbDbType.SmallInt).Value = linie["anulat"];
          command.Parameters.Add("@specificatii", FbDbType.Integer).Value = linie["specificatii"];
          command.Parameters.Add("@n_tiparit", FbDbType.SmallInt).Value = linie["n_tiparit"];
          command.Parameters.Add("@categorie", FbDbType.VarChar).Value = linie["categorie"];
          modificareLocala = true;
          command.ExecuteNonQuery();
          // Receipt totals are recomputed by VALOARE, TVA and TOTALPLATA with the new line
          // included. They are written to the current receipt row, then persisted in the same
          // transaction.
          DataRowView comanda = bs_Comenzi.Current as DataRowView;
          comanda["valoare"] = VALOARE();
          comanda["valoare_tva"] = TVA();
          comanda["total"] = TOTALPLATA();
          comanda.EndEdit();
          // Clearing the parameters lets the same command run the totals update.
          command.Parameters.Clear();
          command.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id_comanda";
          command.Parameters.Add("@valoare", FbDbType.Numeric).Value = comanda["valoare"];
          command.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = comanda["valoare_tva"];
          command.Parameters.Add("@total", FbDbType.Numeric).Value = comanda["total"];
          command.Parameters.Add("@id_comanda", FbDbType.Integer).Value = comanda["id"];
          modificareLocala = true;
          command.ExecuteNonQuery();

          // Local stock is reduced only after both writes succeed.
          articol.Stoc -= articol.Cantitate;
          if (SelectedArticol != null)
          {
            SelectedArticol.RefreshIconitaStoc();
            SelectedArticol = null;
          }

          modificareLocala = true;
          command.Transaction.Commit();

          // After the commit, the rows are marked unchanged so the dataset matches the database.
          // The line is then shown on the customer display.
          ds_Data.COMENZI_DETALII.AcceptChanges();
          ds_Data.COMENZI.AcceptChanges();
          globalShare._customerDisplay.ShowText(linie["denumire_articol"].ToString(), decimal.Parse(linie["cantitate"].ToString()).ToString("N3"), linie["um"].ToString(), decimal.Parse(linie["total"].ToString()).ToString("N2"));
          if (_timer != null)
          {
            // Stop followed by Start restarts the timer's countdown after each added article.
            _timer.Stop();
            _timer.Start();
          }
        }
        catch (Exception ex)
        {
          // RejectChanges on the whole dataset drops the new row, the edited totals and any other
          // pending local changes. FbServer is cleared whether or not the rollback succeeds.
          ds_Data.RejectChanges();
          if (command.Transaction != null)
          {
            try
            {
              command.Transaction.Rollback();
            }
            catch
            {
              globalShare.FbServer = null;
            }
          }

          globalShare.FbServer = null;
          Form_MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace);
        }
        finally
        {
          Functions.CloseConnection(command.Connection);
        }

        // The search and quantity inputs are reset after both success and failure in the
        // transaction block.
        txt_CautaArticol.Text = "";
        txt_Cantitate.Text = "1.000";
        // A newly opened receipt makes the list of open receipts reload, even if the insert later
        // failed.
        if (isNewBon)
        {
          CitesteBonurileDeschise();
        }

        RefreshInformatiiComanda();
        if (panel_ArticoleVandute.Visible == false && ConfigGlobal.leave_table_after_valid_order)
        {
          ShowMainArticolePanel(panel_ArticoleVandute);
        }

        SetButtonStates();
        // The helper scrollbar column is re-evaluated, since the sold-articles grid may have
        // gained a row.
        extendedDataGridView_ArticoleVandute.ShowHideScrollBarHelperColumn();
      }
    }
  }
}
