/*
 * Writes fiscal-printer records that start with a letter, NumarCasa and a fixed header, with
 * fields separated by semicolons. Every command is sent through SendToPrinter with extension inp.
 * TiparesteBonFiscal emits client details only when UseText is set, then sale lines, one discount,
 * the payments and the optional notes. Reports and cash movements are single records, and XML
 * export returns a TaskResult made from a message without sending anything.
 */
using ControlLibrary2015;
using CashRegisters.Classes.Case;
using System;
using System.Linq;
using System.Text;

namespace CashRegisters.Classes.Drivere
{
    public class KFPrint : BaseCashRegisterDriver
    {
        /// <summary>
        /// No capability flags are set here, so they keep whatever the base constructor gives them.
        /// </summary>
        public KFPrint() : base()
        {
            
        }

        public override TaskResult TiparesteBonFiscal()
        {
            #region StringBuilder
            StringBuilder sbBON = new StringBuilder();
            // Client lines depend on UseText as well as on a valid fiscal code. The code goes on a
            // P record after a CUI label, and the name follows in upper case.
            if (CasaMarcat.UseText)
            {
                if (CasaMarcat.Client != null)
                {
                    if (Functions.IsCFValid(CasaMarcat.Client.CodFiscal))
                    {
                        sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;CUI;" + CasaMarcat.Client.CodFiscal + ";;;;");
                        if (CasaMarcat.Client.Denumire.Trim() != string.Empty)
                        {
                            sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + CasaMarcat.Client.Denumire.Trim().ToUpper() + ";;;;;");
                        }
                    }
                }
            }
            foreach (Articol articol in CasaMarcat.Articole)
            {
                //daca e la 0 nu il adaug in bon
                if (decimal.Round(articol.PretTVA, 2) == 0)
                {
                    continue;
                }

                // daca e adaos sau discount nu il adaug
                string denumire = articol.Denumire.Trim().Replace(";", "");
                string pret = articol.PretTVA.ToString("N2", nfi);
                string cantitate = articol.Cantitate.ToString("N3", nfi);
                string codTVA = CasaMarcat.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // Name, price, quantity and VAT code are computed for every nonzero item. They are
                // written only for items that are not ADAOS or DISCOUNT lines and have a
                // non-negative quantity.
                if ((denumire != "ADAOS") && !denumire.StartsWith("DISCOUNT") && articol.Cantitate >= 0)
                {
                    denumire = VFP.LEFT(denumire, 72);
                    sbBON.Append("S," + CasaMarcat.NumarCasa + ",______,_,__;");

                    //Denumire
                    sbBON.Append(denumire + ";");

                    //Pret
                    sbBON.Append(pret + ";");

                    //Cantitate
                    sbBON.Append(cantitate + ";");

                    //Operator inreg
                    sbBON.Append("1;");

                    //Cota TVA
                    sbBON.Append("1;");
                    //Cota TVA
                    sbBON.Append(codTVA + ";");

                    //Tip operatiune
                    sbBON.Append("0;");
                    //Cota Operatiune
                    sbBON.Append("0;");

                    //Unitate de masura
                    sbBON.Append(VFP.LEFT(articol.UnitateMasura, 3) + ";");
                    sbBON.AppendLine();
                }
            }

            #region discount

            // A nonzero discount becomes a T record of type 4 followed by a C record of type 3
            // with the absolute amount, so -5 is sent as 5 with two decimals.
            if (CasaMarcat.TotalDiscountIncludingStorno != 0)
            {
                sbBON.AppendLine("T," + CasaMarcat.NumarCasa + ",______,_,__;4;;;;;");
                string val = Math.Abs(CasaMarcat.TotalDiscountIncludingStorno).ToString("N2", nfi);
                sbBON.AppendLine("C," + CasaMarcat.NumarCasa + ",______,_,__;3;" + val + ";;;;");
            }

            #endregion

            // Positive payments only, AcceptaRest false before true, then by name with NUMERAR
            // moved after the other names in its group.
            foreach (var inc in from a in CasaMarcat.Incasari
                                where a.Suma > 0
                                orderby a.MetodaIncasare.AcceptaRest
                                ascending, a.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : a.MetodaIncasare.Denumire
                                ascending
                                select a)
            {
                sbBON.Append("T," + CasaMarcat.NumarCasa + ",______,_,__;");
                //Metoda
                sbBON.Append(inc.MetodaIncasare.Indice + ";");
                // A cash payment leaves its amount field empty when change is not shown or the
                // receipt is paid in full. Any other payment gets its scaled amount.
                if (inc.MetodaIncasare.Denumire == "NUMERAR" && (!CasaMarcat.AfiseazaRest || CasaMarcat.AchitatIntegral))
                {
                    sbBON.Append(";");
                }
                else
                {
                    // Same scaling as elsewhere: 10^(2 - NumarZecimale), NumarZecimale decimals,
                    // cut to 7 + 2^NumarZecimale characters. With 0 decimals, 25.5 becomes 2550.
                    decimal suma = inc.Suma * (decimal)Math.Pow(10, 2 - CasaMarcat.NumarZecimale);
                    sbBON.Append(VFP.LEFT(suma.ToString("N" + CasaMarcat.NumarZecimale.ToString(), nfi), 7 + (int)Math.Pow(2, CasaMarcat.NumarZecimale)).Replace(" ", "") + ";");
                }
                sbBON.AppendLine(";;;");
            }

            #region AFISARE TEXT
            if (CasaMarcat.UseText)
            {
                if (CasaMarcat.Text != string.Empty)
                {
                    foreach (var chunk in CasaMarcat.GetChunks(CasaMarcat.Text, 72).ToList())
                    {
                        sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + chunk + ";;;;;");
                    }
                }

                #region operator
                if (CasaMarcat.AfiseazaOperatorPeBon)
                {
                    sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + VFP.LEFT("Operator:" + CasaMarcat.Operator, 72) + ";;;;;");
                }
                #endregion

                if (CasaMarcat.AfiseazaComandaPeBon)
                {
                    sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + VFP.LEFT("Comanda:" + CasaMarcat.Comanda, 72) + ";;;;;");
                }
            }

            #endregion

            #endregion


            // Unlike the report and cash commands, which use their own names, the receipt is
            // written under the name tx with extension inp.
            TaskResult result = SendToPrinter(sbBON.ToString(), "tx", "inp");
            return result;
        }

        public override TaskResult TiparesteRaportX()
        {
            // X and Z reports differ only in the letter after the header.
            TaskResult result = SendToPrinter("Z," + CasaMarcat.NumarCasa + ",______,_,__;X", "X", "inp");
            return result;
        }

        public override TaskResult TiparesteRaportZ()
        {
            TaskResult result = SendToPrinter("Z," + CasaMarcat.NumarCasa + ",______,_,__;Z", "Z", "inp");
            return result;
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            TaskResult result = SendToPrinter("I," + CasaMarcat.NumarCasa + ",______,_,__;1;" + suma.ToString("N2", nfi) + ";;;;", "cashin", "inp");
            return result;
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            TaskResult result = SendToPrinter("I," + CasaMarcat.NumarCasa + ",______,_,__;0;" + suma.ToString("N2", nfi) + ";;;;", "cashout", "inp");
            return result;
        }

        public override TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
        {
            return new TaskResult("Operatia nu a fost implementata.");
        }
    }
}
