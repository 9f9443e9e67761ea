/*
 * Drives a fiscal printer through caret-separated text commands, each handed to the base
 * SendToPrinter with a file name and an extension. TiparesteBonFiscal turns the CasaMarcat items,
 * discount, payments and optional notes into one receipt. The report, cash-in, cash-out and
 * XML-export operations each send a single line. Money goes out as whole hundredths and quantities
 * as thousandths. A card payment writes a POS request, then polls a response file in a Raspuns
 * folder one level above CasaMarcat.Cale until it holds a BONOK marker or about two minutes pass.
 */
using ControlLibrary2015;
using System;
using System.Threading;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using CashRegisters.Forms;
using CashRegisters.Classes.Case;

namespace CashRegisters.Classes.Drivere
{
    public class FiscalNet : BaseCashRegisterDriver
    {
        /// <summary>
        /// Marks as available each optional operation that this class overrides.
        /// </summary>
        public FiscalNet() : base()
        {
            PoateExportaXmlANAF = true;
            PoateIntroduceSume = true;
            PoateScoateSume = true;
            PoateTipariRaportX = true;
            PoateTipariRaportZ = true;
        }

        public override TaskResult TiparesteBonFiscal()
        {
            #region StringBuilder
            StringBuilder sbBON = new StringBuilder();
            if (CasaMarcat.Client != null)
            {
                if (Functions.IsCFValid(CasaMarcat.Client.CodFiscal))
                {
                    sbBON.AppendLine("CF^" + CasaMarcat.Client.CodFiscal);
                    if (CasaMarcat.Client.Denumire.Trim() != string.Empty)
                    {
                        sbBON.AppendLine("TL^" + CasaMarcat.Client.Denumire.Trim().Replace("^", ""));
                    }
                }
            }

            foreach (Articol articol in CasaMarcat.Articole)
            {
                // These items get no S line: a price that rounds to zero, ADAOS, names starting
                // with DISCOUNT, or a negative quantity.
                if (decimal.Round(articol.PretTVA, 2) == 0 || articol.Denumire == "ADAOS" || articol.Denumire.StartsWith("DISCOUNT") || articol.Cantitate < 0)
                {
                    continue;
                }
                // Carets are stripped so the name cannot split the caret-separated fields of the S
                // line; semicolons are dropped as well.
                string denumire = articol.Denumire.Trim().Replace(";", "").Replace("^", "");
                
                if (CasaMarcat.PoateAfisaDenumireaCompleta)
                {
                    if (CasaMarcat.AfiseazaDenumireaCompleta)
                    {
                        if (CasaMarcat.ModelCasa.MaxPluName > 0)
                        {
                            // The name is split by GetChunks with the model's MaxPluName. Every
                            // chunk except the last is printed first as a TL text line, and the
                            // last chunk becomes the name on the S line. With MaxPluName at zero
                            // or below, the name is sent unsplit.
                            List<string> bucati = CasaMarcat.GetChunks(denumire, CasaMarcat.ModelCasa.MaxPluName).ToList();

                            for (int i = 0; i < bucati.Count - 1; i++)
                            {
                                sbBON.AppendLine("TL^" + bucati[i]);
                            }
                            denumire = bucati[bucati.Count - 1];
                        }
                    }
                }
                // Picks the first configured VAT rate whose TVA equals the item's. When none
                // matches, the Indice of a fallback CotaTVA(0, "0") is used.
                string codTVA = CasaMarcat.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // Price and quantity are scaled to integers and the unit is cut to 3 characters;
                // for example, 12.50 at quantity 1.5 gives price 1250 and quantity 1500.
                sbBON.AppendLine("S^" + denumire + "^" + (articol.PretTVA * 100).ToString("N0", nfi) + "^" + (articol.Cantitate * 1000).ToString("N0", nfi) + "^" + VFP.LEFT(articol.UnitateMasura, 3) + "^" + codTVA + "^1");
            }

            // A nonzero discount becomes a ST line followed by a DV line with the absolute value
            // in hundredths, so -7.50 is sent as 750.
            if (CasaMarcat.TotalDiscountIncludingStorno != 0)
            {
                sbBON.AppendLine("ST^");
                string val = (Math.Abs(CasaMarcat.TotalDiscountIncludingStorno) * 100).ToString("N0", nfi);
                sbBON.AppendLine("DV^" + val);
            }

            // Only positive payments are sent, those with AcceptaRest false before those with true
            // (false sorts first). Within each group they are ordered by name, and NUMERAR maps to
            // "ZZZZZZZZZZZ" so it comes after the other names in its group.
            foreach (var inc in from a in CasaMarcat.Incasari
                                where a.Suma > 0
                                orderby a.MetodaIncasare.AcceptaRest
                                ascending, a.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : a.MetodaIncasare.Denumire
                                ascending
                                select a)
            {
                sbBON.AppendLine("P^" + inc.MetodaIncasare.Indice + "^" + (inc.Suma * 100).ToString("N0", nfi));
            }

            #region AFISARE TEXT
            // Notes go out in 72-character chunks, then the optional operator and order lines,
            // each cut to 72 characters. None of this is printed unless UseText is set.
            if (CasaMarcat.UseText)
            {
                if (CasaMarcat.Text != string.Empty)
                {
                    foreach (var chunk in CasaMarcat.GetChunks(CasaMarcat.Text, 72).ToList())
                    {
                        sbBON.AppendLine("TL^" + chunk);
                    }
                }

                #region operator
                if (CasaMarcat.AfiseazaOperatorPeBon)
                {
                    sbBON.AppendLine("TL^" + VFP.LEFT("Operator:" + CasaMarcat.Operator, 72));
                }
                #endregion

                if (CasaMarcat.AfiseazaComandaPeBon)
                {
                    sbBON.AppendLine("TL^" + VFP.LEFT("Comanda:" + CasaMarcat.Comanda, 72));
                }
            }

            #endregion

            #endregion

            // The whole receipt is sent in one call under the name bon with extension txt.
            return SendToPrinter(sbBON.ToString(), "bon", "txt");
        }

