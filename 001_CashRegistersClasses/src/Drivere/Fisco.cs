/*
 * Builds text commands for a fiscal printer. Each record starts with a letter, the
 * CasaMarcat.NumarCasa number and a fixed ",______,_,__;" header, with fields separated by
 * semicolons. TiparesteBonFiscal builds the receipt in order: client fiscal code and name, sale
 * lines, discount, notes, operator and order lines, then payments. It sends the whole text once
 * through SendToPrinter. Reports and cash movements are single records sent the same way, and XML
 * export is flagged as unavailable.
 */
using ControlLibrary2015;
using CashRegisters.Classes.Case;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CashRegisters.Classes.Drivere
{
    public class Fisco : BaseCashRegisterDriver
    {
        public Fisco()
        {
            PoateExportaXmlANAF = false;
            PoateIntroduceSume = true;
            PoateScoateSume = true;
            PoateTipariRaportX = true;
            PoateTipariRaportZ = true;
        }

        public override TaskResult TiparesteBonFiscal()
        {
            TaskResult result = new TaskResult();

            // Amounts use no thousands separator and a dot as the decimal mark, so 1234.5 with N2
            // becomes 1234.50 whatever the machine culture.
            NumberFormatInfo invariantInfo = new NumberFormatInfo()
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = "."
            };

            StringBuilder sbBON = new StringBuilder();
            if (CasaMarcat.Client != null)
            {
                if (Functions.IsCFValid(CasaMarcat.Client.CodFiscal))
                {
                    // A client with a valid fiscal code gets a K record holding that code. A
                    // non-empty name follows on a P text record, in upper case and cut to 24
                    // characters.
                    sbBON.AppendLine("K," + CasaMarcat.NumarCasa + ",______,_,__;" + CasaMarcat.Client.CodFiscal + ";");
                    if (CasaMarcat.Client.Denumire.Trim() != string.Empty)
                    {
                        sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + VFP.LEFT(CasaMarcat.Client.Denumire.Trim().ToUpper(), 24) + ";;;;;");
                    }
                }
            }

            foreach (Articol articol in CasaMarcat.Articole)
            {
                // Items whose price rounds to 0.00 are skipped before any formatting.
                if (decimal.Round(articol.PretTVA, 2) == (decimal)0)
                {
                    continue;
                }
               
                // Semicolons are removed because they separate the record's fields; percent signs
                // are removed as well.
                string denumire = articol.Denumire.Trim().Replace(";", "").Replace("%", "");
                string pret = articol.PretTVA.ToString("N2", invariantInfo);
                string cantitate = articol.Cantitate.ToString("N3", invariantInfo);
                string codTVA = CasaMarcat.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // This test runs on the cleaned name. ADAOS and names starting with DISCOUNT
                // produce no sale record, and negative quantities are not filtered here.
                if (denumire != "ADAOS" && !denumire.StartsWith("DISCOUNT"))
                {
                    if (CasaMarcat.PoateAfisaDenumireaCompleta)
                    {
                        if (CasaMarcat.AfiseazaDenumireaCompleta)
                        {
                            string subDenumire;
                            int adauga = 0;
                            string[] randuri = new string[5];

                            // While the name is over 72 characters, 18-character pieces are cut
                            // from its front into at most five slots. Example: 100 characters lose
                            // 18 (82 left, still over 72), then 18 more (64 left), so two slots
                            // are filled.
                            while (denumire.Length > 72 && adauga < randuri.Length)
                            {
                                subDenumire = denumire.Substring(0, 18);
                                denumire = denumire.Substring(subDenumire.Length);
                                randuri[adauga] = subDenumire;
                                adauga++;
                            }

                            // Unfilled slots are null and append as empty fields, so the P record
                            // always carries five text fields.
                            if (adauga > 0) // denumirea este mai mare decat 72, adaugam restul pe o linie separata
                            {
                                sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + randuri[0] + ";" + randuri[1]
                                + ";" + randuri[2] + ";" + randuri[3] + ";" + randuri[4] + ";");
                            }
                        }
                    }

                    // Whatever remains of the name is cut to 72 characters for the S record.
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
                    sbBON.Append(VFP.LEFT(articol.UnitateMasura, 6) + ";");
                    sbBON.AppendLine();
                }
            }

            #region discount
            // Any nonzero discount gets an L record, then a C record. Type 3 carries an absolute
            // value; type 1 carries a percentage.
            if (CasaMarcat.TotalDiscount != (decimal)0)
            {
                sbBON.AppendLine("L," + CasaMarcat.NumarCasa + ",______,_,__;;;;;;");
                string val;
                // When TipDiscount is V, the absolute discount is sent as an amount with two
                // decimals.
                if (CasaMarcat.TipDiscount == "V")
                {
                    val = Math.Abs(CasaMarcat.TotalDiscount).ToString("N2", invariantInfo);
                    sbBON.AppendLine("C," + CasaMarcat.NumarCasa + ",______,_,__;3;" + val + ";;;;");
                }
                else
                {
                    // Otherwise a percentage is computed against TotalBon minus TotalDiscount.
                    // With TotalBon 90 and TotalDiscount -10 this is 10 * 100 / 100 = 10.00.
                    val = (Math.Abs(CasaMarcat.TotalDiscount) * 100M / (CasaMarcat.TotalBon - CasaMarcat.TotalDiscount)).ToString("N2", invariantInfo);
                    sbBON.AppendLine("C," + CasaMarcat.NumarCasa + ",______,_,__;1;" + val + ";;;;");
                }
            }

            // Notes print whenever they are non-empty, regardless of UseText, split by GetChunks
            // into 24-character P records.
            if (CasaMarcat.Text != string.Empty)
            {
                foreach (var bucata in CasaMarcat.GetChunks(CasaMarcat.Text, 24).ToList())
                {
                    sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + bucata + ";;;;;");
                }
            }

            #endregion

            #region operator
            if (CasaMarcat.AfiseazaOperatorPeBon)
            {
                sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + VFP.LEFT("Operator:" + CasaMarcat.Operator, 24) + ";;;;;");
            }
            #endregion

            if (CasaMarcat.AfiseazaComandaPeBon)
            {
                sbBON.AppendLine("P," + CasaMarcat.NumarCasa + ",______,_,__;" + VFP.LEFT("Comanda:" + CasaMarcat.Comanda, 24) + ";;;;;");
            }

            // Positive payments only, AcceptaRest false before true, then by name with NUMERAR
            // placed last within its group.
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
                // The amount is scaled by 10^(2 - NumarZecimale), formatted with NumarZecimale
                // decimals, cut to 7 + 2^NumarZecimale characters, and stripped of spaces. With 2
                // decimals 25.5 becomes "25.50" (limit 11); with 0 decimals it becomes 2550 (limit
                // 8).
                decimal suma = inc.Suma * (decimal)Math.Pow(10, 2 - CasaMarcat.NumarZecimale);
                sbBON.Append(VFP.LEFT(suma.ToString("N" + CasaMarcat.NumarZecimale.ToString(), invariantInfo), 7 + (int)Math.Pow(2, CasaMarcat.NumarZecimale)).Replace(" ", "") + ";");
                sbBON.AppendLine(";;;");
            }

            TaskResult result1 = SendToPrinter(sbBON.ToString(), "bon", "txt");
            return result1;
        }

        public override TaskResult TiparesteRaportX()
        {
            // X and Z reports share the Z record and differ only in its first field: 0 here, 1 for
            // Z.
            TaskResult result = SendToPrinter("Z," + CasaMarcat.NumarCasa + ",______,_,__;0;", "X", "txt");
            return result;
        }

        public override TaskResult TiparesteRaportZ()
        {
            TaskResult result = SendToPrinter("Z," + CasaMarcat.NumarCasa + ",______,_,__;1;", "Z", "txt");
            return result;
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            TaskResult result = SendToPrinter("I," + CasaMarcat.NumarCasa + ",______,_,__;0;" + suma.ToString("N2", nfi) + ";;;;", "cashin", "txt");
            return result;
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            TaskResult result = SendToPrinter("I," + CasaMarcat.NumarCasa + ",______,_,__;1;" + suma.ToString("N2", nfi) + ";;;;", "cashout", "txt");
            return result;
        }
    }
}
