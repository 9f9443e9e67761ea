/*
 * Handles the payment step of a self-service sale form. It also covers keyboard navigation of the
 * article, sold-item and client lists, and client search and editing. The payment grid bound to
 * bs_Incasari is filled from clicks on the payment-type column or from typed amounts, and
 * CalculeazaSumeIncasate is rerun after each change. The accept handler validates the totals and
 * builds articoleComanda, then calls Incaseaza. Incaseaza writes the payment rows, marks the
 * articles as ordered and served, and sets the order's state and client, all in one Firebird
 * transaction. IncasareRapida replaces all payment rows with one NUMERAR row for the full total,
 * then calls the same Incaseaza and prints.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MarketLine.Classes;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using ControlLibrary2015.Firebird;
using System.ComponentModel;
using CashRegisters;
using System.Net.Mail;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        #region EVENTS

        /// <summary>
        /// Up and Down move through whichever list panel is visible and wrap at both ends. The
        /// articles list is checked first and returns, so it wins when both panels are visible.
        /// Enter applies the typed quantity to the selected article.
        /// </summary>
        private void txt_Cantitate_KeyDown(object sender, KeyEventArgs e)
        {
            if (panel_ArticoleListView.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        // Moving up from the first row goes to the last: with Count 5, Position 0
                        // becomes 4. Moving down from Position 4 goes back to 0.
                        bs_Articole.Position = bs_Articole.Position <= 0 ? (bs_Articole.Count - 1) : bs_Articole.Position - 1;
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Down:
                        bs_Articole.Position = bs_Articole.Position == (bs_Articole.Count - 1) ? 0 : bs_Articole.Position + 1;
                        e.SuppressKeyPress = true;
                        return;
                }
            }

            if (panel_ArticoleVandute.Visible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        bs_ComenziDetalii.Position = bs_ComenziDetalii.Position <= 0 ? (bs_ComenziDetalii.Count - 1) : bs_ComenziDetalii.Position - 1;
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Down:
                        bs_ComenziDetalii.Position = bs_ComenziDetalii.Position == (bs_ComenziDetalii.Count - 1) ? 0 : bs_ComenziDetalii.Position + 1;
                        e.SuppressKeyPress = true;
                        return;
                }
            }

            if (e.KeyCode == Keys.Return)
            {
                // Focus goes back to the search control before the quantity is parsed, so it moves
                // even when parsing fails.
                searchControl.Focus();

                if (SelectedArticol != null)
                {
                    try
                    {
                        // Text that decimal.Parse rejects throws, and the empty catch swallows it,
                        // so the article keeps its previous quantity. Invalidate then redraws the
                        // article with the new value.
                        SelectedArticol.Articol.Cantitate = decimal.Parse(txt_Cantitate.Text.Trim());
                        SelectedArticol.Invalidate();
                    }
                    catch { }
                }
                // Suppressing the key press keeps the Enter character out of the quantity box.
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        private void multiColumnComboboxEx_Grupe_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // After the articles for the new group are read, any non-empty search text is
            // processed again. This is done by calling the search key-up handler with a synthetic
            // Space key and then clicking the search button, so the new list is matched against
            // the text already typed.
            codGrupa = cbo_Grupe.SelectedValue.ToString().Trim();
            CitesteArticoleFirebird();
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
            {
                richTextBox_Cauta_KeyUp(txt_CautaArticol, new KeyEventArgs(Keys.Space));
                vistaButton_Cauta.PerformClick();
            }
        }

        private void multiColumnComboboxEx_Gestiuni_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Same sequence as the group selector, but it stores the selected warehouse code
            // before rereading the articles.
            codGestiune = cbo_Gestiuni.SelectedValue.ToString().Trim();
            CitesteArticoleFirebird();
            if (!ControlLibrary2015.Functions.IsNullOrEmpty(txt_CautaArticol.Text))
            {
                richTextBox_Cauta_KeyUp(txt_CautaArticol, new KeyEventArgs(Keys.Space));
                vistaButton_Cauta.PerformClick();
            }
        }

        private void vistaButton_AcceptIncasareTiparireBon_Click(object sender, EventArgs e)
        {
            // The accept handler runs first. Printing then goes ahead whatever that handler
            // decided.
            vistaButton_AcceptIncasare.PerformClick();
            TiparesteBonFiscal(false);
        }

        private void vistaButton_AcceptIncasare_Click(object sender, EventArgs e)
        {
            // An IdComanda of 0 means no order is loaded, and the method returns without a
            // message.
            if (_bon.IdComanda == 0) { return; }

            if (_bon.StareBon != StareComanda.Deschisa)
            {
                Form_MessageBox.Show("Bonul nu este deschis.", ESVGImage.attention_sign_svgrepo_com);
                return;
            }

            // Builds the list that Incaseaza later marks as ordered and served. It takes detail
            // rows not yet ordered (COMANDAT 0) and not cancelled (ANULAT 0), and leaves out rows
            // named DISCOUNT or ADAOS and rows starting with DISCOUNT CLIENT. The list must be
            // built before Incaseaza runs, because Incaseaza reads it.
            articoleComanda = ds_Data.COMENZI_DETALII.Where(articol => articol.COMANDAT == 0 && articol.ANULAT == 0 && (articol.DENUMIRE_ARTICOL != "DISCOUNT" && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT"))
                                                            && articol.DENUMIRE_ARTICOL != "ADAOS").ToList();

            // A negative remainder means the customer has underpaid. For example, a label showing
            // -12.50 blocks closing, shows "Mai aveti de incasat 12.50" and sends -12.50 to the
            // customer display.
            decimal restPlata = decimal.Parse(label_RestClient.Text);
            if (restPlata < 0)
            {
                Form_MessageBox.Show("Bonul nu poate fi inchis." + Environment.NewLine + "Mai aveti de incasat " + Math.Abs(restPlata).ToString() + " lei.", ESVGImage.attention_sign_svgrepo_com);
                globalShare._customerDisplay.ShowText("REST PLATA", "", "", restPlata.ToString("N2"));
                return;
            }

            // Payment types that cannot give change must not add up to more than the total. With a
            // total of 100, a card row of 120 is rejected, while a cash row of 120 would pass.
            if (ds_Tables.incasari.Where(incasare => !incasare.accepta_rest).Select(incasare => incasare.valoare).DefaultIfEmpty(0).Sum() > TOTALPLATA())
            {
                Form_MessageBox.Show("Totalul sumelor pentru modalitatile de plata care nu accepta rest este mai mare decat suma de incasat.", ESVGImage.attention_sign_svgrepo_com);
                return;
            }

            // The ceiling check runs only when the current user lacks the right, the ceiling is
            // non-zero and the total exceeds it. Another user must then sign in, and that user
            // must hold the right. The authentication dialog is disposed on every path.
            if (!globalShare.currentUser.ActionRights[EActionRights.CELE_Depasire_Plafon] && ConfigGlobal.plafon_bf != 0 && TOTALPLATA() > ConfigGlobal.plafon_bf)
            {
                Form_Autentificare au = new Form_Autentificare(true, "Depasire plafon vanzare" + Environment.NewLine + "Suma " + TOTALPLATA().ToString("N2") + " RON");
                if (au.ShowDialog(this) == DialogResult.OK)
                {
                    if (!au.SelectedUser.ActionRights[EActionRights.CELE_Depasire_Plafon])
                    {
                        au.Dispose();
                        Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.attention_sign_svgrepo_com);
                        return;
                    }
                    au.Dispose();
                }
                else
                {
                    au.Dispose();
                    return;
                }
            }

            // The screen is refreshed and printing is considered only when Incaseaza reports that
            // the transaction committed.
            if (Incaseaza())
            {
                ShowMainArticolePanel(panel_ArticoleVandute);
                SetButtonStates();
                RefreshInformatiiComanda();
                globalShare._customerDisplay.ClearScreen();
                if (ConfigGlobal.print_receipt_after_cashin)
                {
                    TiparesteBonFiscal(false);
                }
            }
        }

        private void vistaButton_RenuntIncasare_Click(object sender, EventArgs e)
        {
            // Cancelling delegates to the Incasare button's click handler.
            vistaButton_Incasare.PerformClick();
        }

        private void extendedDataGridView_Incasari_RequestCustomColor(ControlLibrary2015.Datagrids.CustomColorEventArgs e)
        {
            // Rows with a positive id are drawn in grey. Incaseaza only inserts rows whose id is 0
            // or less, so these rows are never written again.
            if (int.Parse(e.RowView["id"].ToString()) > 0)
            {
                e.DrawMode = ControlLibrary2015.Datagrids.DrawingMode.CustomColor;
                e.DrawColor = Color.Gainsboro;
            }
        }

        /// <summary>
        /// A click on an editable payment-type cell redistributes the amounts. The BONURI type
        /// opens a ticket picker and balances NUMERAR around the ticket value. Any other type takes
        /// the whole total, and every other row is set to zero.
        /// </summary>
        private void extendedDataGridView_Incasari_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == Column_ModPlata.Index)
            {
                if (extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].ReadOnly) { return; }

                // The current amounts are collected by type: NUMERAR goes into turn, CARD into
                // cash, BONURI into tichete and CEC into cash_check. If a type appears twice, the
                // last row read wins.
                decimal turn = 0M, cash = 0M, cash_check = 0M, tichete = 0M;

                foreach (DataRowView rowView in bs_Incasari)
                {
                    switch (rowView["mod_plata"].ToString().Trim())
                    {
                        case "NUMERAR":
                            turn = Convert.ToDecimal(rowView["valoare"]);
                            break;
                        case "CARD":
                            cash = Convert.ToDecimal(rowView["valoare"]);
                            break;
                        case "BONURI":
                            tichete = Convert.ToDecimal(rowView["valoare"]);
                            break;
                        case "CEC":
                            cash_check = Convert.ToDecimal(rowView["valoare"]);
                            break;
                    }
                }

                if (extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value.ToString() == "BONURI")
                {
                    Form_AlegeTichete f_inc = new Form_AlegeTichete(TOTALPLATA(), turn, cash, cash_check);
                    if (f_inc.ShowDialog(globalShare.MainForm) == DialogResult.OK)
                    {
                        DataRowView viewToModify = bs_Incasari.Current as DataRowView;

                        // When NUMERAR, CARD, CEC and the tickets together fall short, NUMERAR
                        // covers the gap. For example, with a total of 100, CARD 30, CEC 0 and
                        // tickets 50, the sum is 80, so NUMERAR becomes 100 - 50 - 30 - 0 = 20.
                        if (turn + cash + cash_check + f_inc.ValoareTichete < TOTALPLATA())
                        {
                            foreach (DataRowView row in bs_Incasari)
                            {
                                if (row["mod_plata"].ToString().Trim() == "NUMERAR")
                                {
                                    row["valoare"] = TOTALPLATA() - f_inc.ValoareTichete - cash - cash_check;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise NUMERAR is set to what the tickets, CARD and CEC leave
                            // unpaid. With a total of 100, CARD 30 and tickets 20, NUMERAR becomes
                            // 50. If tickets of 80 make sumaTichete -10, the NUMERAR row is left
                            // unchanged.
                            decimal sumaTichete = TOTALPLATA() - cash - cash_check - f_inc.ValoareTichete;
                            if (sumaTichete >= 0)
                            {
                                foreach (DataRowView row in bs_Incasari)
                                {
                                    if (row["mod_plata"].ToString().Trim() == "NUMERAR")
                                    {
                                        row["valoare"] = sumaTichete;
                                        row["explicatie"] = "";
                                        break;
                                    }
                                }
                            }
                        }
                        // The ticket value and explanation go into the row that was current before
                        // the loops ran, which is captured in viewToModify.
                        viewToModify["valoare"] = f_inc.ValoareTichete;
                        viewToModify["explicatie"] = f_inc.Explicatie;
                    }
                    // The picker is disposed whether or not OK was pressed. Then the edits are
                    // committed and the totals are recalculated.
                    f_inc.Dispose();
                    bs_Incasari.EndEdit();
                    extendedDataGridView_Incasari.CurrentCell = extendedDataGridView_Incasari[1, e.RowIndex];
                    CalculeazaSumeIncasate();
                    return;
                }

                // Every row whose type matches the clicked value gets the full total, as both
                // valoare and incasat, and all other rows are set to zero. For example, clicking
                // CARD with a total of 75 gives CARD 75/75 and 0 everywhere else.
                foreach (DataRowView row in bs_Incasari)
                {
                    if (row["mod_plata"].ToString().Trim() == extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value.ToString())
                    {
                        row["valoare"] = TOTALPLATA();
                        row["incasat"] = row["valoare"];
                    }
                    else
                    {
                        row["valoare"] = 0;
                        row["incasat"] = 0;
                    }
                }
                bs_Incasari.EndEdit();
                // Moves the current cell to column 1 of the same row, so the clicked row stays
                // current while focus leaves the payment-type column.
                extendedDataGridView_Incasari.CurrentCell = extendedDataGridView_Incasari[1, e.RowIndex];
                CalculeazaSumeIncasate();
            }
        }



        private void extendedDataGridView_Incasari_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header events (row index -1) and changes outside the value column are ignored.
            if (e.RowIndex < 0) { return; }

            if (e.ColumnIndex != Column_Valoare.Index) { return; }

            if (extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value == DBNull.Value)
            {
                // A cleared cell is written back as 0. Setting Value raises this event again, and
                // the nested call also reaches CalculeazaSumeIncasate.
                extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value = 0;
            }

            CalculeazaSumeIncasate();
        }

        private void extendedDataGridView_Incasari_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling the event stops the grid's default error dialog for unparsable input.
            // Cancelling the edit puts back the cell's previous value.
            extendedDataGridView_Incasari.CancelEdit();
            e.Cancel = true;
        }


        private void extendedDataGridView_Incasari_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Runs all database writes for closing the order in one transaction and returns true only
        /// after the commit. Any exception rolls back, reverts ds_Data, shows the message and
        /// returns false. The connection is closed on every path.
        /// </summary>
        bool Incaseaza()
        {
            // The total is read once and used as the target that the NUMERAR row is measured
            // against.
            decimal total_suma_incasata = TOTALPLATA();
            decimal incasari = 0M;

            // The server time, not the local clock, is used for the order's data_incasare value.
            DateTime DB_NOW_TRANSACTION = globalShare.GetCurrentTimeStampFirebirdServer();

            FbConnection myConn = globalShare.GetDataConnectionServer();
            // The same command object is reused for the three statements. Its parameters are
            // cleared and rebuilt before each new statement.
            FbCommand myInsertCommand = new FbCommand("", myConn);

            myInsertCommand.CommandText = "INSERT INTO comenzi_incasari(id,id_comanda,data,cod_ospatar,cod_masa,mod_plata,valoare,explicatie,incasat) " +
                                          "VALUES(@id,@id_comanda,current_timestamp,@cod_ospatar,@cod_masa,@mod_plata,@valoare,@explicatie,@incasat)";
            // Parameters that change per payment row are added without values and filled in inside
            // the loop.
            myInsertCommand.Parameters.Add("@id", FbDbType.Integer);
            myInsertCommand.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;
            myInsertCommand.Parameters.Add("@data", FbDbType.TimeStamp).Value = DB_NOW_TRANSACTION;
            myInsertCommand.Parameters.Add("@cod_ospatar", FbDbType.Integer).Value = globalShare.currentUser.Cod;
            myInsertCommand.Parameters.Add("@cod_masa", FbDbType.Integer).Value = _bon.CodMasa;
            myInsertCommand.Parameters.Add("@mod_plata", FbDbType.VarChar);
            myInsertCommand.Parameters.Add("@valoare", FbDbType.Numeric);
            myInsertCommand.Parameters.Add("@explicatie", FbDbType.VarChar);
            myInsertCommand.Parameters.Add("@incasat", FbDbType.Numeric);

            bool isProtocol = false, isAlteModalitatiPlata = false;
            try
            {
                Functions.OpenConnection(myConn);
                myInsertCommand.Transaction = myConn.BeginTransaction();
                #region INCASARI

                // Rows that do not accept change sort first (false before true), and NUMERAR is
                // forced to the end by a high-sorting key. This way every other payment is already
                // added to incasari before the cash row works out what it keeps.
                foreach (DataRow dr in ds_Tables.incasari.OrderBy(a => a.accepta_rest).ThenBy(a => a.mod_plata == "NUMERAR" ? "ZZZZZZZZZZZZZZZZZ" :a.mod_plata))
                {
                    #region GET PaymentTypes DATA and INSERT INTO comenzi_incasari
                    // Only new rows (id 0 or less) with a positive amount are inserted. Rows that
                    // were already saved are skipped.
                    if (int.Parse(dr["id"].ToString()) <= 0 && decimal.Parse(dr["valoare"].ToString()) > 0)
                    {
                        if (dr["mod_plata"].ToString().Trim() == "PROTOCOL")
                        {
                            isProtocol = true;
                        }

                        if (dr["mod_plata"].ToString().Trim() == "ALTE_MODALITATI")
                        {
                            isAlteModalitatiPlata = true;
                        }

                        // The id comes from GetNextValue inside the same transaction, so a
                        // rollback also covers the rows that used these ids.
                        myInsertCommand.Parameters["@id"].Value = globalShare.GetNextValue("id", "comenzi_incasari", myInsertCommand.Transaction);
                        myInsertCommand.Parameters["@mod_plata"].Value = dr["mod_plata"].ToString().Trim();
                        if (dr["mod_plata"].ToString().Trim() == "NUMERAR")
                        {
                            // The cash row keeps only what the other payments left unpaid, and it
                            // records the tendered amount in incasat. With a total of 100, CARD 30
                            // and 100 cash tendered, cash keeps 70 with incasat 100. With CARD
                            // 100, cash keeps 0 and incasat becomes 0.
                            decimal turnForReturn = Math.Max(total_suma_incasata - incasari, 0);
                            dr["incasat"] = turnForReturn > 0 ? dr["valoare"] : 0;
                            dr["valoare"] = turnForReturn;
                        }
                        else
                        {
                            dr["incasat"] = dr["valoare"];
                            incasari += decimal.Parse(dr["valoare"].ToString());
                        }
                        dr.EndEdit();

                        // A cash row reduced to zero is updated in memory but is not inserted.
                        if (decimal.Parse(dr["valoare"].ToString()) <= 0) { continue; }

                        myInsertCommand.Parameters["@valoare"].Value = dr["valoare"];
                        myInsertCommand.Parameters["@incasat"].Value = dr["incasat"];
                        myInsertCommand.Parameters["@explicatie"].Value = dr["explicatie"];
                        myInsertCommand.ExecuteNonQuery();
                    }
                    #endregion
                }

                modificareLocala = true;
                #endregion

                #region ARTICOLE

                // Second statement: each article from articoleComanda is marked as ordered and
                // served, with database timestamps.
                myInsertCommand.CommandText = "UPDATE comenzi_detalii SET comandat=1, data_comanda=current_timestamp,servit=1,data_servire=current_timestamp WHERE id=@id";

                myInsertCommand.Parameters.Clear();
                myInsertCommand.Parameters.Add("@id", FbDbType.Integer);


                // The in-memory rows take the local DateTime.Now, while the database rows take the
                // server's current_timestamp.
                foreach (DS_Data.COMENZI_DETALIIRow viewRow in articoleComanda.Where(articol => articol.COMANDAT == 0))
                {
                    viewRow["comandat"] = true;
                    viewRow["data_comanda"] = DateTime.Now;
                    viewRow["servit"] = true;
                    viewRow["data_servire"] = DateTime.Now;
                    viewRow.EndEdit();

                    myInsertCommand.Parameters["@id"].Value = viewRow["id"];
                    modificareLocala = true;

                    myInsertCommand.ExecuteNonQuery();
                }
                extendedDataGridView_ArticoleVandute.Invalidate();
                #endregion

                #region BON

                // The order header is taken from bs_Comenzi.Current, so that row must be the order
                // being closed.
                var drView = (bs_Comenzi.Current as DataRowView);

                // A client is chosen only when the order has none. When exactly one payment type
                // has a non-zero amount, its name is the lookup key, and otherwise "implicit" is
                // used. For example, CARD 100 with a cash row reduced to 0 gives the key "CARD",
                // while CARD and NUMERAR both non-zero give "implicit".
                if (drView["cod_client"].ToString() == string.Empty)
                {
                    string defaultKey = "implicit";
                    string modalityKeys = string.Join(",", ds_Tables.incasari.Where(incasare => incasare.valoare != decimal.Zero)
                                                                             .Select(incasare => incasare.mod_plata).ToList());
                    if (!modalityKeys.Contains(","))
                    {
                        defaultKey = modalityKeys;
                    }


                    if (!isProtocol)
                    {
                        // The code falls back to "implicit" when ALTE_MODALITATI was used, when
                        // the key has no mapping, or when the mapped client has an empty code.
                        // PROTOCOL payments skip client assignment altogether.
                        if (isAlteModalitatiPlata || !ConfigGlobal.clientiModalitatiPlata.ContainsKey(defaultKey) || ConfigGlobal.clientiModalitatiPlata[defaultKey].Cod == string.Empty)
                        {
                            defaultKey = "implicit";
                        }
                        drView["cod_client"] = ConfigGlobal.clientiModalitatiPlata[defaultKey].Cod;
                        drView["denumire_client"] = ConfigGlobal.clientiModalitatiPlata[defaultKey].Denumire;
                        drView["cont_client"] = ConfigGlobal.clientiModalitatiPlata[defaultKey].Analitic;
                        drView.EndEdit();
                    }
                    // Still inside the no-client branch, tip_doc becomes "NA" for PROTOCOL or
                    // ALTE_MODALITATI and "B" for everything else.
                    if (isProtocol || isAlteModalitatiPlata)
                    {
                        drView["tip_doc"] = "NA";
                    }
                    else
                    {
                        drView["tip_doc"] = "B";
                    }
                }

                // PROTOCOL takes precedence over ALTE_MODALITATI when both are present. Without
                // either one, the state is Incasata.
                string stareComanda = StareComanda.Incasata.Litera();

                if (isProtocol == true)
                {
                    stareComanda = StareComanda.IncasataProtocol.Litera();
                }
                else if (isAlteModalitatiPlata == true)
                {
                    stareComanda = StareComanda.IncasataAltaModalitate.Litera();
                }
                else
                {
                    stareComanda = StareComanda.Incasata.Litera();
                }
                drView["data_incasare"] = DB_NOW_TRANSACTION;
                drView["stare_comanda"] = stareComanda;
                drView.EndEdit();

                myInsertCommand.Parameters.Clear();
                modificareLocala = true;

                // Third statement: the order's state, client and document type are written from
                // the header row just edited.
                myInsertCommand.CommandText = "UPDATE comenzi SET stare_comanda=@stare_comanda,cod_client=@cod_client,denumire_client=@denumire_client,cont_client=@cont_client,tip_doc=@tip_doc WHERE id=@id";
                
                myInsertCommand.Parameters.Add("@stare_comanda", FbDbType.Char).Value = drView["stare_comanda"];
                myInsertCommand.Parameters.Add("@cod_client", FbDbType.VarChar).Value = drView["cod_client"];
                myInsertCommand.Parameters.Add("@denumire_client", FbDbType.VarChar).Value = drView["denumire_client"];
                myInsertCommand.Parameters.Add("@cont_client", FbDbType.VarChar).Value = drView["cont_client"];
                myInsertCommand.Parameters.Add("@tip_doc", FbDbType.VarChar).Value = drView["tip_doc"];
                myInsertCommand.Parameters.Add("@id", FbDbType.Integer).Value = drView["id"];

                myInsertCommand.ExecuteNonQuery();

                #endregion

                // Everything is committed before _bon is updated, so the in-memory receipt only
                // reflects data that has been saved.
                myInsertCommand.Transaction.Commit();

                _bon.StareBon = drView["stare_comanda"].ParseStareComanda();
                _bon.ClientBon = new Client { Cod = drView["cod_client"].ToString() };
                _bon.ClientBon.GetData();
                // The order id is added to _bonuriIncasate only after a successful commit.
                _bonuriIncasate.Add(_bon.IdComanda.ToString());

            }
            catch (Exception ex)
            {
                // RejectChanges undoes the uncommitted edits in ds_Data, such as the detail rows
                // marked above. Errors from the rollback are swallowed so that the original
                // message is still shown.
                ds_Data.RejectChanges();
                if (myInsertCommand.Transaction != null) { try { myInsertCommand.Transaction.Rollback(); } catch { } }
                globalShare.FbServer = null;
                Form_MessageBox.Show(ex.Message, globalShare.messageBoxTitle);
                return false;
            }
            finally
            {
                // The connection is closed on success, on failure and on the early return from the
                // catch.
                Functions.CloseConnection(myConn);
            }

            return true;
        }

        /// <summary>
        /// Quick cash payment that returns whether printing succeeded. Nothing is done without an
        /// order or for a zero total. An open order gets its payment rows replaced and is closed
        /// through Incaseaza. An order whose state is then Incasata is printed, and the screen is
        /// refreshed in every case past the guards.
        /// </summary>
        private bool IncasareRapida()
        {
            bool success = false;

            if (_bon.IdComanda == 0) { return success; }

            if (TOTALPLATA() == 0)
            {
                Form_MessageBox.Show("Nu puteti incasa pe suma zero.", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK, ESVGImage.attention_sign_svgrepo_com);
                return success;
            }

            if (_bon.StareBon == StareComanda.Deschisa)
            {
                // Same article filter as the accept handler. The list must be built before
                // Incaseaza, which marks these rows.
                articoleComanda = (ds_Data.COMENZI_DETALII.Where(articol => articol.COMANDAT == 0 && articol.ANULAT == 0 && (articol.DENUMIRE_ARTICOL != "DISCOUNT" && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT"))
                                                                && articol.DENUMIRE_ARTICOL != "ADAOS").ToList());

                ds_Tables.incasari.Clear();
                // A single NUMERAR row with id -1 counts as new in Incaseaza. Its valoare and
                // incasat both equal the total, and it accepts change. With a total of 45.30,
                // nothing else is collected, so cash keeps 45.30 and the row is inserted.
                ds_Tables.incasari.AddincasariRow(-1, _bon.IdComanda, globalShare.GetCurrentTimeStampFirebirdServer(), int.Parse(globalShare.currentUser.Cod), _bon.CodMasa, "NUMERAR", TOTALPLATA(),
                                                  "", TOTALPLATA(), true);

                Incaseaza();
            }

            // An order that was already in the Incasata state on entry skips payment and goes
            // straight to printing. Orders closed through PROTOCOL or ALTE_MODALITATI are not
            // printed here.
            if (_bon.StareBon == StareComanda.Incasata)
            {
                success = TiparesteBonFiscal(false);
            }

            ShowMainArticolePanel(panel_ArticoleVandute);
            SetButtonStates();
            RefreshInformatiiComanda();
            return success;
        }

        #endregion

        private void vistaButton_AdaugaClient_Click(object sender, EventArgs e)
        {
            // Opens the client editor in add mode on the shared bs_Clienti list.
            Form_AMClient f_Clienti = new Form_AMClient(bs_Clienti, true, "");
            f_Clienti.ShowDialog(this);
            f_Clienti.Dispose();
        }

        private void vistaButton_ModificaClient_Click(object sender, EventArgs e)
        {
            DataRowView dr = bs_Clienti.Current as DataRowView;

            // Editing needs a current client row with a non-empty cod. Otherwise a message is
            // shown and the editor does not open.
            if (dr == null || dr["cod"].ToString() == "") { Form_MessageBox.Show("Nu puteti modifica acest client.", ESVGImage.attention_sign_svgrepo_com); return; }

            Form_AMClient f_Clienti = new Form_AMClient(bs_Clienti, false, "");
            f_Clienti.ShowDialog(this);
            f_Clienti.Dispose();
        }

        /// <summary>
        /// When the client grid is enabled, Up and Down wrap through bs_Clienti. Both the key press
        /// and the event are marked handled so the caret stays in place in the search box.
        /// </summary>
        private void richTextBox_CautaClient_KeyDown(object sender, KeyEventArgs e)
        {
            if (extendedDataGridView_Clienti.Enabled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        bs_Clienti.Position = bs_Clienti.Position <= 0 ? bs_Clienti.Count - 1 : bs_Clienti.Position - 1;
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        bs_Clienti.Position = bs_Clienti.Position == bs_Clienti.Count - 1 ? 0 : bs_Clienti.Position + 1;
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        private void richTextBox_CautaClient_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                #region EXCLUDE OTHER KEYS
                // Arrow keys are excluded so that KeyDown navigation does not reapply or remove
                // the filter.
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return;
                #endregion
            }

            if (extendedDataGridView_Clienti.Enabled)
            {
                TextBoxBase tb = sender as TextBoxBase;

                // The placeholder text "Cauta client" counts as empty input.
                if (tb.Text.Trim() != string.Empty && tb.Text.Trim() != "Cauta client")
                {
                    string returnTxt = globalShare.GetFormatedFilter(tb.Text.Trim());

                    // The formatted text is matched with LIKE against name, account, tax code,
                    // code and phone, and must match cb_card exactly after conversion to string.
                    bs_Clienti.Filter = "denumire like '%" + returnTxt + "%' OR analitic like '%" + returnTxt + "%' OR cod_fiscal like '%" + returnTxt + "%' OR cod like '%" + returnTxt + "%' OR telefon like '%" + returnTxt + "%'" +
                        " OR Convert(cb_card, 'System.String') = '" + returnTxt + "'";
                    tb.SelectionStart = tb.Text.Length;
                }
                else
                {
                    // With no search text, the filter is removed and the list is placed back on
                    // the receipt's current client. If that code is not found, the position is
                    // left where it was.
                    bs_Clienti.RemoveFilter();
                    int position = bs_Clienti.Find("cod", _bon.ClientBon.Cod);
                    if (position > -1) bs_Clienti.Position = position;
                }
            }
            // Growing and shrinking the grid by one pixel triggers a resize so the layout matches
            // the new row set before the scroll-bar helper column is updated.
            extendedDataGridView_Clienti.Width += 1;
            extendedDataGridView_Clienti.Width -= 1;
            extendedDataGridView_Clienti.ShowHideScrollBarHelperColumn();
        }
    }
}
