/*
 * Prints the current sale's fiscal receipt on the selected cash register and runs the sale
 * screen's receipt-level buttons. TiparesteBonFiscal first checks the receipt state, the payments
 * and the user's rights, then builds a table of lines and a list of payments for the register.
 * When the register reports success it sets b_tiparit, locally and in the Firebird database, on
 * the receipt header or on the single advance line. The total helpers sum the non-cancelled detail
 * rows, and TiparesteBonFiscal uses TOTALPLATA as its payment threshold. DeschideBonNou manages
 * the panel of open-receipt buttons, capped at 8 unless unlimited receipts are configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary2015;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using BaseLine.Classes;
using BaseLine.Datasets;
using BaseLine.Forms;
using BaseLine.UserControls;
using System.Data;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using CashRegisters.Classes;
using CashRegisters.Classes.Case;
using System.Data.Common;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// Returns true only when the register prints and the flag update runs. The guards run in
        /// order and each one returns false, some with a message and some silently. When
        /// articolAvans is given, only that line is printed, and the open-state and payment checks
        /// are skipped.
        /// </summary>
        private bool TiparesteBonFiscal(bool confirmaTiparire, ArticolVandut articolAvans = null)
        {
            // An empty detail list stops printing without any message.
            if (bs_ComenziDetalii.Count == 0)
            {
                return false;
            }

            // An advance line may be printed while the receipt is still open, and a full receipt
            // may not.
            if (articolAvans == null && _bon.StareBon == StareComanda.Deschisa)
            {
                Form_MessageBox.Show("Bonul nu fost incasat." + Environment.NewLine + " Incasati bonul inainte de tiparirea bonului fiscal.");
                return false;
            }

            if (_bon.StareBon == StareComanda.IncasataProtocol)
            {
                Form_MessageBox.Show("Vanzarea a fost incasata prin protocol." + Environment.NewLine + " Nu poate fi tiparit bonul fiscal.");
                return false;
            }

            if (_bon.StareBon == StareComanda.IncasataAltaModalitate)
            {
                Form_MessageBox.Show("Bonul a fost incasata prin alte modalitati de plata." + Environment.NewLine + " Nu poate fi tiparit bonul fiscal.");
                return false;
            }

            CashRegisters.Classes.Case.BaseCashRegister casaMarcat = globalShare.CasaMarcat;
            if (casaMarcat == null)
            {
                Form_MessageBox.Show("Nu ati ales casa de marcat.");
                return false;
            }

            // TOTALPLATA sums TOTAL over the non-cancelled rows, and a negative sum stops printing
            // silently.
            decimal totalPlata = TOTALPLATA();
            if (totalPlata < 0)
            {
                return false;
            }
            // Payments must cover the total unless an advance is printed. For example, a total of
            // 50 against payments of 30 is refused.
            decimal incasat = ds_Tables.incasari.Sum(a => a.valoare);
            if (articolAvans == null && totalPlata > incasat)
            {
                Form_MessageBox.Show("Incasati bonul inainte de tiparirea bonului fiscal.");
                return false;
            }

            // The header row's b_tiparit chooses the path: already printed leads to a reprint with
            // its own right, otherwise it is a first print.
            DataRowView current = bs_Comenzi.Current as DataRowView;
            if (Functions.ParseBoolObject(current["b_tiparit"]))
            {
                DialogResult result = Form_MessageBox.Show("Bonul a fost deja tiparit." + Environment.NewLine + "Doriti sa-l retipariti?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.UserExcept);
                if (result == DialogResult.No)
                {
                    return false;
                }
                // If the logged-in user lacks the reprint right, another user must authenticate,
                // and that user must hold the right. The dialog is disposed on every branch before
                // returning or continuing.
                if (!globalShare.currentUser.ActionRights[EActionRights.TIPARIRE_BON_FISCAL_RE_TIPARIRE])
                {
                    Form_Autentificare form_Expander = new Form_Autentificare(true, "RE-Tiparire bon");
                    if (form_Expander.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!form_Expander.SelectedUser.ActionRights[EActionRights.TIPARIRE_BON_FISCAL_RE_TIPARIRE])
                        {
                            form_Expander.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.");
                            return false;
                        }
                        form_Expander.Dispose();
                    }
                    else
                    {
                        form_Expander.Dispose();
                        return false;
                    }
                }
            }
            else
            {
                if (!globalShare.currentUser.ActionRights[EActionRights.TIPARIRE_BON_FISCAL])
                {
                    Form_Autentificare form_Expander2 = new Form_Autentificare(true, "Tiparire bon");
                    if (form_Expander2.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!form_Expander2.SelectedUser.ActionRights[EActionRights.TIPARIRE_BON_FISCAL])
                        {
                            form_Expander2.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.");
                            return false;
                        }
                        form_Expander2.Dispose();
                    }
                    else
                    {
                        form_Expander2.Dispose();
                        return false;
                    }
                }
                // Only a first print asks for confirmation, because a reprint has already been
                // confirmed by the previous question.
                if (confirmaTiparire)
                {
                    DialogResult result2 = Form_MessageBox.Show("Sunteti sigur ca doriti sa tipariti bonul?", globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.YesNo, ESVGImage.UserExcept);
                    if (result2 == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            // Payments are paired with the register's payment methods by trimmed, lowercased name,
            // so a payment whose name matches no method is dropped. Rows with a zero valoare are
            // skipped, and the amount sent to the register is taken from the incasat column.
            var incasari = ds_Tables.incasari.Join(globalShare.CasaMarcat.BindingListModalitatiPlata, plata => plata.mod_plata.Trim().ToLower(), modalitatePlata => modalitatePlata.Denumire.Trim().ToLower(), (plata, modalitatePlata) => new { plata, modalitatePlata }).Where(a => a.plata.valoare != 0).Select(a => new IncasareCasaMarcat { Suma = a.plata.incasat, MetodaIncasare = a.modalitatePlata }).ToList();
            DataTable articole;
            // For an advance, a one-row table is built with the same columns as the cumulated
            // branch. Absolute values are used, so a line with quantity -1 and total -100 prints
            // as 1 and 100, and it is never marked cancelled.
            if (articolAvans != null)
            {
                articole = new DataTable();
                articole.Columns.Add("cod_articol", typeof(string));
                articole.Columns.Add("denumire_articol", typeof(string));
                articole.Columns.Add("um", typeof(string));
                articole.Columns.Add("tva", typeof(int));
                articole.Columns.Add("cantitate", typeof(decimal));
                articole.Columns.Add("pret", typeof(decimal));
                articole.Columns.Add("pret_tva", typeof(decimal));
                articole.Columns.Add("valoare", typeof(decimal));
                articole.Columns.Add("valoare_tva", typeof(decimal));
                articole.Columns.Add("total", typeof(decimal));
                articole.Columns.Add("anulat", typeof(int));
                articole.Columns.Add("specificatii", typeof(string));
                articole.Rows.Add(articolAvans.Cod, articolAvans.Denumire, articolAvans.Um, articolAvans.Tva, Math.Abs(articolAvans.Cantitate), Math.Abs(articolAvans.Pret), Math.Abs(articolAvans.Pret_TVA), Math.Abs(articolAvans.Valoare), Math.Abs(articolAvans.Valoare_TVA), Math.Abs(articolAvans.Total), 0, "");
            }
            else if (ConfigGlobal.cumuleaza_articole_bon)
            {
                // Cumulated mode merges rows that agree on every key field and price, summing the
                // quantities and amounts. For example, two rows of the same article at price 5
                // with quantities 2 and 3 become one line of quantity 5. DENUMIRE_TIP is part of
                // the key but is not written, so rows that differ only by it stay separate.
                articole = new DataTable();
                articole.Columns.Add("cod_articol", typeof(string));
                articole.Columns.Add("denumire_articol", typeof(string));
                articole.Columns.Add("um", typeof(string));
                articole.Columns.Add("tva", typeof(int));
                articole.Columns.Add("cantitate", typeof(decimal));
                articole.Columns.Add("pret", typeof(decimal));
                articole.Columns.Add("pret_tva", typeof(decimal));
                articole.Columns.Add("valoare", typeof(decimal));
                articole.Columns.Add("valoare_tva", typeof(decimal));
                articole.Columns.Add("total", typeof(decimal));
                articole.Columns.Add("anulat", typeof(int));
                articole.Columns.Add("specificatii", typeof(string));
                // grupare articole dupa cod; daca un articol a fost adaugat in bon de mai multe ori (cumulat de mai multe ori) apare ca linie distincta in grid
                foreach (var gr in ds_Data.COMENZI_DETALII
                    .Where(articol => articol.TOTAL != 0 && articol.ANULAT == 0)                    
                    .GroupBy(articol => new { articol.DENUMIRE_TIP, articol.COD_ARTICOL, DENUMRE_ARTICOL = articol.DENUMIRE_ARTICOL, articol.UM, articol.TVA, articol.PRET, articol.PRET_TVA, SPECIFICATII = articol["SPECIFICATII"].ToString(), articol.ANULAT }, groupResult => groupResult).ToList())
                {
                    articole.Rows.Add(
                        gr.Key.COD_ARTICOL,
                        gr.Key.DENUMRE_ARTICOL,
                        gr.Key.UM,
                        gr.Key.TVA,
                        gr.Sum(p => p.CANTITATE),
                        gr.Key.PRET,
                        gr.Key.PRET_TVA,
                        gr.Sum(p => p.VALOARE),
                        gr.Sum(p => p.VALOARE_TVA),
                        gr.Sum(p => p.TOTAL),
                        gr.Key.ANULAT,
                        gr.Key.SPECIFICATII
                    );
                }
            }
            else
            {
                // Without cumulation, every row with a nonzero total is copied as it is, and
                // ANULAT is not filtered out here.
                articole = ds_Data.COMENZI_DETALII.Where(p => p.TOTAL != 0).CopyToDataTable();
            }
            // The articles, payments, operator name and order reference are all set on the
            // register before TiparesteBon is called. For order 15 the reference is "15/" followed
            // by the date in dd.MM.yyyy form.
            globalShare.LoadArticole(casaMarcat, articole);
            casaMarcat.Incasari = incasari;
            casaMarcat.Operator = globalShare.currentUser.GetNume();
            casaMarcat.Comanda = _bon.NrComanda.ToString().Trim() + "/" + _bon.DataComanda.ToString("dd.MM.yyyy");
            // Client is cleared first so that a client from an earlier print does not carry over.
            // It is set again only if the receipt client has a nonempty code and, after GetData, a
            // nonempty fiscal code.
            casaMarcat.Client = null;
            if (_bon.ClientBon != null && _bon.ClientBon.Cod != "")
            {
                _bon.ClientBon.GetData();
                if (_bon.ClientBon.CodFiscal != "")
                {
                    casaMarcat.Client = new ClientCasaMarcat
                    {
                        CodFiscal = _bon.ClientBon.CodFiscal,
                        Denumire = _bon.ClientBon.Denumire,
                        Adresa = _bon.ClientBon.Adresa
                    };
                }
            }
            // On failure the register's message is shown and nothing is marked as printed.
            TaskResult tiparest = casaMarcat.TiparesteBon();
            if (tiparest.Success)
            {
                // The command is opened and closed around the update, and it is disposed in the
                // finally block of whichever branch runs.
                FbCommand cmdUpdateIstoricBon = globalShare.GetDataConnectionServer(true).CreateCommand();
                if (articolAvans != null)
                {
                    // These two fields are changed here together with the row edit, the same way
                    // the log-off handler changes them.
                    modificareLocala = true;
                    localEvents++;
                    // The advance row is looked up again by ID and flagged in comenzi_detalii
                    // only. The header's b_tiparit is left as it was, so the full receipt still
                    // takes the first-print path.
                    articolAvans.Row = ds_Data.COMENZI_DETALII.FindByID(articolAvans.ID);
                    articolAvans.Row["b_tiparit"] = 1;
                    articolAvans.Row.EndEdit();
                    cmdUpdateIstoricBon.CommandText = "UPDATE comenzi_detalii SET b_tiparit=1 WHERE id=@id";
                    cmdUpdateIstoricBon.Parameters.Add("@id", FbDbType.Integer).Value = articolAvans.ID;
                    Functions.OpenConnection(cmdUpdateIstoricBon);
                    try
                    {
                        cmdUpdateIstoricBon.ExecuteNonQuery();
                    }
                    finally
                    {
                        Functions.CloseConnection(cmdUpdateIstoricBon);
                        cmdUpdateIstoricBon.Dispose();
                    }
                }
                else
                {
                    // For a full receipt the header is flagged in the bound view and in the
                    // comenzi table, and then the button states are refreshed.
                    current["b_tiparit"] = true;
                    current.EndEdit();
                    modificareLocala = true;
                    localEvents++;
                    cmdUpdateIstoricBon.CommandText = "UPDATE comenzi SET b_tiparit=1 WHERE id=@id";
                    cmdUpdateIstoricBon.Parameters.Add("@id", FbDbType.Integer).Value = current["id"];
                    Functions.OpenConnection(cmdUpdateIstoricBon);
                    try
                    {
                        cmdUpdateIstoricBon.ExecuteNonQuery();
                    }
                    finally
                    {
                        Functions.CloseConnection(cmdUpdateIstoricBon);
                        cmdUpdateIstoricBon.Dispose();
                    }
                    SetButtonStates();
                    // A new receipt is opened automatically only when the setting is on and
                    // TipDocumentTransfer is nonempty.
                    if (ConfigGlobal.close_sale_after_finish && _bon.TipDocumentTransfer != "")
                    {
                        DeschideBonNou();
                    }
                }
                return true;
            }
            Form_MessageBox.Show(tiparest.Message);            
            return false;
        }

        /// <summary>
        /// Changing the selection sets the previous button's quantity to 0 and gives the new button
        /// the quantity typed in txt_Cantitate, or 0 if that text does not parse. Both buttons are
        /// repainted. Assigning the same button again does nothing.
        /// </summary>
        private BaseLine.UserControls.VistaButtonArticol SelectedArticol
        {
            get
            {
                return _selectedArticol;
            }
            set
            {
                if (_selectedArticol != value)
                {
                    if (_selectedArticol != null)
                    {
                        _selectedArticol.Articol.Cantitate = 0;
                        _selectedArticol.Invalidate();
                    }
                    _selectedArticol = value;
                    if (value != null)
                    {
                        _selectedArticol.Articol.Cantitate = decimal.TryParse(txt_Cantitate.Text, out decimal cantitate) ? cantitate : 0;
                        _selectedArticol.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// VALOARE, TVA and TOTALPLATA each sum one column over the rows with ANULAT == 0, and each
        /// gives 0 when there are no rows.
        /// </summary>
        private decimal VALOARE()
        {
            return ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0).Select(articol => articol.VALOARE).DefaultIfEmpty(0).Sum();
        }

        private decimal TVA()
        {
            return ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0).Select(articol => articol.VALOARE_TVA).DefaultIfEmpty(0).Sum();
        }

        private decimal TOTALPLATA()
        {
            return ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0).Select(articol => articol.TOTAL).DefaultIfEmpty(0).Sum();
        }

        /// <summary>
        /// Same as TOTALPLATA but leaves out lines whose name starts with "DISCOUNT CLIENT", which
        /// gives the total before the client discount.
        /// </summary>
        private decimal TOTALPLATA_FARA_DISCOUNT_CLIENT()
        {
            return ds_Data.COMENZI_DETALII.Where(articol => articol.ANULAT == 0 && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT")).Select(articol => articol.TOTAL).DefaultIfEmpty(0).Sum();
        }

        private void vistaButton_Tastatura_Click(object sender, EventArgs e)
        {
            globalShare.ShowVirtualKeyboard();
        }

        /// <summary>
        /// The user is captured before LogOff so that it can be compared with whoever logs in next.
        /// </summary>
        private void vistaButton_LogOff_Click(object sender, EventArgs e)
        {
            User user = globalShare.currentUser;
            globalShare.LogOff(false);
            if (IsDisposed) // the operator who logged in got the administration screen, which closed this one
                return;
            modificareLocala = true;
            localEvents++;

            // If a different operator logged in, or the receipt has no saved order (IdComanda 0),
            // the receipt, nomenclatures and articles are reloaded. In button view the group and
            // article buttons are rebuilt as well.
            if (user.Cod != globalShare.currentUser.Cod || _bon.IdComanda == 0)
            {
                DeschideBon();
                CitesteNomenclatoare();                
                CitesteArticoleFirebird(true);
                if (_currentArticoleViewMode == ArticoleViewMode.ButtonView)
                {
                    arboreGrupe.Clear();
                    AfiseazaGrupe();
                    AfiseazaGestiuni();
                    AfiseazaArticole();
                    AfiseazaPaginiArticole();
                }
            }
        }

        /// <summary>
        /// Settings are saved before leaving. Users with the admin-screen right or the super-admin
        /// type go to the admin screen, and everyone else exits the application.
        /// </summary>
        private void vistaButton_Iesire_Click(object sender, EventArgs e)
        {
            BaseLine.Properties.Settings.Default.Save();
            if (globalShare.currentUser.ActionRights[EActionRights.START_ECRAN_ADMIN] || globalShare.currentUser.Tip == TipUser.SUPER_ADMIN)
            {
                globalShare.StartAdmin();
            }
            else
            {
                globalShare.currentUser.ExitApplication();
            }
        }

        private void vistaButton_TiparesteBonComanda_Click(object sender, EventArgs e)
        {
            // The report cache and the order-note settings are refreshed, and clients are reloaded
            // before the note is shown.
            ClearReportCache();
            globalShare.RapoarteSetari[ReportType.NotaComanda].LoadSettings();
            CitesteClienti(false);
            AfiseazaNotaPlata();
        }

        private void vistaButton_BonNou_Click(object sender, EventArgs e)
        {
            DeschideBonNou();
        }

        /// <summary>
        /// Se reseteaza informatiile bonului curent si se deschide unul nou.
        /// </summary>
        private void DeschideBonNou()
        {
            // eliberam bonuri incasate
            if (flowLayoutPanel_BonuriDeschise.Controls.Count >= 8)
            {
                // When 8 or more buttons are shown, the buttons of paid receipts are removed. The
                // loop walks backwards so that a removal does not skip the next control. For
                // example, 8 buttons with 2 paid leave 6, and opening continues.
                for (int i = flowLayoutPanel_BonuriDeschise.Controls.Count - 1; i >= 0; i--)
                {
                    var btnBon = flowLayoutPanel_BonuriDeschise.Controls[i] as VistaButtonBon;
                    if (btnBon != null && (_bonuriIncasate.Contains(btnBon.IDComanda)))
                    {
                        flowLayoutPanel_BonuriDeschise.Controls.Remove(btnBon);
                        _bonuriIncasate.Remove(btnBon.IDComanda);
                    }
                }
                // If 8 or more remain and unlimited receipts are not configured, the new receipt
                // is refused.
                if (flowLayoutPanel_BonuriDeschise.Controls.Count >= 8 && !ConfigGlobal.BonuriNelimitate)
                {
                    Form_MessageBox.Show("Puteti deschide maxim 8 bonuri simultan." + Environment.NewLine + "Daca doriti sa schimbati aceasta setare accesati ecranul 'Administrare/Configurare program', pagina 'Vanzare'.");
                    return;
                }
            }

            // The overflow button appears only while 8 or more receipt buttons are shown.
            vistaButton_BonuriDeschise.Visible = flowLayoutPanel_BonuriDeschise.Controls.Count >= 8;
            // A single button for a receipt that is no longer open is cleared, so that it is not
            // kept next to the new one.
            if (flowLayoutPanel_BonuriDeschise.Controls.Count == 1 && _bon.StareBon != StareComanda.Deschisa)
            {
                flowLayoutPanel_BonuriDeschise.Controls.Clear();
            }
            // A button with IDComanda 0 is an unsaved new receipt. It is clicked and reused, so at
            // most one such button is created.
            foreach (VistaButtonBon btn in flowLayoutPanel_BonuriDeschise.Controls)
            {
                if (btn.IDComanda == 0)
                {
                    btn.PerformClick();
                    return;
                }
            }

            // Otherwise the current receipt data is reset, a button with ID 0 and a total of 0.00
            // is added, and bonCurent is clicked.
            ResetBon();
            RefreshInformatiiComanda();
            SetButtonStates();

            AdaugaButonComanda(0, DateTime.Now, "", 0.00M);

            bonCurent.PerformClick();
        }

        private void vistaButton_RA_Click(object sender, EventArgs e)
        {
            // A per-article discount is allowed only when the selected row is not cancelled, is
            // not a DISCOUNT, DISCOUNT CLIENT or ADAOS line, and the receipt is still open.
            // Otherwise the total discount is preselected.
            Form_Discount form_Discount = new Form_Discount();
            DataRowView selectedRow = bs_ComenziDetalii.Current as DataRowView;
            if (selectedRow != null)
            {
                string denumire = selectedRow["denumire_articol"].ToString().Trim();
                bool isAnulat = Functions.ParseBoolObject(selectedRow["anulat"]);
                bool isDiscountAdaos = (denumire == "DISCOUNT" || denumire.StartsWith("DISCOUNT CLIENT") || denumire == "ADAOS");
                bool isStareBonDiferitaDeNeincasatBon = (_bon.StareBon != StareComanda.Deschisa);
                form_Discount.vistaRadioButton_Discount_Articol.Enabled = (!isAnulat && !isDiscountAdaos && !isStareBonDiferitaDeNeincasatBon);
                if (!form_Discount.vistaRadioButton_Discount_Articol.Enabled)
                {
                    form_Discount.vistaRadioButton_Discount_Total.Checked = true;
                }
            }
            DialogResult dialogResult = form_Discount.ShowDialog();
            // The dialog's values are read before it is disposed, and they are applied only if the
            // dialog was not cancelled.
            decimal valoareDiscount = form_Discount.ValoareDiscount;
            bool isDiscountArticol = form_Discount.IsDiscountArticol;
            bool isDiscountValoric = form_Discount.IsDiscountValoric;
            form_Discount.Dispose();
            if (dialogResult == DialogResult.Cancel)
            {
                return;
            }
            AplicaDiscount(valoareDiscount, isDiscountArticol, isDiscountValoric);
        }

        private void vistaButton_Incasare_Click(object sender, EventArgs e)
        {
            // Opens the payment screen, passing false as its argument.
            AfiseazaIncasare(false);
        }
    }
}
