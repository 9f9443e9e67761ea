/*
 * Builds the client discount line of the current order, the totals collected against it and a
 * panel of quick cash amounts. RefreshDiscountClient reads the client's percentage from
 * ds_Data.CLIENTI, sums the live order lines and either updates an existing discount line or adds
 * a new one with quantity -1. CalculeazaSumePosibileIncasare turns TOTALPLATA() into ascending
 * round amounts, one button each in flowLayoutPanel_FastCash. Clicking a button writes its amount
 * into the NUMERAR row of ds_Tables.incasari and calls CalculeazaSumeIncasate, which refreshes the
 * collected and change labels and the advance button.
 */
using BaseLine;
using BaseLine.Classes;
using BaseLine.Datasets;
using ControlLibrary2015;
using ControlLibrary2015.Buttons;
using CashRegisters;
using CrystalDecisions.Shared;
using FirebirdSql.Data.FirebirdClient;
using MarketLine.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Linq.Expressions;
using System.Media;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    public partial class Form_MarketSell : Form
    {
        /// <summary>
        /// Recomputes the client discount of the order current in bs_Comenzi from the live,
        /// non-discount lines of ds_Data.COMENZI_DETALII; an empty client code, an unknown client
        /// or a zero discount leaves the order untouched.
        /// </summary>
        private void RefreshDiscountClient()
        {
            DataRowView currentRowView = bs_Comenzi.Current as DataRowView;
            string clientCode = currentRowView["cod_client"].ToString();
            if (clientCode != string.Empty)
            {
                // Codes are compared trimmed on both sides, and only the first match is used.
                DataRow client = ds_Data.CLIENTI
                    .Where(c => c.COD.Trim() == clientCode.Trim()).FirstOrDefault();
                if (client != null)
                {
                    // The discount column is parsed from its string form, so a value that does not
                    // parse throws here.
                    decimal clientDiscount = decimal.Parse(client["discount"].ToString());
                    if (clientDiscount != 0)
                    {
                        // The existing discount line is found by name prefix whether or not it is
                        // cancelled, so a cancelled one can be detected below and left alone.
                        DataRow articolDiscount = ds_Data.COMENZI_DETALII
                            .Where(articolComanda => articolComanda.DENUMIRE_ARTICOL
                            .StartsWith("DISCOUNT CLIENT"))
                            .FirstOrDefault();

                        // The base excludes the discount line itself, so each refresh recomputes
                        // the discount from the goods instead of compounding it.
                        decimal sumArticoleTvaInclus = ds_Data.COMENZI_DETALII
                            .Where(articol => articol.ANULAT == 0 &&
                            !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT CLIENT"))
                            .Select(articol => articol.TOTAL).DefaultIfEmpty(0).Sum();

                        // The first live line that is neither ADAOS nor any DISCOUNT line lends
                        // its VAT rate to the discount line.
                        DS_Data.COMENZI_DETALIIRow pretVanzareArticol = ds_Data.COMENZI_DETALII
                            .Where(articol => articol.ANULAT == 0 &&
                            articol.DENUMIRE_ARTICOL != "ADAOS" &&
                            !articol.DENUMIRE_ARTICOL.StartsWith("DISCOUNT"))
                           .FirstOrDefault();

                        // A whole percentage is shown without decimals (10 gives "DISCOUNT CLIENT
                        // 10%"), a fractional one with two (7.5 gives 7.50).
                        string denumireDiscount = "DISCOUNT CLIENT " + ((clientDiscount % 1) == 0 ? clientDiscount.ToString("N0") : clientDiscount.ToString("N2")) + "%";
                        if (articolDiscount != null)
                        {
                            if (Functions.ParseBoolObject(articolDiscount["anulat"]))
                            {
                                //discountul a fost anulat!
                                return;
                            }

                            // With no priced line t stays 0, so the net price equals the gross
                            // discount and the row keeps its previous tva.
                            decimal t = 0;
                            if (pretVanzareArticol != null) t = decimal.Parse(pretVanzareArticol["tva"].ToString());
                            if (pretVanzareArticol != null) articolDiscount["tva"] = pretVanzareArticol["tva"];
                            // Example: lines totalling 238 at 10% give totalDiscount 23.8, and
                            // with t = 19 pretDiscount is 23.8 / 1.19 = 20.
                            decimal totalDiscount = sumArticoleTvaInclus * clientDiscount / 100;
                            decimal pretDiscount = totalDiscount / ((100 + t) / 100);
                            articolDiscount["denumire_articol"] = denumireDiscount;
                            // The existing row's own quantity, unit and accounts are passed back
                            // unchanged; only the price, total, VAT and name are new.
                            ActualizeazaCantitate(
                                 ArticolVandut.FromDataRow(articolDiscount, true),
                                int.Parse(articolDiscount["tva"].ToString()),
                                pretDiscount,
                                totalDiscount,
                                decimal.Parse(articolDiscount["cantitate"].ToString()),
                                articolDiscount["denumire_articol"].ToString(),
                                articolDiscount["um"].ToString(),
                                articolDiscount["cod_gestiune"].ToString(),
                                articolDiscount["denumire_gestiune"].ToString(),
                                articolDiscount["cont_ven"].ToString(),
                                articolDiscount["categorie"].ToString(),
                                "-1");
                        }
                        else
                        {
                            ArticolVandut articolDr = null;
                            articolDr = new ArticolVandut("", denumireDiscount);
                            // A quantity of -1 makes the line subtract its price from the order.
                            articolDr.Cantitate = -1;
                            if (pretVanzareArticol != null) articolDr.Tva = pretVanzareArticol.TVA;
                            else articolDr.Tva = (decimal)globalShare.tvaMare;
                            articolDr.Pret_TVA = sumArticoleTvaInclus * clientDiscount / 100;
                            // Same net-from-gross formula as the update branch: 23.8 at 19% VAT
                            // gives 20.
                            articolDr.Pret = articolDr.Pret_TVA / (1 + (articolDr.Tva / 100));
                            articolDr.DenumireTip = "Nedefinit";
                            articolDr.ContVenituri = "667";
                            articolDr.ContCheltuieli = String.Empty;
                            articolDr.Um = "";
                            articolDr.Specificatii = "";
                            // An order whose lines sum to 0 gets no discount line.
                            if (articolDr.Pret_TVA == 0) return;
                            AdaugaArticolLaComanda(articolDr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the collected and change labels and the advance button; does nothing until
        /// _bon holds a saved order.
        /// </summary>
        private void CalculeazaSumeIncasate()
        {
            if (_bon == null || _bon.IdComanda == 0) return;
            decimal totalIncasate = ds_Tables.incasari.Select(incasare => incasare.valoare).Sum();
            // The sign follows collected minus due: collected 50 against a total of 42.30 gives
            // 7.70 to return, while a negative value means money is still owed.
            decimal restDePlata = totalIncasate - TOTALPLATA();
            label_TotalIncasari.Text = string.Format("{0:N2}", totalIncasate);
            label_RestClient.Text = string.Format("{0:N2}", restDePlata);
            bool articoleAvans = ds_Data.COMENZI_DETALII
                .Where(drArticolComanda => drArticolComanda.id_comanda_avans > 0 && drArticolComanda.ANULAT == 0)
                .Any();
            // The advance button needs showAvans and an open receipt, plus either money still owed
            // or a live line linked to an advance order.
            vistaButton_IncaseazaAvans.Visible = showAvans && _bon.StareBon == StareComanda.Deschisa && (restDePlata < 0 || articoleAvans);
        }

        /// <summary>
        /// Builds the quick cash buttons; any exception while computing or drawing leaves the panel
        /// empty.
        /// </summary>
        private void CalculeazaSumePosibileIncasare()
        {
            try
            {
                List<decimal> sumePosibile = new List<decimal>();
                sumePosibile.Add(TOTALPLATA());
                // The exact total comes first, then its ceiling; numarCifre is the digit count of
                // the ceiling, e.g. 23.40 gives 24 and 2.
                decimal rotunjireTotal = Math.Ceiling(TOTALPLATA());
                int numarCifre = Math.Floor(rotunjireTotal).ToString().Length;
                decimal totalRotunjit;
                // The upper bound is the next multiple of the leading power of ten: 24 gives 30,
                // 123 gives 200, and 8 or 300 stay as they are.
                if (rotunjireTotal % (decimal)(Math.Pow(10, (numarCifre - 1))) == 0)
                    totalRotunjit = rotunjireTotal;
                else
                {
                    totalRotunjit = (int.Parse(rotunjireTotal.ToString().Substring(0, 1)) + 1)
                        * (decimal)(Math.Pow(10, (numarCifre - 1)));
                    // From four digits the bound is the next half-thousand step instead: 1235
                    // gives 1500, while 1734 first gives 1500, then 2000.
                    if (numarCifre > 3)
                    {
                        totalRotunjit = (int.Parse(rotunjireTotal.ToString().Substring(0, 1)))
                            * (decimal)(Math.Pow(10, (numarCifre - 1)))
                            + 500;

                        if (totalRotunjit < rotunjireTotal)
                            totalRotunjit = totalRotunjit + 500;
                    }
                }

                if (!sumePosibile.Contains(rotunjireTotal))
                    sumePosibile.Add(rotunjireTotal);

                // cifraLuata is the digit position looked at, counted from the right, with 1 being
                // the units.
                Int32 cifraLuata = 1;

                decimal nouaSumaPosibila = rotunjireTotal;
                Int32 ultimaCifra;
                // Each pass raises the amount to the next 5 or next 10 at the current digit. Trace
                // for 1235 up to 1500: 1240, 1250, 1300, 1500; for 24 up to 30: 25, then 30.
                while (nouaSumaPosibila < totalRotunjit)
                {
                    ultimaCifra = int.Parse(
                                               nouaSumaPosibila
                                               .ToString()
                                               .Substring((numarCifre - cifraLuata), 1)
                                               );
                    // A zero digit adds nothing and only moves to the next higher digit, as with
                    // 240, which goes on to 250 and 300.
                    if (ultimaCifra != 0)
                    {
                        if (ultimaCifra < 5)
                        {
                            ultimaCifra = 5;
                            nouaSumaPosibila = decimal.Parse(
                                                                nouaSumaPosibila
                                                                .ToString()
                                                                .Substring(0, (numarCifre - cifraLuata))
                                                                ) * (decimal)(Math.Pow(10, cifraLuata)) +
                                                                5 * ((decimal)Math.Pow(10, (cifraLuata - 1)));
                        }
                        else
                        {
                            cifraLuata++;
                            // Reaching the leading digit means the next step is the bound itself,
                            // so it is added and the loop ends.
                            if (cifraLuata == numarCifre)
                            {
                                nouaSumaPosibila = totalRotunjit;
                                sumePosibile.Add(nouaSumaPosibila);
                                break;
                            }
                            ultimaCifra = int.Parse(
                                                                nouaSumaPosibila
                                                                .ToString()
                                                                .Substring((numarCifre - cifraLuata), 1)
                                                                );
                            nouaSumaPosibila = decimal.Parse(
                                                                nouaSumaPosibila
                                                                .ToString()
                                                                .Substring(0, (numarCifre - cifraLuata))
                                                                ) * (decimal)(Math.Pow(10, cifraLuata)) +
                                                                (ultimaCifra + 1) * ((decimal)Math.Pow(10, (cifraLuata - 1)));
                        }
                    }
                    else
                    {
                        cifraLuata++;
                    }

                    if (!sumePosibile.Contains(nouaSumaPosibila))
                        sumePosibile.Add(nouaSumaPosibila);
                }

                VistaButton vsButton = null;


                // Every configured note above 0.10 that is larger than the bound is offered as
                // well, after the computed amounts.
                foreach (Bancnota bancnota in globalShare
                    .Bancnote.Where(b => b.Valoare > 0.10m))
                {
                    if (bancnota.Valoare > totalRotunjit)
                    {
                        nouaSumaPosibila = bancnota.Valoare;
                        sumePosibile.Add(nouaSumaPosibila);
                    }
                }

                // Old buttons are cleared first, so repeated calls do not pile up.
                Functions.GolestePanou(flowLayoutPanel_FastCash);

                int latimeButon = flowLayoutPanel_FastCash.Width -
                    flowLayoutPanel_FastCash.Padding.Left -
                    flowLayoutPanel_FastCash.Padding.Right - 2;

                //verificam daca plata este cu bani
                decimal banii = TOTALPLATA() % 1;

                // A total with a fractional part narrows the main buttons by 74 pixels to leave
                // room for the second button beside them.
                if (banii != 0)
                {
                    latimeButon = latimeButon - 70 - 4; ;
                }

                // Layout is suspended while the buttons are added and resumed once at the end.
                flowLayoutPanel_FastCash.SuspendLayout();

                foreach (decimal suma in sumePosibile)
                {
                    vsButton = new VistaButton();
                    vsButton.Font = new Font("Arial", 12.0f, FontStyle.Bold);
                    vsButton.LookAndFeel.BorderColor = Color.Gray;
                    vsButton.LookAndFeel.ButtonColor = Color.SlateGray;
                    vsButton.LookAndFeel.HoverColor = Color.DeepSkyBlue;
                    vsButton.ForeColor = Color.White;
                    vsButton.LookAndFeel.PreventFocus = true;
                    vsButton.Margin = new Padding(1);
                    vsButton.Height = 55;
                    vsButton.Width = latimeButon;
                    vsButton.Text = suma.ToString("N2");
                    vsButton.Cursor = Cursors.Hand;
                    vsButton.Click += vsButton_Click;
                    flowLayoutPanel_FastCash.Controls.Add(vsButton);
                    // Each amount except the exact total gets a second, salmon button of that
                    // amount plus the total's fraction, e.g. 24.40 beside 24.00 for a total of
                    // 23.40.
                    if (suma != TOTALPLATA() && banii != 0)
                    {
                        vsButton = new VistaButton();
                        vsButton.Font = new Font("Arial", 12.0f, FontStyle.Bold);
                        vsButton.LookAndFeel.BorderColor = Color.Salmon;
                        vsButton.LookAndFeel.ButtonColor = Color.Salmon;
                        vsButton.LookAndFeel.HoverColor = Color.DeepSkyBlue;
                        vsButton.ForeColor = Color.White;
                        vsButton.LookAndFeel.PreventFocus = true;
                        vsButton.Margin = new Padding(1);
                        vsButton.Height = 55;
                        vsButton.Width = latimeButon / 2 - 15;
                        vsButton.Text = (suma + banii).ToString("N2");
                        vsButton.Cursor = Cursors.Hand;
                        vsButton.Click += vsButton_Click;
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
        /// Works only on an open receipt: every payment row is reset to 0, then the button's N2
        /// text goes into each NUMERAR row, so one tap replaces any earlier split.
        /// </summary>
        private void vsButton_Click(object sender, EventArgs e)
        {
            if (_bon.StareBon == StareComanda.Deschisa)
            {
                foreach (DataRow drPayment in ds_Tables.incasari.Rows)
                {
                    drPayment["valoare"] = 0;
                    if (drPayment["mod_plata"].ToString().Trim() == "NUMERAR")
                    {
                        drPayment["valoare"] = (sender as VistaButton).Text;
                    }
                }
                // Recomputes the labels so the change shown matches the chosen amount.
                CalculeazaSumeIncasate();
            }
        }
    }
}
