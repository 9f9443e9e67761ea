/*
 * Handles the sold-items grid of the open receipt and the article panel next to it. The grid
 * handlers paint rows flagged anulat silver with a strike line, and show negative quantities in
 * crimson. The buttons turn the current bs_ComenziDetalii row into an ArticolVandut with
 * FromDataRow and pass it to ActualizeazaCantitate or AdaugaArticolLaComanda. StergeArticol first
 * edits the bound row, then writes the detail rows and the recomputed receipt totals to Firebird
 * in one transaction, and calls RejectChanges on the dataset if that fails. Most edits require
 * _bon.StareBon to be Deschisa. The article panel is rebuilt from the codGrupa and codGestiune
 * filter state.
 */
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using CashRegisters;
using ControlLibrary2015;
using ControlLibrary2015.Barcodes;
using ControlLibrary2015.Datagrids;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using ControlLibrary2015.SVG;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketLine.Forms
{
  public partial class Form_MarketSell : Form
  {
    private void vistaButtonBon_Click(object sender, EventArgs e)
    {
      // The sender is cast to VistaButtonBon to read the IDComanda of the clicked button, which is
      // passed with true to DeschideBon.
      DeschideBon((sender as VistaButtonBon).IDComanda, true);
    }

    private void extendedDataGridView_ArticoleVandute_RequestCustomColor(
      CustomColorEventArgs e)
    {
      // Every row first gets the grid's own draw and current-row colors. Only the anulat and
      // denumire_tip columns then decide whether the text colors are overridden.
      bool flag = Functions.ParseBoolObject(e.RowView["anulat"]);
      e.DrawMode = DrawingMode.CustomColor;
      e.DrawColor = extendedDataGridView_ArticoleVandute.LookAndFeel.DrawColor;
      e.CurrentCellSelectionColor = extendedDataGridView_ArticoleVandute.LookAndFeel.CurrentRowColor;
      // Rows flagged anulat get silver text and white selection text, whether or not the pointer
      // is over the row.
      if (flag)
      {
        Point client = this.extendedDataGridView_ArticoleVandute.PointToClient(Cursor.Position);
        if (e.RowPrePaintEventArgs.RowBounds.Contains(client))
        {
          e.ForeColor = Color.Silver;
          e.SelectionForeColor = Color.White;
        }
        else
        {
          e.ForeColor = Color.Silver;
          e.SelectionForeColor = Color.White;
        }
      }
      else
      {
        // Any other type keeps the default look set above. Only "Ambalaje SGR" rows take their
        // colors from the library's default grid and button looks.
        if (e.RowView["denumire_tip"].ToString() != "Ambalaje SGR")
          return;
        e.ForeColor = ControlLibrary2015.DESIGN.DEFAULT_VALUES.DefaultDataGridViewLook.LookAndFeel.CurrentRowColor;
        e.SelectionForeColor = ((SVGImage) ControlLibrary2015.DESIGN.DEFAULT_VALUES.DefaultButtonLook.SVGImage).FillColor;
      }
    }

    private void extendedDataGridView_ArticoleVandute_CellFormatting(
      object sender,
      DataGridViewCellFormattingEventArgs e)
    {
      // Header cells (RowIndex < 0) and rows flagged anulat are skipped, so flagged rows with
      // negated amounts stay silver. Otherwise the row's quantity cell is parsed, and only the
      // quantity, price-with-VAT and total columns turn crimson when it is below zero. For
      // example, quantity -2 colors those three cells, while 0 or 3 leaves them unchanged.
      if (e.RowIndex < 0 || Functions.ParseBoolObject((this.extendedDataGridView_ArticoleVandute.Rows[e.RowIndex].DataBoundItem as DataRowView)["anulat"]) || (decimal.Parse(this.extendedDataGridView_ArticoleVandute.Rows[e.RowIndex].Cells[this.Column_CantitateArticolVandut.Index].Value.ToString()) >= 0M || e.ColumnIndex != this.Column_CantitateArticolVandut.Index && e.ColumnIndex != this.Column_PRET_TVAArticolVandut.Index && e.ColumnIndex != this.Column_TotalArticolVandut.Index))
        return;
      e.CellStyle.ForeColor = Color.Crimson;
      e.CellStyle.SelectionForeColor = Color.Crimson;
    }

    private void extendedDataGridView_ArticoleVandute_RowPostPaint(
      object sender,
      DataGridViewRowPostPaintEventArgs e)
    {
      // Runs after the row is painted, so the line lies over the cell text. Rows that are not
      // bound to a DataRowView, or are not flagged anulat, are left alone.
      if (!(this.extendedDataGridView_ArticoleVandute.Rows[e.RowIndex].DataBoundItem is DataRowView dataBoundItem) || !Functions.ParseBoolObject(dataBoundItem["anulat"]))
        return;
      Pen pen = new Pen(Color.Crimson, 1f);
      // The line runs across the whole row at its vertical middle, using integer division. For
      // example, Top 40 and Height 25 give y = 40 + 12 = 52.
      e.Graphics.DrawLine(pen, new Point(e.RowBounds.Left, e.RowBounds.Top + e.RowBounds.Height / 2), new Point(e.RowBounds.Right, e.RowBounds.Top + e.RowBounds.Height / 2));
      pen.Dispose();
    }

    private void comenziDetaliiBindingSource_PositionChanged(object sender, EventArgs e)
    {
      // Keeps the button states in step with whichever detail row is current.
      this.SetButtonStates();
    }

    private void vistaButton_ModificaArticol_Click(object sender, EventArgs e)
    {
      // Two paths. A row tied to an advance order only shows the payment dialog, while any other
      // row opens the edit dialog.
      if (!(this.bs_ComenziDetalii.Current is DataRowView current))
        return;
      ArticolVandut fromDataRow = ArticolVandut.FromDataRow(current.Row, true);
      if (fromDataRow.IDComandaAvans > 0)
      {
        Form_AfiseazaIncasare formAfiseazaIncasare = new Form_AfiseazaIncasare(this._bon.IdComanda, this._bon.NrComanda, fromDataRow.DataAdaugare, false);
        formAfiseazaIncasare.ShowDialog(this);
        bool incasareAnulata = formAfiseazaIncasare.IncasareAnulata;
        formAfiseazaIncasare.Dispose();
        // When the dialog reports IncasareAnulata, the row is flagged through StergeArticol
        // without a second confirmation. StergeArticol still applies its own open-receipt and
        // rights checks.
        if (incasareAnulata)
          this.StergeArticol(false);
        return;
      }
      else
      {
        // The NESTOCAT and PRODUS flags come from the first ARTICOLE row with the same COD. An
        // empty code, or a code with no match, leaves the flags as FromDataRow set them.
        if (fromDataRow.Cod != string.Empty)
        {
          DS_Data.ARTICOLERow articolRow = Enumerable.FirstOrDefault<DS_Data.ARTICOLERow>(this.ds_Data.ARTICOLE.Where<DS_Data.ARTICOLERow>(articolN => articolN.COD == fromDataRow.Cod));
          if (articolRow != null)
          {
            fromDataRow.Nestocat = Functions.ParseBoolObject(articolRow.NESTOCAT);
            fromDataRow.Produs = Functions.ParseBoolObject(articolRow.PRODUS);
          }
        }
        Form_ModificaArticol formModificaArticol = new Form_ModificaArticol(fromDataRow, "");
        // Once n_tiparit is set, only Administrator or Supervisor users may change the quantity.
        // The price with VAT is editable only with the PretManual right.
        if (Functions.ParseBoolObject(current["n_tiparit"]) && globalShare.currentUser.Tip != TipUser.Administrator && globalShare.currentUser.Tip != TipUser.Supervisor)
          formModificaArticol.txt_Cantitate.Enabled = false;
        formModificaArticol.txt_PretTva.Enabled = globalShare.currentUser.ActionRights[EActionRights.PretManual];
        // Every edited value is read before Dispose, because the dialog's controls are released
        // afterwards.
        DialogResult dialogResult = formModificaArticol.ShowDialog(this);
        int tva = formModificaArticol.TVA;
        decimal pret = formModificaArticol.Pret;
        decimal pretTva = formModificaArticol.PretTVA;
        decimal cantitate = formModificaArticol.Cantitate;
        string denumireArticol = formModificaArticol.DenumireArticol;
        string um = formModificaArticol.UM;
        string contVenituri = formModificaArticol.ContVenituri;
        string categorie = formModificaArticol.Categorie;
        string codGestiuneAleasa = formModificaArticol.DrvGestiune["cod_gestiune"].ToString();
        string denumireGestiuneAleasa = formModificaArticol.DrvGestiune["denumire_gestiune"].ToString();
        formModificaArticol.Dispose();
        // Only OK applies the edits. ActualizeazaCantitate receives an ArticolVandut rebuilt from
        // the current row, the edited values, and "-1" as its last argument.
        if (dialogResult == DialogResult.OK)
          this.ActualizeazaCantitate(ArticolVandut.FromDataRow(current.Row, true), tva, pret, pretTva, cantitate, denumireArticol, um, codGestiuneAleasa, denumireGestiuneAleasa, contVenituri, categorie, "-1");
      }
      this.SetButtonStates();
    }

    private void vistaButton_AdaugaCantitate_Click(object sender, EventArgs e)
    {
      // Does nothing unless the receipt is open and a detail row is current.
      if (this._bon.StareBon != StareComanda.Deschisa || !(this.bs_ComenziDetalii.Current is DataRowView current))
        return;
      // A flagged row is not changed. A copy with quantity 1 is added as a new line instead.
      if (Functions.ParseBoolObject(current["anulat"]))
      {
        ArticolVandut fromDataRow = ArticolVandut.FromDataRow(current.Row, true);
        fromDataRow.Cantitate = 1M;
        this.AdaugaArticolLaComanda(fromDataRow);
      }
      else
        this.ActualizeazaCantitate(ArticolVandut.FromDataRow(current.Row, true), int.Parse(current["tva"].ToString()), decimal.Parse(current["pret"].ToString()), decimal.Parse(current["pret_tva"].ToString()), decimal.Parse(current["cantitate"].ToString()) + 1M, current["denumire_articol"].ToString(), current["um"].ToString(), current["cod_gestiune"].ToString(), current["denumire_gestiune"].ToString(), current["cont_ven"].ToString(), current["categorie"].ToString(), "-1");
    }

    private void vistaButton_ScadeCantitate_Click(object sender, EventArgs e)
    {
      if (this._bon.StareBon != StareComanda.Deschisa || !(this.bs_ComenziDetalii.Current is DataRowView current))
        return;
      // The quantity drops by one and is passed on as is, with no lower bound checked here. For
      // example, 1 becomes 0 and 0.5 becomes -0.5.
      this.ActualizeazaCantitate(ArticolVandut.FromDataRow(current.Row, true), int.Parse(current["tva"].ToString()), decimal.Parse(current["pret"].ToString()), decimal.Parse(current["pret_tva"].ToString()), decimal.Parse(current["cantitate"].ToString()) - 1M, current["denumire_articol"].ToString(), current["um"].ToString(), current["cod_gestiune"].ToString(), current["denumire_gestiune"].ToString(), current["cont_ven"].ToString(), current["categorie"].ToString(), "-1");
    }

    private void vistaButton_StergeArticol_Click(object sender, EventArgs e)
    {
      // The same guard is repeated inside StergeArticol, because that method is also reached from
      // the edit button.
      if (this.bs_ComenziDetalii.Count == 0 || this._bon.StareBon != StareComanda.Deschisa)
        return;
      this.StergeArticol(true);
    }

    /// <summary>
    /// When confirmMessage is false, the yes/no question is skipped but the authorization check
    /// still runs.
    /// </summary>
    private void StergeArticol(bool confirmMessage = true)
    {
      if (this.bs_ComenziDetalii.Count == 0 || this._bon.StareBon != StareComanda.Deschisa)
        return;
      DataRowView drvArticol = this.bs_ComenziDetalii.Current as DataRowView;
      string str = drvArticol["denumire_articol"].ToString().Trim();
      // A user without the AnulareArticol right needs another user to sign in. That user must hold
      // the right, otherwise the method stops.
      if (!globalShare.currentUser.ActionRights[EActionRights.AnulareArticol])
      {
        Form_Autentificare formAutentificare = new Form_Autentificare(true, "Anulare  articol" + Environment.NewLine + str, null);
        if (formAutentificare.ShowDialog(this) != DialogResult.OK)
        {
          formAutentificare.Dispose();
          return;
        }
        if (!formAutentificare.SelectedUser.ActionRights[EActionRights.AnulareArticol])
        {
          formAutentificare.Dispose();
          Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.SVG_Care_Icon);
          return;
        }
        formAutentificare.Dispose();
      }
      if (confirmMessage && Form_MessageBox.Show("Sigur doriti sa anulati acest articol?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.SVG_Question_Icon) == DialogResult.No)
        return;
      // The local row changes first and the grid repaints before the database write. The amounts
      // are made negative with -Math.Abs, so flagging an already negative row keeps it negative.
      // For example, quantity 3 and total 15.00 become -3 and -15.00.
      drvArticol["anulat"] = true;
      drvArticol.EndEdit();
      drvArticol["data_anulare"] = DateTime.Now;
      drvArticol["cantitate"] = -Math.Abs(decimal.Parse(drvArticol["cantitate"].ToString()));
      drvArticol["valoare"] = -Math.Abs(decimal.Parse(drvArticol["valoare"].ToString()));
      drvArticol["valoare_tva"] = -Math.Abs(decimal.Parse(drvArticol["valoare_tva"].ToString()));
      drvArticol["total"] = -Math.Abs(decimal.Parse(drvArticol["total"].ToString()));
      drvArticol.EndEdit();
      this.extendedDataGridView_ArticoleVandute.InvalidateRow(this.extendedDataGridView_ArticoleVandute.CurrentRow.Index);
      FbConnection openConnectionServer = globalShare.GetDataConnectionServer(true, null);
      FbCommand command = new FbCommand("", openConnectionServer);
      Functions.OpenConnection((DbConnection) openConnectionServer);
      try
      {
        // Every statement in the try block, including the receipt totals, shares this transaction,
        // so they commit together.
        command.Transaction = openConnectionServer.BeginTransaction();
        command.CommandText = "UPDATE comenzi_detalii SET anulat=1,data_anulare=@data_anulare WHERE id=@id";
        command.Parameters.Add("@data_anulare", FbDbType.TimeStamp).Value = drvArticol["data_anulare"];
        command.Parameters.Add("@id", FbDbType.Integer).Value = drvArticol["id"];
        this.modificareLocala = true;
        // localEvents is raised before the update runs and lowered again in the catch block if any
        // step fails. modificareLocala is set before each statement.
        ++this.localEvents;
        command.ExecuteNonQuery();
        try
        {
          // A linked row is processed only when id_sgr is set and is not "-1". It is flagged
          // locally and in the database in the same way as the main row.
          if (!Functions.IsNullOrEmpty(drvArticol["id_sgr"]) && drvArticol["id_sgr"].ToString() != "-1")
          {
            DataRow dataRow = Enumerable.FirstOrDefault<DS_Data.COMENZI_DETALIIRow>((IEnumerable<DS_Data.COMENZI_DETALIIRow>) this.ds_Data.COMENZI_DETALII, c => c.ID.ToString() == drvArticol["id_sgr"].ToString());
            if (dataRow != null)
            {
              dataRow["anulat"] = true;
              dataRow["data_anulare"] = DateTime.Now;
              dataRow["cantitate"] = -Math.Abs(decimal.Parse(dataRow["cantitate"].ToString()));
              dataRow["valoare"] = -Math.Abs(decimal.Parse(dataRow["valoare"].ToString()));
              dataRow["valoare_tva"] = -Math.Abs(decimal.Parse(dataRow["valoare_tva"].ToString()));
              dataRow["total"] = -Math.Abs(decimal.Parse(dataRow["total"].ToString()));
              dataRow.EndEdit();
            }
            command.CommandText = "UPDATE comenzi_detalii SET anulat=1,data_anulare=@data_anulare WHERE id=@id_sgr";
            // When the linked row is not in the local table, the current time is written as its
            // flag date.
            command.Parameters["@data_anulare"].Value = dataRow != null ? dataRow["data_anulare"] : (object) DateTime.Now;
            command.Parameters.Add("@id_sgr", FbDbType.Integer).Value = drvArticol["id_sgr"];
            this.modificareLocala = true;
            command.ExecuteNonQuery();
          }
        }
        catch (Exception ex)
        {
          // An error in the linked-row step is only shown. It does not abort, so the receipt
          // totals are still written and committed.
          Form_MessageBox.Show("Eroare anulare articol SGR." + Environment.NewLine + ex.Message, ESVGImage.SVG_Care_Icon);
        }
        DataRowView current = this.bs_Comenzi.Current as DataRowView;
        // The receipt header values are recomputed by VALOARE, TVA and TOTALPLATA after the detail
        // rows have changed.
        current["valoare"] = this.VALOARE();
        current["valoare_tva"] = this.TVA();
        current["total"] = this.TOTALPLATA();
        current.EndEdit();
        // The parameters are cleared because the header statement uses its own @id and the new
        // amount names.
        command.Parameters.Clear();
        command.CommandText = "UPDATE comenzi SET valoare=@valoare,valoare_tva=@valoare_tva,total=@total WHERE id=@id";
        command.Parameters.Add("@valoare", FbDbType.Numeric).Value = current["valoare"];
        command.Parameters.Add("@valoare_tva", FbDbType.Numeric).Value = current["valoare_tva"];
        command.Parameters.Add("@total", FbDbType.Numeric).Value = current["total"];
        command.Parameters.Add("@id", FbDbType.Integer).Value = current["id"];
        this.modificareLocala = true;
        command.ExecuteNonQuery();
        command.Transaction.Commit();
      }
      catch (Exception ex)
      {
        --this.localEvents;
        // RejectChanges reverts every pending change in ds_Data, not only this row. A failed
        // rollback is ignored so the error message still appears.
        this.ds_Data.RejectChanges();
        if (command.Transaction != null)
        {
          try
          {
            command.Transaction.Rollback();
          }
          catch
          {
          }
        }
        globalShare.FbServer = (FirebirdServer) null;
        Form_MessageBox.Show(ex.Message, ESVGImage.SVG_Care_Icon);
      }
      finally
      {
        // The connection is closed and the command and transaction are disposed whether or not the
        // write succeeded.
        Functions.CloseConnection((DbConnection) openConnectionServer);
        if (command.Transaction != null) command.Transaction.Dispose();
        command.Dispose();
      }
      this.RefreshInformatiiComanda();
      this.SetButtonStates();
      // The customer display shows the row's name, quantity (three decimals), unit and total (two
      // decimals) as they stand after the steps above.
      globalShare._customerDisplay.ShowText(drvArticol["denumire_articol"].ToString(), decimal.Parse(drvArticol["cantitate"].ToString()).ToString("N3"), drvArticol["um"].ToString(), decimal.Parse(drvArticol["total"].ToString()).ToString("N2"));
      if (this._timer == null)
        return;
      // Restarting the timer makes its interval count from this action.
      this._timer.Stop();
      this._timer.Start();
    }

    private void vistaButton_CitesteGreutateCantar_Click(object sender, EventArgs e)
    {
      // The scale is read only when its configuration is valid.
      if (!globalShare.CantarElectronic.IsConfigValid)
      {
        Form_MessageBox.Show("Configurati cantarul electronic.", ESVGImage.SVG_Care_Icon);
      }
      else
      {
        decimal num = globalShare.CantarElectronic.ReadWeight(0M);
        // The weight read with 0 as argument goes into the quantity box with three decimals, and
        // focus moves on to the search control.
        this.txt_Cantitate.Text = num.ToString("N3");
        this.searchControl.Focus();
      }
    }

    private void richTextBox_Cauta_Enter(object sender, EventArgs e)
    {
      // Text is selected on focus, except while the form is loading.
      if (this._loading)
        return;
      (sender as TextBoxBase).SelectAll();
    }

    private void richTextBox_Cauta_Leave(object sender, EventArgs e)
    {
      // This handler is shared by several text boxes and acts only when leaving txt_Cantitate.
      if (!((sender as TextBoxBase).Name == this.txt_Cantitate.Name))
        return;
      decimal result;
      decimal.TryParse(this.txt_Cantitate.Text.Trim(), out result);
      // Text that cannot be parsed leaves result at 0, and a zero quantity becomes 1.
      if (result == 0M)
        result = 1M;
      // A value whose string form has exactly 13 characters and passes the EAN-13 check is treated
      // as a scanned barcode, not as a quantity. Ordinary quantities skip this and are only
      // reformatted at the end.
      if (result.ToString().Length == 13 && Ean13.IsEan13Valid(result.ToString()))
      {
        result = 1M;
        if (ConfigGlobal.default_search_field == "cod_bare")
        {
          List<DS_Data.ARTICOLERow> list = this.ds_Data.ARTICOLE.Where<DS_Data.ARTICOLERow>(articol => ((DataRow) articol)[ConfigGlobal.default_search_field].ToString().ToLower().Trim() == this.txt_Cantitate.Text.Trim()).ToList<DS_Data.ARTICOLERow>();
          ArticolVandut articol1 = (ArticolVandut) null;
          // A single article matching the barcode directly is sold with quantity 1.
          if (list.Count<DS_Data.ARTICOLERow>() == 1)
          {
            articol1 = ArticolVandut.FromDataRow((DataRow) list[0], false);
            articol1.Cantitate = 1M;
          }
          else
          {
            // Otherwise the text is parsed as a scale barcode. The PLU, with its leading zeros
            // removed, must match exactly one cod_plu, and the quantity is Cantitate divided by
            // 1000. For example, "01250" gives 1.25.
            BarCodeScales bScales = new BarCodeScales(this.txt_Cantitate.Text.Trim());
            list = this.ds_Data.ARTICOLE.Where<DS_Data.ARTICOLERow>(articol => ((DataRow) articol)["cod_plu"].ToString().Trim() == bScales.PluCode.Trim().TrimStart('0')).ToList<DS_Data.ARTICOLERow>();
            if (list.Count<DS_Data.ARTICOLERow>() == 1)
            {
              articol1 = ArticolVandut.FromDataRow((DataRow) list[0], false);
              articol1.Cantitate = Decimal.Parse(bScales.Cantitate) / 1000M;
            }
          }
          if (articol1 != null)
            this.AdaugaArticolLaComanda(articol1);
          else
            Form_MessageBox.Show("Ati introdus un cod de bare la cantitate si niciun articol nu corespunde cu acest cod de bare.", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.SVG_Care_Icon);
        }
        else
        {
          Form_MessageBox.Show("Cantitatea introdusa nu este valida.", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.SVG_Care_Icon);
          // In both barcode branches the quantity box is reset to 1 with three decimals.
          result = 1M;
        }
      }
      this.txt_Cantitate.Text = string.Format("{0:N3}", result);
    }

    private void richTextBox_Cauta_KeyDown(object sender, KeyEventArgs e)
    {
      if (this.panel_ArticoleListView.Visible)
      {
        // While the article list is visible, Up and Down move through bs_Articole and wrap at the
        // ends. For example, with 5 rows, Down at position 4 goes to 0 and Up at 0 goes to 4.
        switch (e.KeyCode)
        {
          case Keys.Down:
            this.bs_Articole.Position = this.bs_Articole.Position == this.bs_Articole.Count - 1 ? 0 : this.bs_Articole.Position + 1;
            e.SuppressKeyPress = true;
            return;
          case Keys.Up:
            this.bs_Articole.Position = this.bs_Articole.Position <= 0 ? this.bs_Articole.Count - 1 : this.bs_Articole.Position - 1;
            e.SuppressKeyPress = true;
            return;
          default:
            break;
        }
      }
      if (!this.panel_ArticoleVandute.Visible)
        return;
      // Otherwise, when the sold-items panel is visible, the same wrapping applies to
      // bs_ComenziDetalii. SuppressKeyPress keeps the arrow from moving the caret.
      switch (e.KeyCode)
      {
        case Keys.Down:
          this.bs_ComenziDetalii.Position = this.bs_ComenziDetalii.Position == this.bs_ComenziDetalii.Count - 1 ? 0 : this.bs_ComenziDetalii.Position + 1;
          e.SuppressKeyPress = true;
          break;
        case Keys.Up:
          this.bs_ComenziDetalii.Position = this.bs_ComenziDetalii.Position <= 0 ? this.bs_ComenziDetalii.Count - 1 : this.bs_ComenziDetalii.Position - 1;
          e.SuppressKeyPress = true;
          break;
      }
    }

    public void AfiseazaPanelArticole()
    {
      // Paging restarts at 1 and the group path is emptied each time the panel is shown.
      this.currentPageGrupe = 1;
      this.currentPageGestiuni = 1;
      this.arboreGrupe.Clear();
      // An empty search box reapplies only the group and location filter.
      if (this.txt_CautaArticol.Text.Trim() == "")
        this.RemoveArticoleFilter();
      this.panel_ControlsButtonViewArticole.Visible = this._currentArticoleViewMode == ArticoleViewMode.ButtonView;
      this.panel_ControlsListViewArticole.Visible = this._currentArticoleViewMode == ArticoleViewMode.ListView;
      switch (this._currentArticoleViewMode)
      {
        case ArticoleViewMode.ButtonView:
          this.ShowMainArticolePanel((Panel) this.panel_ArticoleButtonView);
          if (this.vistaRadioButton_ViewGrupa.Checked && this.vistaRadioButton_ViewGrupa.Visible)
            this.AfiseazaGrupe();
          else if (this.vistaRadioButton_ViewGestiune.Checked && this.vistaRadioButton_ViewGestiune.Visible)
            this.AfiseazaGestiuni();
          // The article buttons are rebuilt only when none exist yet or the form has been resized
          // since the last build. Otherwise the existing buttons are reused.
          if (this.flowLayoutPanel_Articole.Controls.Count == 0 || this.formHasResized)
          {
            this.AfiseazaPaginiArticole();
            this.AfiseazaArticole();
            this.formHasResized = false;
            break;
          }
          break;
        case ArticoleViewMode.ListView:
          this.ShowMainArticolePanel((Panel) this.panel_ArticoleListView);
          // List view keeps its combo boxes in step with the current group and location codes.
          this.cbo_Grupe.SelectedValue = this.codGrupa;
          this.cbo_Gestiuni.SelectedValue = this.codGestiune;
          break;
      }
      // The group radio button is checked only when it is placed in the button-view controls
      // panel.
      if (this.panel_ControlsButtonViewArticole.Contains((Control) this.vistaRadioButton_ViewGrupa))
        this.vistaRadioButton_ViewGrupa.Checked = true;
      this.ShowHideLabelNothingToShow();
    }

    private void RemoveArticoleFilter()
    {
      List<string> source = new List<string>();
      // A group matches itself and every code under it that starts with the group code and a dot.
      // For example, "01" and "G1" give "(cod_grupa = '01' or cod_grupa like '01.%') AND
      // cod_gestiune= 'G1'". Both codes empty give an empty filter, which shows every article.
      if (this.codGrupa != string.Empty)
        source.Add("(cod_grupa = '" + this.codGrupa + "' or cod_grupa like '" + this.codGrupa + ".%')");
      if (this.codGestiune != string.Empty)
        source.Add("cod_gestiune= '" + this.codGestiune + "'");
      this.bs_Articole.Filter = string.Join(" AND ", (IEnumerable<string>) source);
      // The paging and article buttons are recalculated only while the button view is visible.
      if (!this.panel_ArticoleButtonView.Visible)
        return;
      this.CalculeazaDetaliiAfisare();
      this.AfiseazaPaginiArticole();
      this.AfiseazaArticole();
    }

    private void ShowHideLabelNothingToShow()
    {
      if (this.panel_ArticoleListView.Visible)
      {
        // Removing and re-adding the label moves it into whichever panel is visible, since a
        // control has a single parent. It shows only when no article passes the filter.
        this.panel_ArticoleListView.Controls.Remove((Control) this.lbl_NothingToShow);
        this.panel_ArticoleListView.Controls.Add((Control) this.lbl_NothingToShow);
        this.lbl_NothingToShow.Visible = this.bs_Articole.Count == 0;
      }
      else
      {
        this.panel_ArticoleButtonView.Controls.Remove((Control) this.lbl_NothingToShow);
        this.panel_ArticoleButtonView.Controls.Add((Control) this.lbl_NothingToShow);
        this.lbl_NothingToShow.Visible = this.bs_Articole.Count == 0;
      }
      this.lbl_NothingToShow.BringToFront();
    }

    private void vistaButton_Cauta_Click(object sender, EventArgs e)
    {
      this.SelectedArticol = null;
      // When CautaSiVindeArticol returns true, the search is finished and the filters stay as they
      // are.
      if (this.CautaSiVindeArticol())
        return;
      this.codGrupa = "";
      this.codGestiune = "";
      // The group path restarts with a single root entry, "Toate grupele", at level 0.
      this.arboreGrupe = new List<KeyValuePair<string, string>>();
      this.arboreGrupe.Add(new KeyValuePair<string, string>("", "Toate grupele"));
      this.nivelArbore = 0;
      this.cbo_Grupe.SelectedValue = "";
      this.cbo_Gestiuni.SelectedValue = "";
      this.vistaRadioButton_ViewGrupa.TextCustom.Text = "";
      this.vistaRadioButton_ViewGestiune.TextCustom.Text = "";
      this.bs_Articole.RemoveFilter();
      // Clearing the buttons makes the empty-panel check in AfiseazaPanelArticole rebuild them
      // when the button view is shown.
      this.flowLayoutPanel_Articole.Controls.Clear();
      this.FiltreazaArticole();
      this.AfiseazaPanelArticole();
    }
  }
}
