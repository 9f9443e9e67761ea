/*
 * Handles the discount and payment-collection part of the sale form. AplicaDiscount checks a
 * requested discount against the receipt or current item, asks for another user's login when
 * rights are missing, and adds a negative-quantity DISCOUNT line through AdaugaArticolLaComanda.
 * The payment grid handlers fill the bs_Incasari rows, and each edit triggers
 * CalculeazaSumeIncasate to refresh the totals. The accept buttons call IncaseazaVanzareBon, which
 * validates the sale and then calls SalveazaIncasareInBD. SalveazaIncasareInBD writes the new
 * payment rows, marks the items as served and sets the order status in a single Firebird
 * transaction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using CashRegisters.Classes.Case;
using ControlLibrary2015;
using ControlLibrary2015.Datagrids;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell: Form
    {
        #region Discount

        /// <summary>
        /// Adds a discount line to the open receipt. valoareRA is a percent unless discountValoric
        /// is true, and discountArticol limits the base to the current item instead of the receipt
        /// total. Example: with an item total of 50 and valoareRA 10 as a percent, the discount
        /// value is 5.
        /// </summary>
        private void AplicaDiscount(decimal valoareRA, bool discountArticol, bool discountValoric)
        {
            // A zero value would add an empty discount line, so it is refused before any other
            // check runs.
            if (valoareRA == Decimal.Zero)
            {
                Form_MessageBox.Show("Nu se poate face un discount/adaos cu valoarea 0.",globalShare.messageBoxTitle,
                    Form_MessageBox.MessageBoxButtons.OK, ESVGImage.Exclamation);
                return;
            }

            if (bs_ComenziDetalii.Count == 0)
            {
                Form_MessageBox.Show("Bonul nu este deschis.", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK,
                    ESVGImage.Exclamation);
                return;
            }

            DataRowView articolCurent = (DataRowView) bs_ComenziDetalii.Current;

            if (discountArticol)
            {
                string den = articolCurent["denumire_articol"].ToString().Trim();
                // Items that are already discount or markup lines can't receive a discount of
                // their own, which keeps discounts from stacking on each other.
                if (den == "DISCOUNT" || den.StartsWith("DISCOUNT CLIENT") || den == "ADAOS")
                {
                    Form_MessageBox.Show("Nu se poate face adaos/discount la acest articol.", globalShare.messageBoxTitle,
                        Form_MessageBox.MessageBoxButtons.OK,
                        ESVGImage.Exclamation);
                    return;
                }
            }

            decimal totalArticol;
            decimal.TryParse(articolCurent["total"].ToString(), out totalArticol);

            decimal total = TOTALPLATA();
            decimal totalDiscountabil = discountArticol ? totalArticol : total;

            decimal valoare;
            if (discountValoric == false)
            {
                valoare = (totalDiscountabil*valoareRA)/100;
            }
            else
            {
                valoare = valoareRA;
            }

            // A quantity of -1 marks the line as a deduction, so the positive Pret_TVA set below
            // lowers the receipt total.
            ArticolVandut nouaIntrataDiscount = new ArticolVandut(string.Empty, "DISCOUNT") {Cantitate = -1};

            //Calcul discount in valoare
            if (nouaIntrataDiscount.Cantitate == -1)
            {
                // Both limits compare the absolute value, so a negative value is bounded the same
                // way as a positive one. A discount equal to the total is also refused, because
                // the receipt must stay above zero.
                if (Math.Abs(valoare) >= total)
                {
                    Form_MessageBox.Show("Valoarea discount-ului este mai mare decat totalul vanzarii.",
                        globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK,
                        ESVGImage.Exclamation);
                    return;
                }

                if (Math.Abs(valoare) >= totalDiscountabil)
                {
                    Form_MessageBox.Show("Valoarea discount-ului este mai mare decat totalul articolului.",
                        globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK,
                        ESVGImage.Exclamation);
                    return;
                }

                //Daca userul nu are drepturi sa faca discount, cer sa ma autentific
                if (!globalShare.currentUser.ActionRights[EActionRights.DiscountRights])
                {
                    // When the logged-in user lacks DiscountRights, another user must
                    // authenticate. The prompt shows the discount name and its value, for example
                    // "DISCOUNT", a new line, then "Valoare 5.00".
                    Form_Autentificare formAutentificare =
                        new Form_Autentificare(true,
                            string.Format("{0}{1}Valoare {2}", nouaIntrataDiscount.Denumire, Environment.NewLine,
                                valoare.ToString("N2")));
                    // Cancelling the login dialog aborts silently. Confirming only continues if
                    // the selected user has DiscountRights.
                    if (formAutentificare.ShowDialog(this) == DialogResult.OK)
                    {
                        if (formAutentificare.SelectedUser.ActionRights[EActionRights.DiscountRights] == false)
                        {
                            formAutentificare.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru a efectua aceasta operatie.",
                                globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OK,
                                ESVGImage.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                //Stabilesc configurarile pentru discount

                DataRow articolLeg = ds_Data.COMENZI_DETALII.Where(articol => (articol.ANULAT == 0) && (articol.DENUMIRE_ARTICOL != "ADAOS") && (articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT") == false)).FirstOrDefault();
                nouaIntrataDiscount.CodGestiune = string.Empty;
                nouaIntrataDiscount.DenumireGestiune = string.Empty;
                nouaIntrataDiscount.DenumireTip = "Nedefinit";
                nouaIntrataDiscount.ContVenituri = "667";
                nouaIntrataDiscount.ContCheltuieli = string.Empty;

                if (discountArticol)
                {
                    // For an item discount, the current item's own row replaces the row found
                    // above, so the discount takes that item's VAT rate.
                    articolLeg = ((DataRowView) articolCurent).Row;
                }

                // When no ordinary item exists, the default rate globalShare.tvaMare is used.
                if (articolLeg != null) nouaIntrataDiscount.Tva = decimal.Parse(articolLeg["TVA"].ToString());
                else nouaIntrataDiscount.Tva = (decimal) globalShare.tvaMare;

                //Nu stiu cat e pretul articolului (valoare fara tva)...dar e foarte important sa calculeze corect pretul discount-ului...
                nouaIntrataDiscount.Pret = valoare / ((decimal.One + nouaIntrataDiscount.Tva / 100));
                nouaIntrataDiscount.Um = "";
                nouaIntrataDiscount.Pret_TVA = valoare;
                nouaIntrataDiscount.Specificatii = "";

                if (discountArticol)
                {
                    //Discountul va fi legat de articolul curent.
                    nouaIntrataDiscount.ID_Leg = int.Parse(articolCurent["ID"].ToString());
                }

                AdaugaArticolLaComanda(nouaIntrataDiscount);
            }
        }

        #endregion Discount

        #region Incasari

        /// <summary>
        /// Collects the payment and prints the fiscal receipt. When the receipt has no transfer
        /// document type and no invoice exists yet, an invoice is also generated.
        /// </summary>
        private void vistaButton_AcceptIncasareTiparireBon_Click(object sender, EventArgs e)
        {
            if (IncaseazaVanzareBon() == true)
            {
                TiparesteBonFiscal(false);

                if ((_bon.TipDocumentTransfer == "") && (HasFactura == false))
                {
                    GenereazaFactura();
                }
            }
        }

        /// <summary>
        /// Same flow as the print button but without printing the fiscal receipt.
        /// </summary>
        private void vistaButton_AcceptIncasare_Click(object sender, EventArgs e)
        {
            if (!IncaseazaVanzareBon()) return;
            //Daca nu am autorizat bonul prin casa marcat, generez o factura sa stie contabilul ca s-a incasat
            if ((_bon.TipDocumentTransfer == "") && (HasFactura == false))
            {
                GenereazaFactura();
            }
        }

        /// <summary>
        /// Validates the open receipt and the payment rows, then saves the payment. It returns true
        /// only after the save succeeds and the screen is refreshed. When articolAvans is given, an
        /// outstanding balance is allowed.
        /// </summary>
        private bool IncaseazaVanzareBon(ArticolVandut articolAvans = null)
        {
            //cred ca e mai sigur aici verificarea...nu in procedure.
            if ((_bon.IdComanda == -1) || (_bon.StareBon != StareComanda.Deschisa))
            {
                Form_MessageBox.Show("Bonul nu este deschis.",  ESVGImage.Warning);
                return false;
            }

            // Fails both when every item is cancelled and when there are no detail rows at all,
            // because then both counts are 0.
            if ((ds_Data.COMENZI_DETALII.Select("anulat=1")).Count() == ds_Data.COMENZI_DETALII.Rows.Count)
            {
                Form_MessageBox.Show("Nu puteti face incasarea." + Environment.NewLine +
                                     "Toate articolele au fost anulate.", ESVGImage.Warning);
                return false;
            }

            // The remaining amount is read from label_RestClient after CalculeazaSumeIncasate
            // refreshes it. A negative value means money is still owed, and that amount is also
            // shown on the customer display.
            CalculeazaSumeIncasate();
            decimal rest = decimal.Parse(label_RestClient.Text);
            if ((rest < decimal.Zero) && articolAvans == null)
            {
                Form_MessageBox.Show(string.Format("Bonul nu poate fi inchis.{0}Mai aveti de incasat {1} lei.", Environment.NewLine, Math.Abs(rest)), ESVGImage.Warning);
                globalShare._customerDisplay.ShowText("REST PLATA", "", "", rest.ToString("N2"));
                return false;
            }

            //Calculez daca totalul modurilor de plata care nu accepta rest e mai mare decat suma de incasat
            decimal tmp = ds_Tables.incasari.Where(incasare => incasare.accepta_rest == false).Select(incasare => incasare.valoare).DefaultIfEmpty().Sum();
            if (tmp != Decimal.Zero && tmp > TOTALPLATA())
            {
                Form_MessageBox.Show("Totalul sumelor pentru modalitatile de plata care nu accepta rest este mai mare decat suma de incasat.", ESVGImage.Warning);
                return false;
            }

            #region Verificare plafon vanzare

            // A sale above ConfigGlobal.plafon_bf needs the IncasareDepasirePlafon right, either
            // from the current user or from another user who authenticates. A limit of 0 turns
            // this check off.
            if (rest >= 0 && ConfigGlobal.plafon_bf != Decimal.Zero && TOTALPLATA() > ConfigGlobal.plafon_bf &&
                globalShare.currentUser.ActionRights[EActionRights.IncasareDepasirePlafon] == false)
            {
                Form_Autentificare formAutentificare =
                    new Form_Autentificare(true, string.Format("Depasire plafon vanzare.{0}Suma: {1} RON", Environment.NewLine, TOTALPLATA().ToString("N2")));
                if (formAutentificare.ShowDialog(this) == DialogResult.OK)
                {
                    if (formAutentificare.SelectedUser.ActionRights[EActionRights.IncasareDepasirePlafon] == false)
                    {
                        formAutentificare.Dispose();
                        Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Warning);
                        return false;
                    }
                    else
                    {
                        formAutentificare.Dispose();
                    }
                }
                else
                {
                    formAutentificare.Dispose();
                    return false;
                }
            }

            #endregion Verificare plafon vanzare

            // When the register is set to send card amounts to the POS terminal, the first
            // positive CARD amount is sent, or 0 if there is none. A Nok response stops the
            // payment before anything is saved.
            if (TOTALPLATA() > Decimal.Zero && casaMarcat.TrimiteSumaCardLaPOS && casaMarcat.InternalDriver != null)
            {
                decimal sumaCard = ds_Tables.incasari.Where(incasare => (incasare.mod_plata == "CARD" && incasare.valoare > Decimal.Zero)).Select(incasare => incasare.valoare).FirstOrDefault();

                if (casaMarcat.InternalDriver.TrimiteSumaCardLaPos(sumaCard) == CashRegisters.Classes.Drivere.POSResponse.Nok)
                {
                    Form_MessageBox.Show("Comanda nu a fost incasata.", ESVGImage.Warning);
                    return false;
                }
            }

            //Inregistrez incasarea in BD.
            if (SalveazaIncasareInBD(articolAvans))
            {
                // The screen is switched back to the sold-items panel and refreshed only after the
                // database save succeeds.
                ShowMainArticolePanel(panel_ArticoleVandute);
                SetButtonStates();
                RefreshInformatiiComanda();
                globalShare._customerDisplay.ClearScreen();
            }
            else return false;
            return true;
        }

        /// <summary>
        /// Payment rows with an id above 0 have already been saved to the database by
        /// SalveazaIncasareInBD, and they are drawn with a grey background.
        /// </summary>
        private void extendedDataGridView_Incasari_RequestCustomColor(CustomColorEventArgs e)
        {
            if ((int.Parse(e.RowView["id"].ToString())) > Convert.ToInt32(0))
            {
                e.DrawMode = DrawingMode.BackColorRow;
                e.DrawColor = Color.Gainsboro;
                return;
            }
        }

        private void extendedDataGridView_Incasari_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // Only clicks on the payment-method column are handled, and read-only cells are
            // skipped.
            if (e.ColumnIndex == Column_ModPlata.Index)
            {
                if ((extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].ReadOnly)) return;

                //Variabilele individuale pentru a verifica cu modul de plata e selectat cu OK
                decimal numerar = 0, card = 0, bonuri = 0, cec = 0;

                // Takes a snapshot of the current amount for each known method. If a method
                // appears on more than one row, the last row wins.
                foreach (DataRowView rand in bs_Incasari)
                {
                    switch (rand["mod_plata"].ToString().Trim())
                    {
                        case "NUMERAR":
                            numerar = Convert.ToDecimal(rand["valoare"]);
                            break;

                        case "CARD":
                            card = Convert.ToDecimal(rand["valoare"]);
                            break;

                        case "BONURI":
                            bonuri = Convert.ToDecimal(rand["valoare"]);
                            break;

                        case "CEC":
                            cec = Convert.ToDecimal(rand["valoare"]);
                            break;
                    }
                }

                // Choosing BONURI opens the ticket picker. The tickets go to the clicked row, and
                // the cash row is recalculated so that the methods together cover the total.
                if (extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value.ToString() == "BONURI")
                {
                    Form_AlegeTichete formAlegeTichete = new Form_AlegeTichete(TOTALPLATA(), numerar, card, cec);
                    if (formAlegeTichete.ShowDialog(globalShare.MainForm) == DialogResult.OK)
                    {
                        DataRowView modPlataSelectata = (DataRowView)bs_Incasari.Current;

                        // nu platesc prin NUMERAR deoarece am platit cu Tichete.
                        if ((numerar + card + cec + formAlegeTichete.ValoareTichete) < TOTALPLATA())
                        {
                            foreach (DataRowView rand in bs_Incasari)
                            {
                                if (rand["mod_plata"].ToString().Trim() != "NUMERAR") continue;

                                rand["valoare"] = TOTALPLATA() - formAlegeTichete.ValoareTichete - card - cec;
                                break;
                            }
                        }
                        else // platesc partial sau total si in NUMERAR
                        {
                            // When the old amounts already cover the total, cash is reduced to
                            // what remains. Example: with a total of 100, old cash 100 and tickets
                            // 30, cash becomes 70. If the tickets alone exceed the total, the cash
                            // row is left unchanged.
                            decimal valNumerar = TOTALPLATA() - card - cec - formAlegeTichete.ValoareTichete;
                            if (valNumerar >= Decimal.Zero)
                            {
                                foreach (DataRowView rand in bs_Incasari)
                                {
                                    if (rand["mod_plata"].ToString().Trim() != "NUMERAR") continue;

                                    rand["valoare"] = valNumerar;
                                    rand["explicatie"] = "";
                                    break;
                                }
                            }
                        }

                        modPlataSelectata["valoare"] = formAlegeTichete.ValoareTichete;
                        modPlataSelectata["explicatie"] = formAlegeTichete.Explicatie;
                    }

                    formAlegeTichete.Dispose();
                    bs_Incasari.EndEdit();
                    // Moves the current cell to column index 1 of the same row, off the
                    // payment-method cell, before the totals are recalculated.
                    extendedDataGridView_Incasari.CurrentCell = extendedDataGridView_Incasari[1, e.RowIndex];
                    CalculeazaSumeIncasate();

                    return;
                }

                //Daca nu e selectat BONURI ca modalitate de plata returnez valoarea totala bonului pentru randul curent.
                foreach (DataRowView rand in bs_Incasari)
                {
                    if (rand["mod_plata"].ToString().Trim() == extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value.ToString())
                    {
                        rand["valoare"] = TOTALPLATA();
                        rand["incasat"] = rand["valoare"];
                    }
                    else
                    {
                        rand["valoare"] = 0;
                        rand["incasat"] = 0;
                    }
                }

                bs_Incasari.EndEdit();
                extendedDataGridView_Incasari.CurrentCell = extendedDataGridView_Incasari[1, e.RowIndex];
                CalculeazaSumeIncasate();
            }
        }

        private void extendedDataGridView_Incasari_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < Convert.ToInt32(0)) return;

            if (e.ColumnIndex == Column_Valoare.Index)
            {
                // A cleared amount becomes 0, so the totals see a number. Setting the value raises
                // this event once more, this time with 0, so the handler does not loop.
                if (extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value == System.DBNull.Value)
                    extendedDataGridView_Incasari[e.ColumnIndex, e.RowIndex].Value = 0;

                CalculeazaSumeIncasate();
            }
        }

        private void extendedDataGridView_Incasari_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event stops the grid from showing its default error dialog, and
            // CancelEdit puts back the previous cell value.
            extendedDataGridView_Incasari.CancelEdit();

            e.Cancel = true;
        }

        private void extendedDataGridView_Incasari_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Writes the payment in one transaction. The steps are: the optional advance item, the
        /// unsaved payment rows, and then, if the receipt is fully paid, the item and order status
        /// updates. On any exception it rolls back the database and rejects the local dataset
        /// changes.
        /// </summary>
        private bool SalveazaIncasareInBD(ArticolVandut articolAvans)
        {
            decimal totalDePlata = TOTALPLATA();

            // This sum is taken before the cash row is trimmed below, so tendered cash that
            // exceeds the total still counts toward closing the receipt.
            decimal incasatPartial = ds_Tables.incasari.Select(incasare => incasare.valoare).Sum();
            DateTime currentTimeStamp = globalShare.GetCurrentTimeStampFirebirdServer();

            FbConnection connection = globalShare.GetDataConnectionServer();
            //Daca am existat o comanda cu id != -1, bagam incasarile in BD..
            FbCommand updateCommand = new FbCommand("", connection);

            // The data column uses the server's current_timestamp in the SQL. currentTimeStamp is
            // used only for the local data_incasare value.
            updateCommand.CommandText = "INSERT INTO comenzi_incasari(id,id_comanda,data,cod_ospatar,cod_masa,mod_plata,valoare,explicatie,incasat) VALUES(@id,@id_comanda,current_timestamp,@cod_ospatar,@cod_masa,@mod_plata,@valoare,@explicatie,@incasat)";
            updateCommand.Parameters.Add("@id", FbDbType.Integer);

            updateCommand.Parameters.Add("@id_comanda", FbDbType.Integer).Value = _bon.IdComanda;
            updateCommand.Parameters.Add("@data", FbDbType.TimeStamp).Value = currentTimeStamp;
            updateCommand.Parameters.Add("@cod_ospatar", FbDbType.Integer).Value = globalShare.currentUser.Cod;
            updateCommand.Parameters.Add("@cod_masa", FbDbType.Integer).Value = _bon.CodMasa;
            updateCommand.Parameters.Add("@mod_plata", FbDbType.VarChar);
            updateCommand.Parameters.Add("@valoare", FbDbType.Numeric);
            updateCommand.Parameters.Add("@explicatie", FbDbType.VarChar);
            updateCommand.Parameters.Add("@incasat", FbDbType.Numeric);

            bool incasarePartialaProtocol = false;
            bool incasarePartialaAlteModalitati = false;
            try
            {
                Functions.OpenConnection(connection);
                updateCommand.Transaction = connection.BeginTransaction();

                //Daca am articol avans, il adaug la noul bon
                if (articolAvans != null)
                {
                    // The advance item is added twice. First it is added as received. Then, after
                    // DeschideBonNou runs, its quantity is set to 1, its amounts are made
                    // non-negative, and it is added again. A failure at either step returns false,
                    // and the finally block still closes the connection.
                    if (!AdaugaArticolLaComanda(articolAvans))
                    {
                        return false;
                    }

                    DeschideBonNou(null, true);
                    articolAvans.Cantitate = decimal.One;
                    articolAvans.Pret = Math.Abs(articolAvans.Pret);
                    articolAvans.Pret_TVA = Math.Abs(articolAvans.Pret_TVA);
                    articolAvans.Valoare = Math.Abs(articolAvans.Valoare);
                    articolAvans.Valoare_TVA = Math.Abs(articolAvans.Valoare_TVA);
                    articolAvans.Total = Math.Abs(articolAvans.Total);

                    if (!AdaugaArticolLaComanda(articolAvans))
                    {
                        return false;
                    }
                }

                decimal incasariPartialeInBon = 0;
                // Methods that give no change are sorted first, and NUMERAR sorts after every
                // other method with the same accepta_rest value. As a result, the non-cash amounts
                // are already added into incasariPartialeInBon when the cash row is reached.
                foreach (DataRow rand in ds_Tables.incasari.OrderBy(r => r.accepta_rest).ThenBy(r => r.mod_plata == "NUMERAR" ? "ZZZZZZZZZZZZZZZZZ" : r.mod_plata))
                {
                    // Only rows not yet saved (id 0 or below) with a nonzero amount are inserted.
                    // Each one gets a new id from the same transaction, so a rollback leaves no id
                    // used.
                    if (int.Parse(rand["id"].ToString()) <= 0 && decimal.Parse(rand["valoare"].ToString()) != Decimal.Zero)
                    {
                        if (rand["mod_plata"].ToString().Trim() == "PROTOCOL") incasarePartialaProtocol = true;
                        if (rand["mod_plata"].ToString().Trim() == "ALTE_MODALITATI") incasarePartialaAlteModalitati = true;

                        rand["id"] = globalShare.GetNextValue("id", "comenzi_incasari", updateCommand.Transaction);
                        updateCommand.Parameters["@id"].Value = rand["id"];

                        decimal numerarAchitat;
                        updateCommand.Parameters["@mod_plata"].Value = rand["mod_plata"].ToString().Trim();

                        // For non-cash methods, the amount collected equals the amount entered,
                        // and it is added to the running total that the cash row is checked
                        // against.
                        if (rand["mod_plata"].ToString().Trim() != "NUMERAR")
                        {
                            rand["incasat"] = rand["valoare"];
                            incasariPartialeInBon += decimal.Parse(rand["valoare"].ToString());
                        }
                        else
                        {
                            // For an advance, or for a negative total, incasat keeps the cash
                            // tendered while valoare is capped at what remains to pay.
                            if (articolAvans != null || totalDePlata < decimal.Zero)
                            {
                                numerarAchitat = decimal.Parse(rand["valoare"].ToString());
                                rand["incasat"] = numerarAchitat;

                                rand["valoare"] = Math.Min((totalDePlata - incasariPartialeInBon), numerarAchitat);
                            }
                            else
                            {
                                // Normal cash case: valoare becomes the amount still due, never
                                // below 0, and incasat keeps the tendered amount. Example: a total
                                // of 100 with card 30 and 100 cash tendered saves valoare 70 and
                                // incasat 100. If nothing is due, incasat is 0.
                                numerarAchitat = Math.Max(totalDePlata - incasariPartialeInBon, Decimal.Zero);
                                if (totalDePlata < decimal.Zero)
                                {
                                    numerarAchitat = decimal.Parse(rand["valoare"].ToString());
                                    rand["incasat"] = numerarAchitat;

                                    rand["valoare"] = numerarAchitat;
                                }
                                else
                                {
                                    rand["incasat"] = (numerarAchitat > Decimal.Zero) ? rand["valoare"] : 0;
                                    rand["valoare"] = numerarAchitat;
                                }                                
                            }
                        }

                        rand.EndEdit();

                        updateCommand.Parameters["@valoare"].Value = rand["valoare"];
                        updateCommand.Parameters["@incasat"].Value = rand["incasat"];
                        updateCommand.Parameters["@explicatie"].Value = rand["explicatie"];
                        updateCommand.ExecuteNonQuery();
                    }
                }

                DataRowView comandaCurenta = (DataRowView)bs_Comenzi.Current;

                //Salvez comenzile in cazul in care totalul comenzii a fost platit. (o plata in numerar poate fi mai mare decat totalul)
                if (articolAvans == null || incasatPartial >= totalDePlata)
                {
                    modificareLocala = true;

                    updateCommand.CommandText = "UPDATE comenzi_detalii SET comandat=1, data_comanda=current_timestamp,servit=1,data_servire=current_timestamp WHERE id=@id";
                    updateCommand.Parameters.Clear();

                    updateCommand.Parameters.Add("@id", FbDbType.Integer);

                    //Salvez si comenzile nuclient...
                    articoleComanda = ds_Data.COMENZI_DETALII.Where(articol => (articol.COMANDAT == 0) && (articol.ANULAT == 0) && (articol.DENUMIRE_ARTICOL != "DISCOUNT") && (articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT") == false) && (articol.DENUMIRE_ARTICOL != "ADAOS")).ToList<BaseLine.Datasets.DS_Data.COMENZI_DETALIIRow>();

                    for (int iart = 0; iart < articoleComanda.Count; iart++)
                    {
                        articoleComanda[iart]["comandat"] = true;
                        articoleComanda[iart]["data_comanda"] = DateTime.Now;
                        articoleComanda[iart]["servit"] = true;
                        articoleComanda[iart]["data_servire"] = DateTime.Now;
                        articoleComanda[iart].EndEdit();

                        updateCommand.Parameters["@id"].Value = articoleComanda[iart]["id"];

                        modificareLocala = true;
                        updateCommand.ExecuteNonQuery();
                    }
                    extendedDataGridView_ArticoleVandute.Invalidate();

                    // A PROTOCOL payment takes priority over ALTE_MODALITATI, which takes priority
                    // over a normal payment. Only rows inserted in this call set these flags.
                    string stareBon = StareComanda.Incasata.Litera();
                    if (incasarePartialaProtocol == true) stareBon = StareComanda.IncasataProtocol.Litera();
                    else if (incasarePartialaAlteModalitati == true) stareBon = StareComanda.IncasataAltaModalitate.Litera();
                    else stareBon = StareComanda.Incasata.Litera();
                    
                    comandaCurenta["data_incasare"] = currentTimeStamp;
                    comandaCurenta["stare_comanda"] = stareBon;
                    comandaCurenta.EndEdit();

                    //Salvez si informatia despre comanda de la restaurant.
                    updateCommand.Parameters.Clear();

                    //AtentionEvent
                    modificareLocala = true;
                    // localEvents is increased before the order status update. The catch block
                    // decreases it again when the transaction fails.
                    localEvents++;

                    updateCommand.CommandText = "UPDATE comenzi SET stare_comanda=@stare_comanda WHERE id=@id";
                    updateCommand.Parameters.Add("@stare_comanda", FbDbType.Char).Value = comandaCurenta["stare_comanda"];
                    updateCommand.Parameters.Add("@id", FbDbType.Integer).Value = comandaCurenta["id"];

                    updateCommand.ExecuteNonQuery();
                }

                updateCommand.Transaction.Commit();

                // The local receipt state is read back from the order row after the commit. When
                // the receipt was not closed, the row keeps its earlier state. The order id is
                // added to _bonuriIncasate in either case.
                _bon.StareBon = comandaCurenta["stare_comanda"].ParseStareComanda();
                bonCurent.StareComanda = _bon.StareBon;

                _bonuriIncasate.Add(_bon.IdComanda);
            }
            catch (Exception ex)
            {
                localEvents--;

                // Rejecting changes on both datasets undoes the local edits made in the try block,
                // such as the new payment ids, the trimmed amounts and the item flags, so the
                // screen matches the rolled-back database.
                ds_Data.RejectChanges();
                ds_Tables.RejectChanges();

                if (updateCommand.Transaction != null)
                {
                    try
                    {
                        // A failure during rollback is swallowed, so the original exception
                        // message is the one shown to the user.
                        updateCommand.Transaction.Rollback();
                    }
                    catch
                    {
                    }
                }

                // globalShare.FbServer is cleared on any failure of the save.
                globalShare.FbServer = null;

                Form_MessageBox.Show(ex.Message, globalShare.messageBoxTitle);
                return false;
            }
            finally
            {
                // The connection is closed on every path, including the early false returns taken
                // when adding the advance item fails.
                Functions.CloseConnection(connection);
            }

            return true;
        }

        #endregion Incasari

        private void vistaButton_AdaugaClient_Click(object sender, EventArgs e)
        {
            // Opens the client form in add mode on the bs_Clienti list and disposes it once the
            // dialog closes.
            Form_AMClient formAdaugaClient = new Form_AMClient(bs_Clienti, true);
            formAdaugaClient.ShowDialog(this);
            formAdaugaClient.Dispose();
        }

        private void vistaButton_ModificaClient_Click(object sender, EventArgs e)
        {
            DataRowView clientCurent = (DataRowView)bs_Clienti.Current;

            // Editing needs a selected client with a non-empty cod. Without one, a warning is
            // shown and no form opens.
            if (clientCurent == null || clientCurent["cod"].ToString() == "")
            {
                Form_MessageBox.Show("Alegeti un client din lista.", ESVGImage.Warning);
                return;
            }

            Form_AMClient formModificaClient = new Form_AMClient(bs_Clienti, false);
            formModificaClient.ShowDialog(this);
            formModificaClient.Dispose();
        }
    }
}
