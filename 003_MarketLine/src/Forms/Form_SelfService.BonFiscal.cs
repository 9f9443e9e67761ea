/*
 * Handles the billing side of a self-service sale: it keeps a client-discount line in the order
 * details in step with the order total, shows collected money and change, builds quick-cash
 * buttons from the amount due, and sends a paid order to the cash register as a fiscal receipt.
 * RefreshDiscountClient reads the client of the current row in bs_Comenzi and edits
 * ds_Data.COMENZI_DETALII through ActualizeazaCantitate or AdaugaArticolLaComanda. The quick-cash
 * buttons built by CalculeazaSumePosibileIncasare call vsButton_Click, which writes the clicked
 * amount into the NUMERAR payment rows of ds_Tables.incasari and then recomputes the totals with
 * CalculeazaSumeIncasate. TiparesteBonFiscal checks state, payment and rights, loads articles and
 * payments into globalShare.CasaMarcat, and on success marks the order printed both in the bound
 * row and in the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLine.UserControls;
using ControlLibrary2015;
using FirebirdSql.Data.FirebirdClient;
using ControlLibrary2015.Buttons;
using System.Data;
using BaseLine.Classes;
using ControlLibrary2015.TextBoxes;
using ControlLibrary2015.Forms;
using CashRegisters.Classes;
using CashRegisters.Classes.Case;

namespace MarketLine.Forms
{
    public partial class Form_SelfService : Form
    {
        /// <summary>
        /// Recomputes the client discount line as a percentage of the order's active lines. It
        /// stops early when the order has no client, the client is not in CLIENTI, or the client's
        /// discount is zero. Example: active lines totalling 200 with a 5 discount give a discount
        /// amount of 10.
        /// </summary>
        private void RefreshDiscountClient()
        {
            var comandaSelectata = this.bs_Comenzi.Current as DataRowView;
            var clientDb = comandaSelectata["cod_client"].ToString();
            // A DBNull client column also turns into an empty string here, so orders without a
            // client are left untouched.
            if (clientDb == String.Empty) return;

            // Codes are compared trimmed so padded values still match; with duplicate codes the
            // first client found wins.
            var clientGasit = ds_Data.CLIENTI.Where(client => client.COD.Trim() == clientDb.Trim()).FirstOrDefault();
            if (clientGasit == null)
                return;

            decimal discount = decimal.Parse(clientGasit["discount"].ToString());
            if (discount == 0)
                return;

            // The existing discount line is found by name prefix whether cancelled or not, so a
            // cancelled one still counts as present and blocks adding a new one further down.
            var articolDiscount =
                (from articolComanda in this.ds_Data.COMENZI_DETALII
                 where articolComanda.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT")
                 select articolComanda).FirstOrDefault();

            // The base leaves out cancelled lines and the discount line itself, so repeated
            // refreshes never take a discount of a discount.
            decimal comenziDetaliiTotal =
                (from articol in this.ds_Data.COMENZI_DETALII
                 where articol.ANULAT == 0 && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT")
                 select articol.TOTAL).Sum();

            // Reference line for the VAT rate: the first active line that is neither ADAOS nor any
            // line whose name starts with DISCOUNT.
            BaseLine.Datasets.DS_Data.COMENZI_DETALIIRow ref_Articol =
                (from articol in this.ds_Data.COMENZI_DETALII
                 where articol.ANULAT == 0 && articol.DENUMIRE_ARTICOL != "ADAOS" && !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT")
                 select articol
                 ).FirstOrDefault();

            string discountTxt;
            // A whole percentage is shown without decimals (5 gives "DISCOUNT CLIENT 5%"), a
            // fractional one with two (7.5 gives "DISCOUNT CLIENT 7.50%"), in the current
            // culture's number format.
            if (discount % 1 == 0)
                discountTxt = "DISCOUNT CLIENT " + discount.ToString("N0") + "%";
            else
                discountTxt = "DISCOUNT CLIENT " + discount.ToString("N2") + "%";

            if (articolDiscount != null)//avem articol cu discund deja in comanda
            {
                // A discount line the user cancelled stays cancelled; its amount is not
                // recomputed.
                if (Functions.ParseBoolObject(articolDiscount["anulat"]))
                    return;

                if (ref_Articol != null)//daca avem ref pentru referinta tva
                {
                    // Without a reference line the discount line keeps the VAT rate it already
                    // had.
                    articolDiscount["tva"] = ref_Articol["tva"];
                }

                // Example: active base 150 with discount 10 gives 15; the line's stored quantity
                // is passed through unchanged.
                decimal comanda_detaliu_new_total = comenziDetaliiTotal * discount / 100;

                articolDiscount["denumire_articol"] = discountTxt;

                // All other stored fields of the discount line are handed back as they are, so
                // only the name, VAT and total change.
                this.ActualizeazaCantitate(articolDiscount, int.Parse(articolDiscount["tva"].ToString()), comanda_detaliu_new_total, decimal.Parse(articolDiscount["cantitate"].ToString()), articolDiscount["denumire_articol"].ToString(),
                    articolDiscount["um"].ToString(), articolDiscount["cod_gestiune"].ToString(), articolDiscount["denumire_gestiune"].ToString(), articolDiscount["cont_ven"].ToString(), articolDiscount["categorie"].ToString());

            }
            else//nu avem articol cu discound deja in comanda
            {
                ArticolVandut articol = null;

                // The new discount line has an empty article code and quantity -1, so it reduces
                // the order.
                articol = new ArticolVandut("", discountTxt);
                articol.Cantitate = -1;

                if (ref_Articol != null)
                {
                    articol.Tva = (decimal)ref_Articol.TVA;
                }
                else
                {
                    // With no goods line to copy from, the default rate globalShare.tvaMare is
                    // used.
                    articol.Tva = (decimal)globalShare.tvaMare;
                }

                articol.Pret_TVA = comenziDetaliiTotal * discount / 100;
                // Pret_TVA is the gross discount; Pret is the net part after removing VAT, e.g. 10
                // gross at 19% gives 10 / 1.19 ≈ 8.40.
                articol.Pret = articol.Pret_TVA / (1 + articol.Tva / 100);
                articol.DenumireTip = "Nedefinit";
                articol.ContVenituri = "667";
                articol.ContCheltuieli = string.Empty;
                articol.Um = "";
                articol.Specificatii = "";

                // A zero amount, as when no active lines exist, adds no line.
                if (articol.Pret_TVA == 0)
                    return;

                this.AdaugaArticolLaComanda(articol);
            }

        }

        /// <summary>
        /// Shows the sum of all payment rows and the change, collected minus due; e.g. 100
        /// collected against 87.40 due shows 12.60, and a negative value means money is still owed.
        /// Nothing is shown until a saved order is loaded.
        /// </summary>
        private void CalculeazaSumeIncasate()
        {
            if (_bon == null || _bon.IdComanda == 0) return;
            decimal totalIncasari = (from incasare in ds_Tables.incasari select incasare.valoare).Sum();
            decimal restPlata = totalIncasari - TOTALPLATA();

            label_TotalIncasari.Text = string.Format("{0:N2}", totalIncasari);
            label_RestClient.Text = string.Format("{0:N2}", restPlata);
        }

        /// <summary>
        /// Builds the list of likely cash amounts: the exact total, the total rounded up,
        /// intermediate steps, an upper bound suma500, and banknotes above that bound, each shown
        /// as a button. Any exception leaves the panel empty.
        /// </summary>
        private void CalculeazaSumePosibileIncasare()
        {
            try
            {
                List<decimal> lstSuma = new List<decimal>();
                decimal[] BancnoteMoneda = { (decimal)0.5, 1, 5, 10, 50, 100, 200, 500 };

                //variante de suma de incasat
                lstSuma.Add(TOTALPLATA());//1.total plata 
                // Example: 87.40 is rounded up to 88.
                var totalRotunjit = Math.Ceiling(TOTALPLATA());// rotunjire la val intreaga superioara 

                //rotunjire la 500
                int lgSuma = Math.Floor(totalRotunjit).ToString().Length;
                decimal suma500;

                // Upper bound: a value that is already a round leading digit (300, 2000) is kept;
                // otherwise the next multiple of the leading power is used (88 gives 90, 347 gives
                // 400). From four digits on it is the leading part plus 500, plus another 500 if
                // still short (1234 gives 1500, 1734 gives 2000).
                if (totalRotunjit % (decimal)Math.Pow(10, lgSuma - 1) == 0)
                {
                    suma500 = totalRotunjit;
                }
                else
                {
                    suma500 = (int.Parse(totalRotunjit.ToString().Substring(0, 1)) + 1) * ((decimal)Math.Pow(10, lgSuma - 1));
                    if (lgSuma > 3)
                    {
                        suma500 = int.Parse(totalRotunjit.ToString().Substring(0, 1)) * ((decimal)Math.Pow(10, lgSuma - 1)) + 500;
                        if (suma500 < totalRotunjit)
                            suma500 += 500;
                    }
                }

                if (!lstSuma.Contains(totalRotunjit))
                    lstSuma.Add(totalRotunjit);

                // Walks digits from the right, digit 1 being the units. A digit below 5 is raised
                // to 5 with lower digits zeroed; a 5 or more moves one place left and raises that
                // digit by one; a 0 just moves left. Reaching the leading digit jumps to suma500.
                // Example 342: 345, 350, 400; example 88: 90.
                int digit = 1;
                decimal valI = totalRotunjit;
                while (valI < suma500)
                {
                    int digitcurent = int.Parse(valI.ToString().Substring(lgSuma - digit, 1));
                    if (digitcurent != 0)
                    {
                        if (digitcurent < 5)
                        {

                            digitcurent = 5;
                            valI = decimal.Parse(valI.ToString().Substring(0, lgSuma - digit)) * ((decimal)Math.Pow(10, digit)) + 5 * ((decimal)Math.Pow(10, digit - 1));
                        }
                        else
                        {
                            digit = digit + 1;
                            if (digit == lgSuma)
                            {
                                valI = suma500;
                                lstSuma.Add(valI);
                                break;
                            }
                            digitcurent = int.Parse(valI.ToString().Substring(lgSuma - digit, 1));
                            valI = decimal.Parse(valI.ToString().Substring(0, lgSuma - digit)) * ((decimal)Math.Pow(10, digit)) + (digitcurent + 1) * ((decimal)Math.Pow(10, digit - 1));

                        }

                    }
                    else
                    {
                        digit = digit + 1;
                    }

                    // Contains keeps each amount once, e.g. 340 is not added again after its zero
                    // digit is skipped.
                    if (!lstSuma.Contains(valI))
                        lstSuma.Add(valI);
                }


                // Only denominations strictly above the bound are offered, e.g. a bound of 90 adds
                // 100, 200 and 500, and a bound above 500 adds none.
                foreach (decimal Bancnota in BancnoteMoneda)
                {
                    if (Bancnota > suma500)
                    {
                        valI = Bancnota;
                        lstSuma.Add(valI);
                    }
                }

                Functions.GolestePanou(flowLayoutPanel_FastCash);
                var buttonWidth = flowLayoutPanel_FastCash.Width - flowLayoutPanel_FastCash.Padding.Left -
                                  flowLayoutPanel_FastCash.Padding.Right - 2;
                // zeceani is the fractional part of the total; when non-zero each main button is
                // narrowed by 74 pixels to leave room for a second button showing the amount plus
                // that fraction, so the change comes out whole (87.40 due, 90.40 paid, 3.00 back).
                decimal zeceani = TOTALPLATA() % 1;
                if (zeceani != 0)
                {
                    buttonWidth -= 70 + 4;
                }

                // Layout is suspended while all buttons are added and resumed once at the end.
                flowLayoutPanel_FastCash.SuspendLayout();
                foreach (var item in lstSuma)
                {
                    VistaButton vsButton = new VistaButton();
                    vsButton.Font = new Font("Arial", 12, FontStyle.Bold);
                    vsButton.LookAndFeel.BorderColor = Color.Gray;
                    vsButton.LookAndFeel.ButtonColor = Color.SlateGray;
                    vsButton.LookAndFeel.DrawHoverEffect = true;
                    vsButton.LookAndFeel.HoverColor = Color.DeepSkyBlue;
                    vsButton.ForeColor = Color.White;
                    vsButton.LookAndFeel.PreventFocus = true;
                    vsButton.Margin = new Padding(1);
                    vsButton.Height = 50;
                    vsButton.Width = buttonWidth;
                    vsButton.Text = item.ToString("N2");
                    vsButton.Cursor = Cursors.Hand;
                    vsButton.Click += new EventHandler(vsButton_Click);
                    flowLayoutPanel_FastCash.Controls.Add(vsButton);

                    // The exact total gets no paired button, since adding the fraction to it would
                    // not give whole change.
                    if (item != TOTALPLATA() && zeceani != 0)
                    {
                        vsButton = new VistaButton();
                        vsButton.Font = new Font("Arial", 12, FontStyle.Bold);
                        vsButton.LookAndFeel.BorderColor = Color.Salmon;
                        vsButton.LookAndFeel.ButtonColor = Color.Salmon;
                        vsButton.LookAndFeel.DrawHoverEffect = true;
                        vsButton.LookAndFeel.HoverColor = Color.DeepSkyBlue;
                        vsButton.LookAndFeel.DrawHoverEffect = true;
                        vsButton.ForeColor = Color.White;
                        vsButton.LookAndFeel.PreventFocus = true;
                        vsButton.Margin = new Padding(1);
                        vsButton.Height = 50;
                        vsButton.Width = buttonWidth / 2 - 15;
                        vsButton.Text = (item + zeceani).ToString("N2");
                        vsButton.Cursor = Cursors.Hand;
                        vsButton.Click += new EventHandler(vsButton_Click);
                        flowLayoutPanel_FastCash.Controls.Add(vsButton);
                    }
                }
                flowLayoutPanel_FastCash.ResumeLayout();
            }
            catch
            {
                Functions.GolestePanou(flowLayoutPanel_FastCash);
            }
        }

        /// <summary>
        /// Changing the selection resets the previous article's quantity to 0 and gives the new one
        /// the quantity typed in txt_Cantitate (0 when it is not a number); both buttons are
        /// redrawn to show it. Assigning the same article again changes nothing.
        /// </summary>
        private VistaButtonArticol SelectedArticol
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
        /// Only while the order is still open: every payment row is zeroed and the NUMERAR rows
        /// receive the button's N2-formatted text, so a click replaces rather than adds to the cash
        /// amount before the totals are refreshed.
        /// </summary>
        private void vsButton_Click(object sender, EventArgs e)
        {
            if (_bon.StareBon == StareComanda.Deschisa)//bon neincasat
            {
                foreach (DataRow rowIncasare in ds_Tables.incasari.Rows)
                {
                    rowIncasare["valoare"] = 0;
                    if (rowIncasare["mod_plata"].ToString().Trim() == "NUMERAR")
                        rowIncasare["valoare"] = (sender as VistaButton).Text;
                }
                CalculeazaSumeIncasate();
            }
        }

        /// <summary>
        /// Returns true only when the register reports a printed receipt. Checks run in order: the
        /// order has lines, it was collected in a way that allows a fiscal receipt, payments cover
        /// the total, the user has the print or reprint right, the print is confirmed, and a
        /// register is chosen.
        /// </summary>
        private bool TiparesteBonFiscal(bool confirmaTiparire)
        {
            if (bs_ComenziDetalii.Count == 0)
                return false;

            if (_bon.StareBon == StareComanda.Deschisa)
            {
                Form_MessageBox.Show("Bonul nu fost incasat." + Environment.NewLine + "Incasati bonul inainte de tiparirea bonului fiscal.", ESVGImage.Alert, null);

                return false;
            }

            if (_bon.StareBon == StareComanda.IncasataProtocol)
            {
                Form_MessageBox.Show("Vanzarea a fost incasata prin protocol." + Environment.NewLine + " Nu poate fi tiparit bonul fiscal.", ESVGImage.Alert, null);
                return false;
            }

            if (_bon.StareBon == StareComanda.IncasataAltaModalitate)
            {
                Form_MessageBox.Show("Bonul a fost incasata prin alte modalitati de plata." + Environment.NewLine + " Nu poate fi tiparit bonul fiscal.", ESVGImage.Alert, null);
                return false;
            }

            // Payments may exceed the total, since the surplus is shown as change; only a
            // shortfall stops printing.
            decimal totalIncasari = ds_Tables.incasari.Sum(a => a.valoare);
            if (this.TOTALPLATA() > totalIncasari)
            {
                Form_MessageBox.Show("Incasati bonul inainte de tiparirea bonului fiscal.", ESVGImage.Alert, null);
                return false;
            }

            DataRowView comandaSelectata = this.bs_Comenzi.Current as DataRowView;

            // An order already printed needs a reprint confirmation and the reprint right; a first
            // print needs the print right and, when confirmaTiparire is set, a confirmation.
            if (Functions.ParseBoolObject(comandaSelectata["b_tiparit"]))
            {
                if (Form_MessageBox.Show("Bonul a fost deja tiparit." + Environment.NewLine + "Doriti sa-l retipariti?", BaseLine.Classes.globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OKCancel, ESVGImage.Question) == DialogResult.No)
                    return false;

                if (!globalShare.currentUser.ActionRights[EActionRights.BonQueue_RePrintFisaLegitimatie])
                {
                    // A user without the right may have another user log in; that user's rights
                    // are checked, and cancelling the login stops the print.
                    using (var frm = new BaseLine.Forms.Form_Autentificare(true, "RE-Tiparire bon"))
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!frm.SelectedUser.ActionRights[EActionRights.BonQueue_RePrintFisaLegitimatie])
                        {
                            frm.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Alert, null);
                            return false;
                        }
                    }
                    else
                        return false;
                }
            }
            else
            {
                if (!globalShare.currentUser.ActionRights[EActionRights.BonQueue_PrintFisaLegitimatie])
                {
                    using (var frm = new BaseLine.Forms.Form_Autentificare(true, "Tiparire bon"))
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!frm.SelectedUser.ActionRights[EActionRights.BonQueue_PrintFisaLegitimatie])
                        {
                            frm.Dispose();
                            Form_MessageBox.Show("Nu aveti drepturi suficiente pentru aceasta operatie.", ESVGImage.Alert, null);
                            return false;
                        }
                    }
                    else
                        return false;
                }

                if (confirmaTiparire)
                    if (Form_MessageBox.Show("Sunteti sigur ca doriti sa tipariti bonul?", BaseLine.Classes.globalShare.messageBoxTitle, Form_MessageBox.MessageBoxButtons.OKCancel, ESVGImage.Question) == DialogResult.No)
                        return false;
            }

            BaseCashRegister casaDeMarcat = globalShare.CasaMarcat;
            if (casaDeMarcat == null)
            {
                Form_MessageBox.Show("Nu ati ales casa de marcat.", ESVGImage.Alert, null);
                return false;
            }

            // Payment rows are matched to the register's payment methods by trimmed, lower-case
            // name; rows with zero valoare or no matching method are dropped. The amount sent is
            // the row's incasat column, while the filter uses valoare.
            List<IncasareCasaMarcat> incasari = ds_Tables.incasari
                .Join(casaDeMarcat.BindingListModalitatiPlata, plata => plata.mod_plata.Trim().ToLower(), modalitatePlata => modalitatePlata.Denumire.Trim().ToLower(), (plata, modalitatePlata) => new { plata, modalitatePlata })
                .Where(a => a.plata.valoare != 0)
                .Select(a => new IncasareCasaMarcat { MetodaIncasare = a.modalitatePlata, Suma = a.plata.incasat })
                .ToList();

            // Column layout of the article table handed to the register.
            var articoleBon = new System.Data.DataTable();
            articoleBon.Columns.Add("cod_articol", typeof(String));
            articoleBon.Columns.Add("denumire_articol", typeof(String));
            articoleBon.Columns.Add("um", typeof(String));
            articoleBon.Columns.Add("tva", typeof(int));
            articoleBon.Columns.Add("cantitate", typeof(decimal));
            articoleBon.Columns.Add("pret", typeof(decimal));
            articoleBon.Columns.Add("pret_tva", typeof(decimal));
            articoleBon.Columns.Add("valoare", typeof(decimal));
            articoleBon.Columns.Add("valoare_tva", typeof(decimal));
            articoleBon.Columns.Add("total", typeof(decimal));
            articoleBon.Columns.Add("anulat", typeof(int));
            articoleBon.Columns.Add("specificatii", typeof(String));

            // When configured, identical active lines (same type, code, name, unit, VAT, prices
            // and specifications) are merged with quantities and amounts summed; e.g. two lines of
            // 1 x 3.50 for the same article become one line of quantity 2 and total 7.00.
            if (ConfigGlobal.cumuleaza_articole_bon)
            {
                var articole = from articol in ds_Data.COMENZI_DETALII
                               where articol.TOTAL != 0 && articol.ANULAT == 0
                               group articol by new
                               {
                                   articol.DENUMIRE_TIP,
                                   articol.COD_ARTICOL,
                                   articol.DENUMIRE_ARTICOL,
                                   articol.UM,
                                   articol.TVA,
                                   articol.PRET,
                                   articol.PRET_TVA,
                                   SPECIFICATII = articol["SPECIFICATII"].ToString(),
                                   articol.ANULAT
                               } into groupResult
                               select groupResult;

                foreach (var dr in articole)
                {
                    articoleBon.Rows.Add(dr.Key.COD_ARTICOL,
                        dr.Key.DENUMIRE_ARTICOL,
                        dr.Key.UM,
                        dr.Key.TVA,
                        dr.Sum(p => p.CANTITATE),
                        dr.Key.PRET,
                        dr.Key.PRET_TVA,
                        dr.Sum(p => p.VALOARE),
                        dr.Sum(p => p.VALOARE_TVA),
                        dr.Sum(p => p.TOTAL), dr.Key.ANULAT, dr.Key.SPECIFICATII);
                }
            }
            else
                articoleBon = ds_Data.COMENZI_DETALII.Where(p => p.TOTAL != 0).CopyToDataTable();

            casaDeMarcat.LoadArticole(articoleBon);
            casaDeMarcat.Incasari = incasari;
            casaDeMarcat.Operator = globalShare.currentUser.GetNume();
            // Order reference is the trimmed order number, a slash and the date as dd.MM.yyyy.
            casaDeMarcat.Comanda = _bon.NrComanda.ToString().Trim() + "/" + _bon.DataComanda.ToString("dd.MM.yyyy");
            // The client is cleared each time so a previous receipt's client does not carry over;
            // it is set only when the order's client has a code and, after loading its data, a
            // non-empty tax code.
            casaDeMarcat.Client = null;
            if (_bon.ClientBon != null && _bon.ClientBon.Cod != "")
            {
                _bon.ClientBon.GetData();
                if (_bon.ClientBon.CodFiscal != "")
                {
                    casaDeMarcat.Client = new ClientCasaMarcat { CodFiscal = _bon.ClientBon.CodFiscal, Denumire = _bon.ClientBon.Denumire, Adresa = _bon.ClientBon.Adresa };
                }
            }
            // On success the printed flag is set in the bound row and in the comenzi table, then
            // the buttons are refreshed and, if configured, a new sale is opened; on failure the
            // register's message is shown.
            var bonTiparitInfo = casaDeMarcat.TiparesteBon();
            if (bonTiparitInfo.Success)
            {
                comandaSelectata["b_tiparit"] = true;
                comandaSelectata.EndEdit();
                FbCommand SQLupd = new FbCommand("", globalShare.GetDataConnectionServer());
                modificareLocala = true;
                SQLupd.CommandText = "UPDATE comenzi SET b_tiparit=1 WHERE id=@id";
                SQLupd.Parameters.Add("@id", FbDbType.Integer).Value = _bon.IdComanda; // the receipt printed: its row may be reloaded by EndEdit's list events
                Functions.OpenConnection(SQLupd.Connection);
                try
                {
                    SQLupd.ExecuteNonQuery();
                }
                finally
                {
                    Functions.CloseConnection(SQLupd.Connection);
                }
                this.SetButtonStates();

                if (ConfigGlobal.close_sale_after_finish)
                    DeschideBonNou();

                return true;
            }
            else
            {
                Form_MessageBox.Show(bonTiparitInfo.Message, ESVGImage.Alert, null);
                return false;
            }
        }

    }
}