        /// <summary>
        /// Returns Failure at once for an amount of zero or less, or when the request cannot be
        /// sent. Otherwise it waits for the answer file and maps its marker to a POSResponse.
        /// </summary>
        internal override POSResponse TrimiteSumaCardLaPOSInternal(Form_TrimiteSumaLaCard form, decimal sumaCard, CancellationTokenSource cancellationToken)
        {

            if (sumaCard <= 0)
            {
                return POSResponse.Failure;
            }

            // Request and answer share this timestamp name, at one-second resolution, so the loop
            // below reads the answer to this request.
            string fileName = "pos_" + DateTime.Now.ToString("ddMMyyyy_HHmmss");

            string content = "POS^" + (sumaCard * 100).ToString("N0", nfi);

            if (!SendToPrinter(content, fileName, "txt", true).Success)
            {
                return POSResponse.Failure;
            }

            //progressbar
            int counter = 240;

            // form.Invoke runs the progress-bar changes on the form's thread. Any exception is
            // swallowed, so a failed display never stops the wait.
            try
            {
                form.Invoke(new Action(() =>
                {
                    form.progressBar1.Value = 0;
                    form.progressBar1.Maximum = counter;
                }));
            }
            catch
            {
            }
           
            string Answer = "";
            // Runs 241 passes with a 500 ms pause before each check, about 120 seconds in all. If
            // no marker appears, the method ends with Undefined.
            for (int i = 0; i <= counter; i++)
            {
                Thread.Sleep(500);
                try
                {
                    #region update progress bar
                    try
                    {
                        form.Invoke(new Action(() =>
                        {
                            form.progressBar1.Value = i;
                            form.progressBar1.Refresh();
                        }));
                    }
                    catch
                    { }
                    #endregion

                    // While the answer file does not exist yet the read throws; the outer catch
                    // swallows that and the next pass tries again.
                    Answer = File.ReadAllText(CasaMarcat.Cale + "\\..\\Raspuns\\" + fileName + ".txt");

                    // BONOK=1 means success, BONOK=0 failure and BONOK=-1 an undefined outcome.
                    // None of these markers is a substring of another.
                    if (Answer.Contains("BONOK=1"))
                    {
                        return POSResponse.Success;
                    }

                    if (Answer.Contains("BONOK=0"))
                    {
                        return POSResponse.Failure;
                    }

                    //teoretic nu ar trebui sa se atinga niciodata
                    if (Answer.Contains("BONOK=-1"))
                    {
                        counter = -1;
                        return POSResponse.Undefined;
                    }
                }
                catch (Exception)
                { }
               
            }

            return POSResponse.Undefined;
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            
        }
        public override TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
        {
            // Both dates are written as day/month/year time with literal slashes whatever the
            // culture, followed by the target path cale.
            TaskResult result = SendToPrinter("RF^" + deLa.ToString("dd'/'MM'/'yyyy HH:mm:ss") + "^" + panaLa.ToString("dd'/'MM'/'yyyy HH:mm:ss") + "^" + cale, "xml", "txt");
            return result;
        }

        public override TaskResult TiparesteRaportX()
        {
            TaskResult result = SendToPrinter("X^", "X", "txt");
            return result;
        }

        public override TaskResult TiparesteRaportZ()
        {
            TaskResult result = SendToPrinter("Z^", "Z", "txt");
            return result;
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            // The explanation is not sent; only the amount times 100 goes out, so 100.00 becomes
            // 10000 before formatting. ScoateSuma below builds the same line with O instead of I.
            TaskResult result = SendToPrinter("I^" + (suma * 100).ToString("N0", nfi), "cashin", "txt");
            return result;
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            TaskResult result = SendToPrinter("O^" + (suma * 100).ToString("N0", nfi), "cashout", "txt");
            return result;
        }
    }
}
