/*
 * Adds one sold article to the open receipt. It first runs a chain of checks that can each end the
 * call with false: scale mode, zero or negative quantity, a barcode typed as quantity, stock, and
 * the choice of warehouse. It then rounds the price, opens a Firebird transaction, and either
 * merges the article into a matching line or inserts a new comenzi_detalii row. In the same
 * transaction it rewrites the receipt totals in comenzi, keeping the local dataset and the
 * database in step. For a product with SGR packaging, ActualizeazaAmbalajSGR calls
 * AdaugaArticolLaComanda again to add or resize the linked packaging line.
 */
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using ControlLibrary2015;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.CheckBoxes;
using ControlLibrary2015.ComboBoxes;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using ControlLibrary2015.TextBoxes;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
  public partial class Form_MarketSell : Form
  {
    /// <summary>
    /// Returns true only when the article ends up on the receipt, either as a new line or merged
    /// into an existing one. Every rejection, cancelled dialog or database error returns false. On
    /// success it clears txt_CautaArticol and resets txt_Cantitate to "1.000".
    /// </summary>
    private bool AdaugaArticolLaComanda(ArticolVandut articol)
    {
      // In continuous scale reading mode the article is only remembered in articolCantar and shown
      // in the scale labels. Nothing is added to the receipt and the call returns false. This
      // check runs before the null check, so a null article in scale mode simply falls through and
      // is rejected below.
      if (articol != null && vistaCheckBox_CitireContinuaCantar.Checked)
      {
        articolCantar = articol;
        lbl_DenumireProdusCantar.Text = articolCantar.Denumire;
        // When Um is empty the unit defaults to kg, e.g. Pret_TVA 12.5 shows as "12.50 RON /  kg".
        lbl_PretUnitarProdusCantar.Text = articolCantar.Pret_TVA.ToString("N2") + " RON / " + (articolCantar.Um == string.Empty ? " kg" : articolCantar.Um);
        return false;
      }
      if (articol == null)
        return false;
      if (articol.Cantitate == 0M)
      {
        Form_MessageBox.Show("Nu puteti vinde " + articol.Cantitate.ToString("N3") + " " + articol.Um + " din produsul " + articol.Denumire + ".", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Error);
        return false;
      }
      // A negative quantity is a reversal (stornare) and needs the PROD_VID_ECRAN_CASA_DECUPLARI
      // right. If RequestRight refuses, nothing is added.
      if (articol.Cantitate < 0M && !globalShare.currentUser.RequestRight(EActionRights.PROD_VID_ECRAN_CASA_DECUPLARI, "Stornare articol " + articol.Denumire + Environment.NewLine + "Cantitate: " + articol.Cantitate.ToString("N3")))
        return false;
      // The quantity is formatted as a whole number and stripped of spaces, commas and dots,
      // leaving only its digits. If those digits pass the EAN-13 check, a barcode was most likely
      // scanned into the quantity field, so the article is rejected.
      if (Ean13.IsEan13Valid(articol.Cantitate.ToString("N0").Replace(" ", "").Replace(",", "").Replace(".", "")))
      {
        Form_MessageBox.Show("Atentie! Ati scanat codul de bare in campul cantitate." + Environment.NewLine + "Va rog sa modificati.", ESVGImage.Error);
        return false;
      }
      // Quantities above 100 need explicit confirmation; answering No aborts the call.
      if (articol.Cantitate > 100M && Form_MessageBox.Show("Atentie. Cantitatea introdusa este foarte mare." + Environment.NewLine + "Sunteti sigur ca doriti sa continuati?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.Question) == DialogResult.No)
        return false;
      // An empty receipt (total 0) dated before today is passed to AnuleazaBon before anything is
      // added to it.
      if (this.TOTALPLATA() == 0M && this._bon.DataComanda.Date < DateTime.Now.Date)
        this.AnuleazaBon();
      // Discount and markup lines are recognised only by their names. They skip the stock check
      // and warehouse selection, and later they are stored as already ordered and served.
      bool isNonStockArticol = articol.Denumire == "DISCOUNT" || articol.Denumire.StartsWith("DISCOUNT CLIENT") || articol.Denumire == "ADAOS";
      bool isDeductFromGestiuneWhenSold = !articol.Nestocat;
      // The stock check runs only for a coded, stocked product that is not a discount, markup or
      // service. The quantity must be non-negative and the negative-stock setting must be off.
      if (articol.Cod != string.Empty && isDeductFromGestiuneWhenSold && (!isNonStockArticol && !articol.IsServiciu) && (articol.Cantitate >= 0M && !ConfigGlobal.allow_negative_stock))
      {
        FbCommand dataConnectionServer = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
        // Available stock is stoc minus stoc_tmp. The LEFT JOIN with the "og.cod_gestiune is null"
        // filter excludes warehouses that have an ospatari_gestiuni row for cod_ospatar 0; for
        // those the query returns no row.
        dataConnectionServer.CommandText = "SELECT (a.stoc-coalesce(a.stoc_tmp,0)) as stoc FROM articole a LEFT JOIN ospatari_gestiuni og on a.cod_gestiune = og.cod_gestiune AND og.cod_ospatar=0 WHERE (og.cod_gestiune is null) AND a.cod=@cod AND a.cod_gestiune=@cod_gestiune";
        dataConnectionServer.Parameters.Add("@cod", FbDbType.VarChar).Value = articol.Cod;
        dataConnectionServer.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = articol.CodGestiune;
        object obj;
        try
        {
          Functions.OpenConnection(dataConnectionServer.Connection);
          obj = dataConnectionServer.ExecuteScalar();
        }
        finally
        {
          Functions.CloseConnection(dataConnectionServer.Connection);
        }
        // No row, or a value that does not parse, leaves the stock at 0, which is reported as "Nu
        // exista stoc".
        decimal result = 0M;
        if (obj != null)
          decimal.TryParse(obj.ToString(), out result);
        articol.Stoc = result;
        if (articol.Stoc <= 0M)
        {
          Form_MessageBox.Show("Nu exista stoc.", ESVGImage.Error);
          return false;
        }
        if (articol.Cantitate > articol.Stoc)
        {
          // When the quantity exceeds the stock, the operator can only correct the quantity: the
          // warehouse, activity, account and unit fields are locked. OK takes the new quantity,
          // while any other result aborts.
          Form_ModificaArticol formModificaArticol = new Form_ModificaArticol(articol, "Depasire stoc.\r\nCantitatea maxima ce poate fi vanduta: " + articol.Stoc.ToString("N3") + " " + articol.Um + ".");
          formModificaArticol.cbo_GestiuneCantitativValorica.Enabled = false;
          formModificaArticol.cbo_Activitate.Enabled = false;
          formModificaArticol.txt_Cont.ReadOnly = true;
          formModificaArticol.txt_UM.ReadOnly = true;
          formModificaArticol.Text = "Cantitatea maxima ce poate fi vanduta: " + articol.Stoc.ToString("N3");
          if (formModificaArticol.ShowDialog() == DialogResult.OK)
          {
            articol.Cantitate = formModificaArticol.Cantitate;
            formModificaArticol.Dispose();
          }
          else
          {
            formModificaArticol.Dispose();
            return false;
          }
        }
        // The edited quantity from the dialog is checked again here, so a value still above stock
        // is refused. For example, stock 2.000 with a corrected quantity of 3 is rejected.
        if (articol.Stoc - articol.Cantitate < 0M)
        {
          Form_MessageBox.Show("Nu este permisa vanzarea pe stoc negativ." + Environment.NewLine + "Stocul actual al articolului este " + result.ToString() + " " + articol.Um + ".", ESVGImage.Error);
          return false;
        }
      }
      if (!Functions.IsNullOrEmpty(articol.Cod))
      {
        // PoateVindeFractionat can veto the sale, presumably for a fractional quantity of an
        // article that must be sold whole; a false result ends the call.
        if (!articol.PoateVindeFractionat())
          return false;
        // With exactly one warehouse loaded, an article without a warehouse gets that one
        // automatically and no dialog is shown.
        if (articol.CodGestiune == string.Empty && !isNonStockArticol && !articol.IsServiciu && this.dtToateGestiunile.Rows.Count == 1)
        {
          articol.CodGestiune = this.dtToateGestiunile.Rows[0]["cod_gestiune"].ToString();
          articol.DenumireGestiune = this.dtToateGestiunile.Rows[0]["denumire_gestiune"].ToString();
        }
        // Otherwise the warehouse is searched up the article's group hierarchy, starting from the
        // configured default.
        if (articol.CodGestiune == string.Empty && !isNonStockArticol && !articol.IsServiciu)
        {
          string cod_gestiune_implicita = ConfigGlobal.cod_gestiune_implicita;
          string denumire_gestiune_implicita = ConfigGlobal.denumire_gestiune_implicita;
          bool isfoundImplicita = false;
          string codGrupa = articol.CodGrupa.Trim();
          // Walks up the dotted group code. For example, "01.02.03" has no warehouse, so it
          // becomes "01.02", then "01". At "01", LastIndexOf returns -1, so Remove(0) empties the
          // code and the loop stops with the configured default. A group code missing from
          // ARTICOLE_GRUPE also empties the code and stops.
          while (!isfoundImplicita && codGrupa != string.Empty)
          {
            DataRow dataRow = ds_Data.ARTICOLE_GRUPE.Where(gr => gr.COD.Trim() == codGrupa).SingleOrDefault();
            if (dataRow != null)
            {
              if (dataRow["cod_gestiune"].ToString().Trim() != string.Empty)
              {
                cod_gestiune_implicita = dataRow["cod_gestiune"].ToString().Trim();
                denumire_gestiune_implicita = dataRow["denumire_gestiune"].ToString().Trim();
                isfoundImplicita = true;
              }
              else
                codGrupa = codGrupa.Remove(codGrupa.LastIndexOf(".") > 0 ? codGrupa.LastIndexOf(".") : 0);
            }
            else
            {
              codGrupa = string.Empty;
              isfoundImplicita = true;
            }
          }
          // The operator must choose, with the found warehouse as the default, in three cases: the
          // warehouse came from a parent group or the global default, the article has no group, or
          // the warehouse has no GESTIUNI_SETARI row. A warehouse set on the article's own group
          // that has settings is used silently. SGR packaging and services never prompt.
          if (!articol.IsAmbalajSGR && (codGrupa.Trim() != articol.CodGrupa.Trim() || articol.CodGrupa.Trim() == string.Empty || ds_Data.GESTIUNI_SETARI.Where(a => a.COD_GESTIUNE == cod_gestiune_implicita).Count() == 0) && !articol.IsServiciu)
          {
            Form_AlegeGestiune formAlegeGestiune = new Form_AlegeGestiune(articol.Denumire, cod_gestiune_implicita);
            DialogResult dialogResult = formAlegeGestiune.ShowDialog(this);
            string codGestiune = formAlegeGestiune.CodGestiune;
            string gestiune = formAlegeGestiune.DenumireGestiune;
            formAlegeGestiune.Dispose();
            // Cancel aborts; OK with no warehouse selected is also rejected.
            if (dialogResult == DialogResult.Cancel)
              return false;
            if (codGestiune == string.Empty)
            {
              Form_MessageBox.Show("Trebuie sa alegeti gestiunea de descarcare pentru a putea vinde acest articol.", ESVGImage.Error);
              return false;
            }
            cod_gestiune_implicita = codGestiune;
            denumire_gestiune_implicita = gestiune;
          }
          // The chosen warehouse is stored on the article and on its source row. AcceptChanges
          // keeps this edit from being seen as pending. It is then saved on the articole record so
          // later sales find it there.
          articol.CodGestiune = cod_gestiune_implicita;
          articol.DenumireGestiune = denumire_gestiune_implicita;
          articol.Row["cod_gestiune"] = cod_gestiune_implicita;
          articol.Row["denumire_gestiune"] = denumire_gestiune_implicita;
          articol.Row.AcceptChanges();
          FbCommand dataConnectionServer = new FbCommand("", globalShare.GetDataConnectionServer(true, null));
          dataConnectionServer.CommandText = "UPDATE articole SET cod_gestiune=@cod_gestiune,denumire_gestiune=@denumire_gestiune WHERE cod=@cod";
          dataConnectionServer.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = articol.CodGestiune;
          dataConnectionServer.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = articol.DenumireGestiune;
          dataConnectionServer.Parameters.Add("@cod", FbDbType.VarChar).Value = articol.Cod;
          // Errors from this UPDATE are swallowed, so a failed save does not stop the sale; the
          // warehouse is still set locally.
          Functions.OpenConnection(dataConnectionServer);
          try
          {
            dataConnectionServer.ExecuteNonQuery();
          }
          catch
          {
          }
          finally
          {
            Functions.CloseConnection(dataConnectionServer);
          }
        }
      }
      // The price depends on the receipt's client. If it comes out as 0, the user is asked for the
      // data, and Cancel aborts.
      articol.GetPret(this._bon.ClientBon);
      if (articol.Pret_TVA == 0M && articol.QueryUserForData() == DialogResult.Cancel)
        return false;
      // The unit price with VAT is recomputed from the rounded line value, so price × quantity
      // matches the stored total. For example, 2.499 × 2 gives 4.998, which rounds to 5.00; the
      // price becomes 2.50 and the value 5.00.
      decimal valoareInitiala = Math.Round(articol.Pret_TVA * articol.Cantitate, 2, MidpointRounding.AwayFromZero);
      articol.Pret_TVA = Math.Round(valoareInitiala / articol.Cantitate, 2, MidpointRounding.AwayFromZero);
      decimal valoare = Math.Round(articol.Pret_TVA * articol.Cantitate, 2, MidpointRounding.AwayFromZero);
      // VAT is extracted from the gross value: 5.00 at rate 19 gives 5 × 19 / 119 = 0.798, rounded
      // to 0.80.
      decimal tva = Math.Round(valoare * articol.Tva / (100M + articol.Tva), 2, MidpointRounding.AwayFromZero);
      // For advance-order lines, the computed totals are written back to the article, and Pret
      // becomes the absolute net value.
      if (articol.IDComandaAvans > 0)
      {
        articol.Valoare_TVA = tva;
        articol.Total = valoare;
        articol.Valoare = articol.Total - articol.Valoare_TVA;
        articol.Pret = Math.Abs(articol.Valoare);
      }
      FbConnection dataConnectionServer1 = globalShare.GetDataConnectionServer(true, null);
      FbCommand command = dataConnectionServer1.CreateCommand();
      bool bonNou = false;
      DataRow drComandaDetalii = null;
      try
      {
        Functions.OpenConnection(command.Connection);
        command.Transaction = command.Connection.BeginTransaction();
        // The receipt line and, when needed, a new receipt header are written in one transaction.
        // bonNou makes both the success path and the error path reload the open receipts.
        if (this._bon.IdComanda == 0 || this._bon.StareBon != StareComanda.Deschisa)
        {
          this.DeschideBonNou(command.Transaction, false);
          bonNou = true;
        }
        try
        {
          // With cumulation enabled, a line with the same code, warehouse and VAT-inclusive price
          // that is not yet ordered, cancelled or served is increased instead of adding a new
          // line. SGR packaging is never merged.
          if (!articol.IsAmbalajSGR && ConfigGlobal.cumuleaza_articole_vanzare)
          {
            DataRow dataRow = this.ds_Data.COMENZI_DETALII.Where(articolComanda => articolComanda.COD_ARTICOL == articol.Cod && articolComanda.COD_ARTICOL != string.Empty && (articolComanda.COD_GESTIUNE == articol.CodGestiune && articolComanda.PRET_TVA == articol.Pret_TVA) && (!Functions.ParseBoolObject(articolComanda.COMANDAT) && !Functions.ParseBoolObject(articolComanda.ANULAT) && !Functions.ParseBoolObject(articolComanda.SERVIT))).FirstOrDefault();
            if (dataRow != null)
            {
              // The merge happens only if the matching row is also visible in bs_ComenziDetalii;
              // otherwise a new line is inserted.
              int findComanda = this.bs_ComenziDetalii.Find("id", dataRow["id"]);
              if (findComanda >= 0)
              {
                this.bs_ComenziDetalii.Position = findComanda;
                // The transaction is committed before ActualizeazaCantitate, which receives the
                // old quantity plus the new one. Returning from inside the try still runs the
                // finally, which closes the connection.
                command.Transaction.Commit();
                this.ActualizeazaCantitate(ArticolVandut.FromDataRow(dataRow, true), int.Parse(dataRow["tva"].ToString()), decimal.Parse(dataRow["pret"].ToString()), decimal.Parse(dataRow["pret_tva"].ToString()), decimal.Parse(dataRow["cantitate"].ToString()) + articol.Cantitate, dataRow["denumire_articol"].ToString(), dataRow["um"].ToString(), dataRow["cod_gestiune"].ToString(), dataRow["denumire_gestiune"].ToString(), dataRow["cont_ven"].ToString(), dataRow["categorie"].ToString(), "-1");
                articol.Stoc -= articol.Cantitate;
                if (this.SelectedArticol != null)
                {
                  this.SelectedArticol.RefreshIconitaStoc();
                  this.SelectedArticol = null;
                }
                this.txt_CautaArticol.Text = "";
                this.txt_Cantitate.Text = "1.000";
                if (!this.panel_ArticoleVandute.Visible && ConfigGlobal.leave_table_after_valid_order)
                  this.ShowMainArticolePanel(this.panel_ArticoleVandute);
                this.RefreshInformatiiComanda();
                this.SetButtonStates();
                return true;
              }
            }
          }
        }
        catch (Exception exCumulare)
        {
          // Errors during merging are shown as a warning and end the call directly, without
          // passing through the outer handler below.
          Form_MessageBox.Show(exCumulare.Message, globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Warning);
          return false;
        }
        // The new line id comes from GetNextValue inside the same transaction. It is also stored
        // in articol.ID after the commit.
        int nextValue = globalShare.GetNextValue("id", "comenzi_detalii", command.Transaction);
        drComandaDetalii = this.ds_Data.COMENZI_DETALII.NewRow();
        drComandaDetalii["id"] = nextValue;
        drComandaDetalii["id_comanda"] = _bon.IdComanda;
        drComandaDetalii["cod_gestiune"] = articol.CodGestiune.Trim();
        drComandaDetalii["denumire_gestiune"] = articol.DenumireGestiune.Trim();
        drComandaDetalii["cod_articol"] = articol.Cod;
        drComandaDetalii["denumire_articol"] = articol.Denumire.Trim();
        drComandaDetalii["denumire_tip"] = articol.DenumireTip.Trim();
        drComandaDetalii["um"] = articol.Um;
        drComandaDetalii["tva"] = articol.Tva;
        drComandaDetalii["cantitate"] = articol.Cantitate;
        drComandaDetalii["pret"] = articol.Pret;
        drComandaDetalii["pret_tva"] = articol.Pret_TVA;
        drComandaDetalii["total"] = valoare;
        drComandaDetalii["valoare_tva"] = tva;
        drComandaDetalii["valoare"] = valoare - tva;
        drComandaDetalii["cont_ven"] = articol.ContVenituri.Trim();
        drComandaDetalii["cont_che"] = articol.ContCheltuieli.Trim();
        drComandaDetalii["data_adaugare"] = DateTime.Now;
        string str = "NULL";
        string s = "NULL";
        // Discount and markup lines are stored as already ordered and served. The SQL gets
        // current_timestamp in place of NULL for data_comanda and data_servire.
        if (articol.Denumire == "DISCOUNT" || articol.Denumire.StartsWith("DISCOUNT CLIENT") || articol.Denumire == "ADAOS")
        {
          str = "current_timestamp";
          drComandaDetalii["data_comanda"] = DateTime.Now;
          drComandaDetalii["comandat"] = true;
          s = "current_timestamp";
          drComandaDetalii["data_servire"] = DateTime.Now;
          drComandaDetalii["servit"] = true;
        }
        else
        {
          drComandaDetalii["comandat"] = false;
          drComandaDetalii["servit"] = false;
        }
        drComandaDetalii["preparat"] = false;
        drComandaDetalii["anulat"] = false;
        drComandaDetalii["n_tiparit"] = false;
        drComandaDetalii["specificatii"] = articol.Specificatii;
        // id_meniu, id_grup_meniu, nr_meniuri and id_comanda_avans are set only on the local row;
        // the INSERT below does not list them.
        drComandaDetalii["id_meniu"] = "-1";
        drComandaDetalii["id_grup_meniu"] = "-1";
        drComandaDetalii["nr_meniuri"] = "0";
        drComandaDetalii["categorie"] = articol.Categorie;
        drComandaDetalii["id_leg"] = articol.ID_Leg;
        drComandaDetalii["id_comanda_avans"] = articol.IDComandaAvans;
        // The row is added locally before the INSERT, so the VALOARE, TVA and TOTALPLATA calls
        // below already include it in the receipt totals.
        this.ds_Data.COMENZI_DETALII.Rows.Add(drComandaDetalii);
        this.bs_ComenziDetalii.Position = this.bs_ComenziDetalii.Count - 1;
        command.CommandText = "INSERT INTO comenzi_detalii(id,id_comanda,cod_gestiune,denumire_gestiune,cod_articol,denumire_articol\r\n                                                                ,denumire_tip        ,um,tva,cantitate,pret,pret_tva,valoare,valoare_tva,total,cont_ven,cont_che,data_adaugare,comandat,data_comanda\r\n                                                                ,preparat,data_preparat,servit,data_servire,anulat,data_anulare,specificatii,n_tiparit,categorie,id_leg)\r\n    \t\t\t\t\t\t                        VALUES(@id,@id_comanda,@cod_gestiune,@denumire_gestiune,@cod_articol,@denumire_articol\r\n                                                                ,@denumire_tip        ,@um,@tva,@cantitate,@pret,@pret_tva,@valoare,@valoare_tva,@total,@cont_ven,@cont_che,current_timestamp,@comandat," + str + "\r\n                                                                ,@preparat,NULL,@servit," + s + ",@anulat,NULL,@specificatii,@n_tiparit,@categorie,@id_leg)";
        command.Parameters.Add("@id", FbDbType.Integer).Value = drComandaDetalii["id"];
        command.Parameters.Add("@id_comanda", FbDbType.Integer).Value = drComandaDetalii["id_comanda"];
        command.Parameters.Add("@cod_gestiune", FbDbType.VarChar).Value = drComandaDetalii["cod_gestiune"];
        command.Parameters.Add("@denumire_gestiune", FbDbType.VarChar).Value = drComandaDetalii["denumire_gestiune"];
        command.Parameters.Add("@cod_articol", FbDbType.VarChar).Value = drComandaDetalii["cod_articol"];
        command.Parameters.Add("@denumire_articol", FbDbType.VarChar).Value = drComandaDetalii["denumire_articol"];
        command.Parameters.Add("@denumire_tip", FbDbType.VarChar).Value = drComandaDetalii["denumire_tip"];
        command.Parameters.Add("@um", FbDbType.VarChar).Value = drComandaDetalii["um"];
        command.Parameters.Add("@tva", FbDbType.Integer).Value = drComandaDetalii["tva"];
        command.Parameters.Add("@cantitate", FbDbType.Numeric).Value = drComandaDetalii["cantitate"];
        command.Parameters.Add("@pret", FbDbType.Numeric).Value = drComandaDetalii["pret"];
        command.Parameters.Add("@pret_tva", FbDbType.Numeric).Value = drComandaDetalii["pret_tva"];
        command.Parameters.Add("@valoare", FbDbType.Numeric).Value = drComandaDetalii["valoare"];
        command.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = drComandaDetalii["valoare_tva"];
        command.Parameters.Add("@total", FbDbType.Numeric).Value = drComandaDetalii["total"];
        command.Parameters.Add("@cont_ven", FbDbType.VarChar).Value = drComandaDetalii["cont_ven"];
        command.Parameters.Add("@cont_che", FbDbType.VarChar).Value = drComandaDetalii["cont_che"];
        command.Parameters.Add("@comandat", FbDbType.Boolean).Value = drComandaDetalii["comandat"];
        command.Parameters.Add("@preparat", FbDbType.Boolean).Value = drComandaDetalii["preparat"];
        command.Parameters.Add("@servit", FbDbType.Boolean).Value = drComandaDetalii["servit"];
        command.Parameters.Add("@anulat", FbDbType.Boolean).Value = drComandaDetalii["anulat"];
        command.Parameters.Add("@specificatii", FbDbType.Integer).Value = drComandaDetalii["specificatii"];
        command.Parameters.Add("@n_tiparit", FbDbType.Boolean).Value = drComandaDetalii["n_tiparit"];
        command.Parameters.Add("@categorie", FbDbType.VarChar).Value = drComandaDetalii["categorie"];
        command.Parameters.Add("@id_leg", FbDbType.Integer).Value = drComandaDetalii["id_leg"];
        this.modificareLocala = true;
        command.ExecuteNonQuery();
        // The current receipt header in bs_Comenzi gets the recalculated totals, which are then
        // written to comenzi in the same transaction.
        DataRowView current = (DataRowView) this.bs_Comenzi.Current;
        current["valoare"] = this.VALOARE();
        current["valoare_tva"] = this.TVA();
        current["total"] = this.TOTALPLATA();
        current.EndEdit();
        command.Parameters.Clear();
        command.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id_comanda";
        command.Parameters.Add("@valoare", FbDbType.Numeric).Value = current["valoare"];
        command.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = current["valoare_tva"];
        command.Parameters.Add("@total", FbDbType.Numeric).Value = current["total"];
        command.Parameters.Add("@id_comanda", FbDbType.Integer).Value = current["id"];
        this.modificareLocala = true;
        ++this.localEvents;
        command.ExecuteNonQuery();
        articol.Stoc -= articol.Cantitate;
        if (SelectedArticol != null)
        {
          SelectedArticol.RefreshIconitaStoc();
          SelectedArticol = null;
        }
        this.modificareLocala = true;
        command.Transaction.Commit();
        // The local changes are accepted only after a successful commit, so RejectChanges in the
        // catch can still undo them.
        this.ds_Data.COMENZI_DETALII.AcceptChanges();
        this.ds_Data.COMENZI.AcceptChanges();
        // The customer display shows the new line's name, its quantity with 3 decimals, its unit
        // and its total with 2 decimals.
        globalShare._customerDisplay.ShowText(drComandaDetalii["denumire_articol"].ToString(), decimal.Parse(drComandaDetalii["cantitate"].ToString()).ToString("N3"), drComandaDetalii["um"].ToString(), decimal.Parse(drComandaDetalii["total"].ToString()).ToString("N2"));
        // An existing timer is restarted, counting again from this sale.
        if (this._timer != null)
        {
          this._timer.Stop();
          this._timer.Start();
        }
        articol.ID = nextValue;
      }
      catch (Exception ex)
      {
        // On failure the uncommitted local row and header edits are discarded and the transaction
        // is rolled back. globalShare.FbServer is cleared whether or not the rollback succeeds.
        this.ds_Data.RejectChanges();
        if (command.Transaction != null)
        {
          try
          {
            command.Transaction.Rollback();
          }
          catch
          {
            globalShare.FbServer = (FirebirdServer) null;
          }
        }
        globalShare.FbServer = (FirebirdServer) null;
        Form_MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, ESVGImage.Error);
        if (bonNou)
          this.CitesteBonuriDeschise();
        return false;
      }
      finally
      {
        Functions.CloseConnection(command.Connection);
      }
      this.txt_CautaArticol.Text = "";
      this.txt_Cantitate.Text = "1.000";
      if (bonNou)
        this.CitesteBonuriDeschise();
      // An SGR packaging line returns here. Because of this, the recursive call from
      // ActualizeazaAmbalajSGR does not look for packaging of the packaging.
      if (articol.IsAmbalajSGR)
      {
        this.extendedDataGridView_ArticoleVandute.ShowHideScrollBarHelperColumn();
        return true;
      }
      // Only a line that was actually inserted and has an id gets its SGR packaging added or
      // updated.
      if (articol.ID > -1)
        this.ActualizeazaAmbalajSGR(drComandaDetalii);
      this.RefreshInformatiiComanda();
      if (!this.panel_ArticoleVandute.Visible && ConfigGlobal.leave_table_after_valid_order)
        this.ShowMainArticolePanel(this.panel_ArticoleVandute);
      this.SetButtonStates();
      this.extendedDataGridView_ArticoleVandute.ShowHideScrollBarHelperColumn();
      return true;
    }

    /// <summary>
    /// Links SGR packaging to a product line that was just inserted. If no packaging exists yet (ID
    /// -1), it is added through AdaugaArticolLaComanda with the product's quantity. Its id is then
    /// saved in the product line's id_sgr, both in the database and locally.
    /// </summary>
    private void ActualizeazaAmbalajSGR(DataRow drComandaDetalii)
    {
      ArticolVandut articolVandut1 = ArticolVandut.FromDataRow(drComandaDetalii, true);
      ArticolVandut ambalajSgr = articolVandut1.GetAmbalajSGR();
      if (ambalajSgr == null)
        return;
      if (ambalajSgr.ID == -1)
      {
        ambalajSgr.Cantitate = articolVandut1.Cantitate;
        // If the recursive add fails or is refused, the product line stays without an id_sgr link.
        if (!this.AdaugaArticolLaComanda(ambalajSgr))
          return;
        FbCommand command = globalShare.GetDataConnectionServer(true, null).CreateCommand();
        command.CommandText = "UPDATE comenzi_detalii SET id_sgr=@id_sgr WHERE id=@id";
        command.Parameters.Add("@id", FbDbType.Integer).Value = articolVandut1.ID;
        command.Parameters.Add("@id_sgr", FbDbType.Integer).Value = ambalajSgr.ID;
        try
        {
          Functions.OpenConnection(command);
          command.ExecuteNonQuery();
          drComandaDetalii["id_sgr"] = ambalajSgr.ID;
          articolVandut1.Row.EndEdit();
        }
        catch (Exception ex)
        {
          // A failure while saving id_sgr is only reported; the packaging line added above stays
          // on the receipt.
          Form_MessageBox.Show(Functions.GetFullErrorMessage(ex, true), ESVGImage.Error);
        }
        finally
        {
          Functions.CloseConnection(command);
        }
      }
      else
        this.ActualizeazaCantitate(ambalajSgr, 0, 0.5M, 0.5M, articolVandut1.Cantitate, ambalajSgr.Denumire, ambalajSgr.Um, ambalajSgr.CodGestiune, ambalajSgr.DenumireGestiune, ambalajSgr.ContVenituri, ambalajSgr.Categorie, "-1");
    }
  }
}
