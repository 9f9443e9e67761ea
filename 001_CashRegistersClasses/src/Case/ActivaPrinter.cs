/*
 * Builds command files for a fiscal printer and hands them to an external program. Every receipt,
 * report, cash-in, cash-out and export call first defers to InternalDriver when one is set.
 * Otherwise it assembles a text block between a KARAT line and an END KARAT line. SendToPrinter
 * then writes that block beside the executable chosen in Cale and starts the executable. Receipts
 * use one of two line layouts, chosen by the major version of the fprwin.exe found beside Cale.
 * Setting Driver resets the report and resident-mode capability flags and then enables them again
 * for the chosen driver.
 */
using CashRegisters.Classes.Case;
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    public class ActivaPrinter : BaseCashRegister
    {
        /// <summary>
        /// Sets the fixed capabilities of this register type and the list of drivers the user can
        /// choose from. It subscribes to PropertyChanged so that each later Driver change
        /// recomputes the driver-dependent flags.
        /// </summary>
        public ActivaPrinter()
        {
            this.ClassName = "ActivaPrinter";
            this._useText = true;
            this.Nume = "ACTIVA (Activa, Total, Zeka, Tremol)";
            this.Descriere = "";
            this.PoateAfisaRest = false;
            this.PoateIntroduceSume = true;
            this.PoateScoateSume = true;
            this._poateAfisaDenumireaCompleta = true;
            this.DefaultDriverList = new List<string>()
            {
                "FPRWIN",
                "ZFP Server",
                "FiscalNet",
                "KFPrint",
                "EcrBridge",
                "ServerTremol"
            };
            this.DriverImplicit = "FiscalNet";
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ActivaPrinter_PropertyChanged);
        }

        private void ActivaPrinter_PropertyChanged(
          object sender,
          System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Driver change matters here; any other property name returns before a flag is
            // touched.
            if (!(e.PropertyName == "Driver"))
                return;
            // All driver-dependent flags are cleared first, so a driver chosen earlier never
            // leaves its capabilities behind. The branches below only switch on what the new
            // driver supports.
            this.PoateTipariRaportX = false;
            this.PoateTipariRaportZ = false;
            this.SupportsRezidentMode = false;
            this.RezidentMode = false;
            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            string driver = this.Driver;
            // The default driver enables X and Z reports, the second one enables resident mode,
            // and the third only replaces the description with setup steps. Any other driver keeps
            // every flag off and keeps the generic description.
            if (!(driver == "FiscalNet"))
            {
                if (!(driver == "ZFP Server"))
                {
                    if (!(driver == "FPRWIN"))
                        return;
                    this.Descriere = "Pentru configurare modificati fisierul start.bat din directorul FPRWIN astfel incat sa contina linia" + Environment.NewLine + "    fprwin.exe tx.txt 'serie_casa' 'numar port comunicatie'" + Environment.NewLine + "si alegeti acest fisier la cale fisier de interfata.";
                }
                else
                    this.SupportsRezidentMode = true;
            }
            else
            {
                this.PoateTipariRaportX = true;
                this.PoateTipariRaportZ = true;
            }
        }

        public override void InitCoteTva()
        {
            // Nine index strings are listed here, but only four of them are mapped to rates below.
            // An article whose rate matches none of the four falls back to index "0" when a
            // receipt is built.
            this.IndiciTVA = new List<string>();
            this.IndiciTVA.AddRange(new string[9]
            {
        "0",
        "1",
        "2",
        "3",
        "4",
        "5",
        "6 ",
        "7",
        "8"
            });
            this.BindingListCoteTVA = new System.ComponentModel.BindingList<CotaTVA>();
            this.BindingListCoteTVA.Add(new CotaTVA(0.0M, "0"));
            this.BindingListCoteTVA.Add(new CotaTVA(5M, "1"));
            this.BindingListCoteTVA.Add(new CotaTVA(9M, "2"));
            // The standard rate comes from TvaMare, so it follows that value and is not fixed
            // here.
            this.BindingListCoteTVA.Add(new CotaTVA(TvaMare, "3"));
        }

        protected override TaskResult TiparesteBonInternal()
        {
            // InternalDriver takes priority over every file-based path. Without it, the Driver
            // name and then the fprwin.exe version decide how the receipt is printed.
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteBonFiscal();
            if (this.Driver == "ServerTremol")
                return this.TiparesteBonServerTremol();
            // The executable is looked up in the directory of Cale, not at Cale itself. Cale must
            // therefore point to a file inside the folder that holds fprwin.exe.
            string path = Path.GetDirectoryName(this.Cale) + "/fprwin.exe";
            if (!new FileInfo(path).Exists)
                return new TaskResult("Fisierul fprwin.exe nu exista in locatia aleasa.");
            // A major version of 3 or higher selects the Rp line layout, and anything lower
            // selects the older * line layout. For example, 2.x takes the old path.
            return FileVersionInfo.GetVersionInfo(path).FileMajorPart >= 3 ? this.TiparesteBonFPRWIN_Nou() : this.TiparesteBonFPRWIN_Vechi();
        }

        private TaskResult TiparesteBonFPRWIN_Nou()
        {
            // Group separators are emptied and the decimal separator is set to a dot, so "N0"
            // gives plain digits. For example, 1234.5 * 100 = 123450 is written as "123450", not
            // "123,450".
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NumberGroupSeparator = "";
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.CurrencyGroupSeparator = "";
            numberFormatInfo.CurrencyDecimalSeparator = ".";
            StringBuilder comenzi = new StringBuilder();
            comenzi.AppendLine("KARAT");
            // The client identification line is written only when the tax code passes validation.
            // Its fields are fixed width: code 15, name 30, four 20-character blanks and address
            // 30. Each value is padded so that every field starts at the same position.
            if (this.Client != null && Functions.IsCFValid(this.Client.CodFiscal))
                comenzi.AppendLine("Rd0" + VFP.PADR(this.Client.CodFiscal.Trim().ToUpper(), 15, ' ') + VFP.PADR(this.Client.Denumire, 30, ' ') + VFP.PADR(" ", 20, ' ') + VFP.PADR(" ", 20, ' ') + VFP.PADR(" ", 20, ' ') + VFP.PADR(" ", 20, ' ') + VFP.PADR(this.Client.Adresa, 30, ' '));
            foreach (Articol current in this.Articole)
            {
                string denumire = current.Denumire.Trim();
                // The article's VAT rate is matched against the four configured rates. If none
                // match, DefaultIfEmpty supplies index "0" instead of letting First throw.
                string indice = this.BindingListCoteTVA.Where(a => a.TVA == current.TVA).DefaultIfEmpty(new CotaTVA(0.0M, "0")).First().Indice;
                // Discount articles and negative quantities are not sent as item lines. Discounts
                // reach the printer only as the single total discount line after the loop.
                if (!current.Denumire.StartsWith("DISCOUNT") && !(current.Cantitate < 0M))
                {
                    // Price and quantity are scaled to integers and left-padded with zeros. For
                    // example, price 12.50 becomes "00001250" and quantity 1.5 becomes
                    // "000001500".
                    string pret = VFP.PADL((current.PretTVA * 100M).ToString("N0", numberFormatInfo), 8, '0');
                    string cantitate = VFP.PADL((current.Cantitate * 1000M).ToString("N0", numberFormatInfo), 9, '0');
                    if (this.PoateAfisaDenumireaCompleta && this.AfiseazaDenumireaCompleta)
                    {
                        // All chunks except the last are printed as separate "P" text lines. The
                        // last chunk becomes the name on the item line itself.
                        List<string> randuri = this.GetChunks(denumire, 20).ToList();
                        for (int index = 0; index < randuri.Count - 1; ++index)
                            comenzi.AppendLine("P" + randuri[index]);
                        denumire = randuri[randuri.Count - 1];
                    }
                    string denumireRand = VFP.PADR(denumire, 20, ' ');
                    // An item line is "Rp", then the 20-character name, a backtick and a
                    // 3-character unit, then price, "2", quantity, tax index and two "0"
                    // characters.
                    comenzi.Append("Rp");
                    comenzi.Append(denumireRand + "`" + VFP.PADR(current.UnitateMasura, 3, ' '));
                    comenzi.Append(pret);
                    comenzi.Append("2");
                    comenzi.Append(cantitate);
                    comenzi.Append(indice);
                    comenzi.Append("0");
                    comenzi.Append("0");
                    comenzi.AppendLine();
                }
            }
            if (this.TotalDiscountIncludingStorno != 0M)
            {
                // The discount total is sent as a positive amount through Math.Abs. For example,
                // -3.40 becomes "00000340".
                string discount = VFP.PADL(Math.Abs(this.TotalDiscountIncludingStorno * 100M).ToString("N0", numberFormatInfo).Replace(" ", ""), 8, '0');
                comenzi.Append("RM-$denumireRand");
                comenzi.Append(discount);
                comenzi.Append("2");
                comenzi.AppendLine();
            }
            if (this.UseText)
            {
                // Operator and order lines are cut to 22 characters. Free text is split into
                // chunks of 22 and each chunk is printed on its own "P" line.
                if (this.AfiseazaOperatorPeBon)
                    comenzi.AppendLine("P" + VFP.LEFT("Operator:" + this.Operator, 22));
                if (this.AfiseazaComandaPeBon)
                    comenzi.AppendLine("P" + VFP.LEFT("Comanda:" + this.Comanda, 22));
                if (this.Text != string.Empty)
                {
                    foreach (string chunk in this.GetChunks(this.Text.Trim(), 22))
                        comenzi.AppendLine("P" + chunk);
                }
            }

            // Cash is left out of this loop. Non-cash payments are ordered with methods that
            // accept no change first, because false sorts before true, and then by name. The
            // closing T line uses the cash index.
            foreach (IncasareCasaMarcat casaMarcat in Incasari
                .Where(a => a.Suma > 0M && a.MetodaIncasare.Denumire != "NUMERAR")
                .OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => b.MetodaIncasare.Denumire))
            {
                comenzi.Append("RQ");
                comenzi.Append(casaMarcat.MetodaIncasare.Indice);
                comenzi.Append(VFP.PADR(casaMarcat.MetodaIncasare.Denumire, 10, ' '));
                comenzi.Append(VFP.PADL((casaMarcat.Suma * 100M).ToString("N0", numberFormatInfo).Replace(" ", ""), 8, '0'));
                comenzi.Append("2");
                comenzi.AppendLine();
            }

            // The cash payment index is found by trimmed, upper-cased name; "0" is used when no
            // method is named NUMERAR.
            comenzi.Append("T000001000" + (BindingListModalitatiPlata
                .Where(item => item.Denumire.Trim().ToUpper() == "NUMERAR")
                .Select(item => item.Indice)
                .FirstOrDefault() ?? "0") + " TOTAL");
            comenzi.AppendLine();
            comenzi.Append("END KARAT");
            return this.SendToPrinter(comenzi);
        }

        private TaskResult TiparesteBonServerTremol()
        {
            return new TaskResult("Driver-ul ServerTremol nu a fost implementat.");
        }

        private TaskResult TiparesteBonFPRWIN_Vechi()
        {
            StringBuilder comenzi = new StringBuilder();
            comenzi.AppendLine("KARAT");
            foreach (Articol current in this.Articole)
            {
                string denumire = current.Denumire.Trim();
                decimal pretTva = current.PretTVA;
                // The old layout formats numbers with F0 and the invariant culture instead of the
                // custom NumberFormatInfo. For example, quantity 2 becomes "000002000".
                string cantitate = VFP.PADL((current.Cantitate * 1000M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 9, '0');
                string indice = this.BindingListCoteTVA.Where(a => a.TVA == current.TVA).DefaultIfEmpty(new CotaTVA(0.0M, "0")).First().Indice;
                // Discount and markup articles become adjustment lines. Each is "-" or "+", the
                // absolute total times 100 padded to 8 digits, "2" and the tax index.
                if (denumire.StartsWith("DISCOUNT"))
                {
                    string valoare = VFP.PADL(Math.Abs(current.Total * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0');
                    comenzi.Append("-");
                    comenzi.Append(valoare);
                    comenzi.Append("2");
                    comenzi.Append(indice);
                    comenzi.AppendLine();
                }
                else if (denumire == "ADAOS")
                {
                    string valoare = VFP.PADL(Math.Abs(current.Total * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0');
                    comenzi.Append("+");
                    comenzi.Append(valoare);
                    comenzi.Append("2");
                    comenzi.Append(indice);
                    comenzi.AppendLine();
                }
                else
                {
                    if (this.PoateAfisaDenumireaCompleta && this.AfiseazaDenumireaCompleta)
                    {
                        // Names longer than 24 characters lose 22 characters per "P" line until 24
                        // or fewer remain. For example, a 50-character name prints 22, then 22,
                        // and leaves 6 for the item line.
                        while (denumire.Length > 24)
                        {
                            string rand = denumire.Substring(0, 22);
                            denumire = denumire.Substring(rand.Length);
                            comenzi.AppendLine("P" + rand);
                        }
                    }
                    string denumireRand = VFP.PADR(denumire, 24, ' ');
                    comenzi.Append("*");
                    comenzi.Append(denumireRand);
                    comenzi.Append(VFP.PADL((pretTva * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0'));
                    comenzi.Append("2");
                    comenzi.Append(cantitate);
                    comenzi.Append(indice);
                    comenzi.Append("0");
                    comenzi.Append("0");
                    comenzi.AppendLine();
                }
            }
            if (this.UseText)
            {
                if (this.AfiseazaOperatorPeBon)
                    comenzi.AppendLine("P" + VFP.LEFT("Operator:" + this.Operator, 22));
                if (this.AfiseazaComandaPeBon)
                    comenzi.AppendLine("P" + VFP.LEFT("Comanda:" + this.Comanda, 22));
                // In this layout the client appears as text lines between two rows of 24
                // asterisks, and only when UseText is set and the tax code is valid.
                if (this.Client != null && Functions.IsCFValid(this.Client.CodFiscal))
                {
                    comenzi.AppendLine("P" + VFP.LEFT("*************************************************************", 24));
                    if (this.Client.Denumire.Trim() != string.Empty)
                        comenzi.AppendLine("P" + VFP.LEFT(this.Client.Denumire.Trim().ToUpper(), 24));
                    comenzi.AppendLine("PCUI: " + this.Client.CodFiscal.Trim().ToUpper());
                    comenzi.AppendLine("P" + VFP.LEFT("*************************************************************", 24));
                    if (this.Text != string.Empty)
                    {
                        foreach (string chunk in this.GetChunks(this.Text.Trim(), 22))
                            comenzi.AppendLine("P" + chunk);
                    }
                }
            }
            // Running total of the non-cash payments already written, used to stop before they
            // exceed the receipt total.
            decimal sumaIncasata = 0M;
            foreach (IncasareCasaMarcat casaMarcat in Incasari
                .Where(a => a.Suma > 0M && a.MetodaIncasare.Denumire != "NUMERAR")
                .OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => b.MetodaIncasare.Denumire))
            {
                // A method that accepts no change stops the loop once the total would be exceeded.
                // For example, with TotalBon 100, a 60 payment is written, then 60 + 50 = 110
                // stops the loop. All later methods are skipped as well.
                if (sumaIncasata + casaMarcat.Suma > this.TotalBon && !casaMarcat.MetodaIncasare.AcceptaRest)
                    break;
                comenzi.Append("RQ");
                comenzi.Append(casaMarcat.MetodaIncasare.Indice);
                comenzi.Append(VFP.PADR(casaMarcat.MetodaIncasare.Denumire, 10, ' '));
                comenzi.Append(VFP.PADL((casaMarcat.Suma * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0'));
                comenzi.Append("2");
                comenzi.AppendLine();
                sumaIncasata += casaMarcat.Suma;
            }
            string indiceNumerar = this.BindingListModalitatiPlata
                .Where(item => item.Denumire.Trim().ToUpper() == "NUMERAR")
                .Select(item => item.Indice)
                .FirstOrDefault() ?? "0";
            comenzi.Append("T000001000");
            comenzi.Append(indiceNumerar);
            comenzi.Append(" TOTAL");
            comenzi.AppendLine();
            comenzi.Append("END KARAT");
            return this.SendToPrinter(comenzi);
        }

        private TaskResult SendToPrinter(StringBuilder sb)
        {
            try
            {
                // The commands are written to a file in the application folder first. That file is
                // then copied over Tx.TXT in the folder of Cale, replacing any earlier copy.
                string fisier = Application.StartupPath + "/bon_activa.inp";
                File.WriteAllText(fisier, sb.ToString());
                File.Copy(fisier, Path.GetDirectoryName(this.Cale) + "/Tx.TXT", true);
                // The process is started with the folder of Cale as its working directory, which
                // is where Tx.TXT is placed. No wait follows, so success only means the program
                // was launched.
                Process.Start(new ProcessStartInfo(this.Cale)
                {
                    WorkingDirectory = Path.GetDirectoryName(this.Cale)
                });
            }
            catch (Exception ex)
            {
                // Any failure while writing, copying or starting the program is returned as a
                // failed TaskResult with the full error message instead of being thrown.
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }

        /// <summary>
        /// X and Z reports have no file-based path; without InternalDriver the caller gets a
        /// message asking for a driver.
        /// </summary>
        public override TaskResult TiparesteRaportX()
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteRaportX();
            return new TaskResult("Alegeti driverul casei de marcat.");
        }

        public override TaskResult TiparesteRaportZ()
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteRaportZ();
            return new TaskResult("Alegeti driverul casei de marcat.");
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.IntroduSuma(suma, explicatie);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("KARAT");
            // When no method is named exactly NUMERAR, a default with index "0" is used. Single
            // throws if more than one method has that name.
            string indice = this.BindingListModalitatiPlata.Where(a => a.Denumire == "NUMERAR").DefaultIfEmpty(new ModalitatePlata("NUMERAR", "0", true, "", "")).Single<ModalitatePlata>().Indice;
            // The cash-in amount is encoded like receipt prices. For example, 250 with index "0"
            // becomes "RI+000250002  Cash0", followed by a closing T line with the same index.
            sb.AppendLine("RI+" + VFP.PADL((suma * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0') + "2  Cash" + indice);
            sb.AppendLine("T000001000" + indice + "   lei");
            sb.AppendLine("END KARAT");
            return this.SendToPrinter(sb);
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.ScoateSuma(suma, explicatie);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("KARAT");
            string indice = this.BindingListModalitatiPlata.Where(a => a.Denumire == "NUMERAR").DefaultIfEmpty(new ModalitatePlata("NUMERAR", "0", true, "", "")).Single<ModalitatePlata>().Indice;
            // Same layout as the cash-in command, with "RI-" marking money taken out of the
            // drawer.
            sb.AppendLine("RI-" + VFP.PADL((suma * 100M).ToString("F0", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0') + "2  Cash" + indice);
            sb.AppendLine("T000001000" + indice + "   lei");
            sb.AppendLine("END KARAT");
            return this.SendToPrinter(sb);
        }

        public override TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
        {
            // Export works only through InternalDriver; otherwise the result carries only a
            // message asking for a driver.
            if (this.InternalDriver != null)
                return this.InternalDriver.ExportToXml(cale, deLa, panaLa);
            return new TaskResult() { Message = "Alegeti driver-ul casei de marcat." };
        }
    }
}
