/*
 * Builds command text for Datecs fiscal cash registers and hands it to an external driver program,
 * either as a command file or as command-line arguments. The constructor and the CodModel change
 * handler set which features are enabled, which discount type is used and which VAT index tables
 * InitCoteTva loads. Receipt printing goes through TiparesteBonInternal, which picks one of three
 * output formats by Driver: the FPrint-style semicolon lines, the FiscalWire variant, or the two
 * DatRec CSV files. Most paths end in SendToPrinter or SendToPrinterDatRec, which start the driver
 * executable at Cale without waiting for it. When an InternalDriver is set, it takes precedence
 * over every format built here.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace CashRegisters.Classes.Case
{
    public class DatecsPrinter : BaseCashRegister
    {
        public DatecsPrinter() : base()
        {
            // Starts with the feature set of non-FP550 models; DatecsPrinter_PropertyChanged
            // adjusts these flags each time CodModel changes.
            ClassName = nameof(DatecsPrinter);
            _useNumarCasa = true;
            _useNumarZecimale = true;
            _useText = true;
            SupportsRezidentMode = true;
            PoateTipariRaportX = true;
            PoateTipariRaportZ = true;
            PoateIntroduceSume = true;
            PoateScoateSume = true;
            _useModel = true;
            _poateAfisaDenumireaCompleta = true;
            _fileExtensionFilter = "Executable files (FPrint.exe,DatPrint.exe)|*.exe";
            CodModel = "---";
            Nume = "DATECS";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            DriverImplicit = "FPrint";
            DefaultDriverList = new List<string>() { "DatPrint", "FPrint", "FiscalNet", "Fisco" };
            // The handler is attached here, so the model-dependent settings only take effect when
            // CodModel is assigned after construction.
            PropertyChanged += DatecsPrinter_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to CodModel changes. The discount branch reads Driver as it is at that
        /// moment, so changing Driver later does not re-evaluate TipDiscount until CodModel is set
        /// again.
        /// </summary>
        private void DatecsPrinter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CodModel))
            {
                // FP550 works only through DatRec, so the text, resident mode, change, register
                // number, full name and payment index features are all switched off. InitCoteTva
                // is rerun so the letter-based VAT indices replace the numeric ones.
                if (CodModel == "FP550")
                {
                    _useText = false;
                    SupportsRezidentMode = false;
                    RezidentMode = false;
                    _poateAfisaRest = false; // NU AM ACEASTA INFORMATIE
                    _useNumarCasa = false;
                    _poateAfisaDenumireaCompleta = false;
                    UseIndiciModalitatiPlata = false;
                    // Must run after CodModel is set, because InitCoteTva branches on it to choose
                    // the index table.
                    InitCoteTva();
                    Descriere = @"Functioneaza cu driver-ul DatRec.";
                }
                else
                {
                    _useText = true;
                    SupportsRezidentMode = true;
                    _poateAfisaRest = true;
                    _useNumarCasa = true;
                    UseIndiciModalitatiPlata = true;
                    InitCoteTva();
                    Descriere = @"Functioneaza cu driver-ele DatPrint, FPrint, SellText, FiscalWire";
                }

                // tipul de discount
                if ((new[] { "DP500PLUS", "DP55PLUS", "MP55PLUS", "DP25" }.Contains(CodModel))
                    || Driver == "FiscalWire" || Driver == "FiscalNet")
                {
                    // "V" makes TiparesteBonFprint and TiparesteBonFiscalWire send the discount as
                    // a value (C command mode 3). "P" makes them send it as a percentage computed
                    // from the totals (mode 1).
                    TipDiscount = "V";
                    _useNumarZecimale = false;
                }
                else
                {
                    TipDiscount = "P";
                    _useNumarZecimale = true;
                }
            }
        }

        public override void InitModeleCasa()
        {
            ModeleCasa = new List<ModelCasa>();
            // The "---" entry stands for any model and offers the widest driver list, with
            // FiscalNet as its default.
            ModeleCasa.Add(new ModelCasa("---", "Nu conteaza", 72) { DriverImplicit = "FiscalNet", DriverList = new List<string>() { "DatPrint", "FPrint", "SellText", "FiscalWire", "FiscalNet", "Fisco", "KFPrint" } });
            ModeleCasa.Add(new ModelCasa("DP50", "DP 50", 20));
            ModeleCasa.Add(new ModelCasa("DP50D", "DP 50D", 20));
            ModeleCasa.Add(new ModelCasa("FP550", "FP 550T", 20) { Descriere = "2017", DriverImplicit = "DatRec", DriverList = new List<string>() { "DatRec" } });
            ModeleCasa.Add(new ModelCasa("FP550F", "FP 550F", 20));
            ModeleCasa.Add(new ModelCasa("MP55", "MP 55", 20));
            ModeleCasa.Add(new ModelCasa("MP55B", "MP 55B", 20));
            ModeleCasa.Add(new ModelCasa("MP55L", "MP 55L", 20));
            ModeleCasa.Add(new ModelCasa("MP55LD", "MP 55LD", 20));
            ModeleCasa.Add(new ModelCasa("MP500T", "MP 500T", 20));
            ModeleCasa.Add(new ModelCasa("MP5000", "MP 5000", 20));
            ModeleCasa.Add(new ModelCasa("TMT260F", "TM-260F", 20));
            ModeleCasa.Add(new ModelCasa("DP500PLUS", "DP 500 Plus", 20));
            ModeleCasa.Add(new ModelCasa("DP55PLUS", "DP 55 Plus", 20));
            ModeleCasa.Add(new ModelCasa("MP55PLUS", "MP 55 Plus", 20));
            ModeleCasa.Add(new ModelCasa("DP25", "DP 25", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = new List<string>() { "FiscalWire", "FPrint", "FiscalNet", "Fisco", "KFPrint", "EcrBridge" } });
            // This single list instance is shared by every model added below it, so adding to or
            // removing from one model's DriverList changes all of them.
            var _listaDriveriPt150 = new List<string>() { "FiscalWire", "FiscalNet", "Fisco", "KFPrint", "EcrBridge" };
            ModeleCasa.Add(new ModelCasa("DP150", "DP 150", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
            ModeleCasa.Add(new ModelCasa("WP50", "WP 50", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
            ModeleCasa.Add(new ModelCasa("WP500", "WP 500", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
            ModeleCasa.Add(new ModelCasa("FP650", "FP 650", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
            ModeleCasa.Add(new ModelCasa("FP700", "FP 700", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
            ModeleCasa.Add(new ModelCasa("FP800", "FP 800", 72) { Descriere = "2018", DriverImplicit = "FiscalNet", DriverList = _listaDriveriPt150 });
        }
        /// <summary>
        /// Rebuilds both tables from scratch. IndiciTVA holds the indices offered for selection,
        /// while BindingListCoteTVA maps a VAT rate to the index sent on each sale line.
        /// </summary>
        public override void InitCoteTva()
        {
            base.InitCoteTva();
            IndiciTVA = new List<string>();
            BindingListCoteTVA = new BindingList<CotaTVA>();
            if (CodModel == "FP550")
            {
                // Index E is offered in IndiciTVA but has no rate mapped in BindingListCoteTVA.
                IndiciTVA.Add("A");
                IndiciTVA.Add("B");
                IndiciTVA.Add("C");
                IndiciTVA.Add("D");
                IndiciTVA.Add("E");
                BindingListCoteTVA.Add(new CotaTVA(TvaMare, "A"));
                BindingListCoteTVA.Add(new CotaTVA(9, "B"));
                BindingListCoteTVA.Add(new CotaTVA(5, "D"));
                BindingListCoteTVA.Add(new CotaTVA(0, "C"));
            }
            else
            {
                // Offers indices "0" through "8", nine entries, while only 1 to 4 are bound to
                // rates below.
                for (int i = 0; i <= 8; i++)
                {
                    IndiciTVA.Add(i.ToString());
                }
                BindingListCoteTVA.Add(new CotaTVA(0, "3"));
                BindingListCoteTVA.Add(new CotaTVA(5, "4"));
                BindingListCoteTVA.Add(new CotaTVA(9, "2"));
                BindingListCoteTVA.Add(new CotaTVA(TvaMare, "1"));
            }
        }

        /// <summary>
        /// An InternalDriver handles the receipt itself. Otherwise FiscalWire and Fisco share one
        /// format, DatRec uses files, and every other driver name, such as DatPrint, FPrint,
        /// FiscalNet or SellText, falls through to the FPrint format.
        /// </summary>
        protected override TaskResult TiparesteBonInternal()
        {
            if (InternalDriver != null)
            {
                return InternalDriver.TiparesteBonFiscal();
            }

            switch (Driver)
            {
                case "FiscalWire":
                case "Fisco":
                    return TiparesteBonFiscalWire();
                case "DatRec":
                    return TiparesteBonDatRec();
                default:
                    return TiparesteBonFprint();
            }
        }

        /// <summary>
        /// Builds one command per line: an opening H line, optional P lines with name chunks, an S
        /// line per sale, the discount lines, P text lines, a T line per payment and a closing F
        /// line, then sends them all as one file.
        /// </summary>
        public TaskResult TiparesteBonFprint()
        {
            var sb = new StringBuilder();
            sb.AppendLine("H," + NumarCasa + ",______,_,__;");
            foreach (Articol articol in Articole)
            {
                // Lines whose price rounds to 0.00 are skipped before any other check, so they
                // never reach the printer.
                if (Decimal.Round(articol.PretTVA, 2) == 0)
                {
                    continue;
                }

                var denumire = articol.Denumire.Trim().Replace(";", "");
                var pret = articol.PretTVA;
                var cantitateString = articol.Cantitate.ToString("N3").Replace(" ", "");
                // Finds the index for the article's VAT rate. If no rate matches, index "0" is
                // used.
                var indiceTva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // Markup lines, discount lines and negative-quantity lines are not sent as sales.
                // The discount is sent once as a total further below.
                if (denumire == "ADAOS" || denumire.StartsWith("DISCOUNT") || articol.Cantitate < 0)
                {
                    continue;
                }

                if (PoateAfisaDenumireaCompleta && AfiseazaDenumireaCompleta)
                {
                    string chunk;
                    int aux = 0;
                    string[] continut = new string[5];
                    // Splits long names into 18-character pieces, at most five of them, while more
                    // than 20 characters remain. A 45-character name gives two pieces (18 + 18)
                    // and leaves 9 characters for the S line. Unused slots in continut are null
                    // and concatenate as empty fields.
                    while (denumire.Length > 20 && aux < continut.Length) // un rand are 20 de caractere
                    {
                        chunk = denumire.Substring(0, 18);
                        denumire = denumire.Substring(chunk.Length);
                        continut[aux] = chunk;
                        aux++;
                    }

                    if (aux > 0)
                    {
                        sb.AppendLine("P," + NumarCasa + ",______,_,__;" + continut[0] + ";" + continut[1] + ";" + continut[2] + ";" + continut[3] + ";" + continut[4] + ";");
                    }
                }
                denumire = VFP.LEFT(denumire, 20);
                // Rescales the price to the configured number of decimals. With NumarZecimale 2
                // the factor is 1; with 0 it is 100, so 12.50 becomes 1250.
                pret = pret * (decimal)Math.Pow(10, 2 - NumarZecimale);
                sb.Append("S," + NumarCasa + ",______,_,__;");
                sb.Append(denumire + ";");
                // The field width is 7 + 2^NumarZecimale: 8 characters for 0 decimals, 9 for 1, 11
                // for 2. Spaces, including any a culture uses as group separator, are then
                // removed.
                sb.Append(VFP.LEFT(pret.ToString("N" + NumarZecimale.ToString()), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "") + ";");
                sb.Append(VFP.LEFT(cantitateString, 14) + ";");
                sb.Append("1;1;");
                sb.Append(indiceTva + ";");
                sb.Append("0;0;");
                sb.AppendLine();
            }

            if (TotalDiscountIncludingStorno != 0)
            {
                // A T line with payment index 4 precedes the C discount command.
                sb.AppendLine("T," + NumarCasa + ",______,_,__;4;;;;;");
                string valDiscount;
                // Models whose display name contains "Plus", or any model with value discounts,
                // get the absolute amount. All others get a percentage.
                if (ModelCasa.DenumireModel.Contains("Plus") || TipDiscount == "V")
                {
                    valDiscount = Math.Abs(TotalDiscountIncludingStorno).ToString("N2").Replace(" ", "");
                    sb.AppendLine("C," + NumarCasa + ",______,_,__;3;" + valDiscount + ";;;;");
                }
                else
                {
                    // The percentage is |discount| * 100 / (TotalBon - discount). For example, a
                    // discount of -10 with TotalBon 90 gives 10 * 100 / 100 = 10.00.
                    valDiscount = (Math.Abs(TotalDiscountIncludingStorno) * 100 / (TotalBon - TotalDiscountIncludingStorno)).ToString("N2").Replace(" ", "");
                    sb.AppendLine("C," + NumarCasa + ",______,_,__;1;" + valDiscount + ";;;;");
                }
            }

            if (UseText)
            {
                // The client block is printed only when the fiscal code passes
                // Functions.IsCFValid. It consists of a line of 24 asterisks, the upper-cased name
                // if it is not blank, the CUI and a closing line of asterisks.
                if (Client != null && Functions.IsCFValid(Client.CodFiscal))
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("*************************************************************", 24) + ";;;;;");
                    if (Client.Denumire.Trim() != string.Empty)
                    {
                        sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 24) + ";;;;;");
                    }
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";;;;;");
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("*************************************************************", 24) + ";;;;;");
                }

                if (Text != string.Empty)
                {
                    // Free text is split into 24-character pieces, each on its own P line.
                    foreach (string chunk in GetChunks(Text, 24).ToList())
                    {
                        sb.AppendLine("P," + NumarCasa + ",______,_,__;" + chunk + ";;;;;");
                    }
                }

                if (AfiseazaOperatorPeBon)
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("Operator:" + Operator, 24) + ";;;;;");
                }

                if (AfiseazaComandaPeBon)
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("Comanda:" + Comanda, 24) + ";;;;;");
                }
            }

            // Only positive payments are sent. Methods with AcceptaRest false come first, then the
            // rest by name; NUMERAR is mapped to "ZZZZZZZZZZZ" so that cash sorts after other
            // names in its group.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                decimal suma = incasare.Suma * (decimal)Math.Pow(10, 2 - NumarZecimale);
                sb.Append("T," + NumarCasa + ",______,_,__;");
                sb.Append(incasare.MetodaIncasare.Indice + ";");
                if (incasare.MetodaIncasare.Denumire == "NUMERAR")
                {
                    // For cash, the amount field is left empty when change is not shown or the
                    // receipt is paid in full. Otherwise the cash amount is written.
                    if (!AfiseazaRest || AchitatIntegral)
                    {
                        sb.Append(";");
                    }
                    else
                    {
                        sb.Append(VFP.LEFT(suma.ToString("N" + NumarZecimale.ToString()), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "") + ";");
                    }
                }
                else
                {
                    sb.Append(VFP.LEFT(suma.ToString("N" + NumarZecimale.ToString()), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "") + ";");
                }
                sb.AppendLine(";;;");
            }

            sb.Append("F," + NumarCasa + ",______,_,__;");
            return SendToPrinter(sb.ToString());
        }

        /// <summary>
        /// Writes the sales file and then the payment file into the application folder, stopping at
        /// the first failure. It copies both beside the DatRec executable as bon.txt and plata.txt,
        /// then starts it with those names.
        /// </summary>
        private TaskResult TiparesteBonDatRec()
        {
            var _create = CreeazaFisierBon();
            if (!_create.Success)
            {
                return _create;
            }

            _create = CreeazaFisierPlata();
            if (!_create.Success)
            {
                return _create;
            }

            try
            {
                string newCale = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                // The copies overwrite any existing bon.txt and plata.txt, so each receipt
                // replaces the previous one.
                File.Copy(Application.StartupPath + "\\bon_datrec.inp", newCale + "bon.txt", true);

                File.Copy(Application.StartupPath + "\\plata_datrec.inp", newCale + "plata.txt", true);

                ProcessStartInfo info = new ProcessStartInfo(Path.GetFullPath(Cale), "REC bon.txt plata.txt");
                info.UseShellExecute = false;
                info.WorkingDirectory = Path.GetFullPath(newCale);
                // The process is started without waiting, so a success result only means it was
                // launched, not that the receipt was printed.
                Process.Start(info);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }

        /// <summary>
        /// Produces a quoted CSV with one row per sale line, using the same skip rules as the
        /// FPrint format. Unmatched VAT rates fall back to index "A".
        /// </summary>
        private TaskResult CreeazaFisierBon()
        {
            var sb = new StringBuilder();
            sb.AppendLine("\"PRODNAME\",\"VAT\",\"PRICESIGN\",\"UNITPRICE\",\"QTY\",\"ROADTAX\",\"DISCSIGN\",\"DISCOUNT\"");

            foreach (Articol articol in Articole)
            {
                if (Decimal.Round(articol.PretTVA, 2) == 0)
                {
                    continue;
                }

                var denumire = articol.Denumire.Trim().Replace(";", "");
                var pret = articol.PretTVA;
                var cantitateString = articol.Cantitate.ToString("N3").Replace(" ", "");
                var indiceTva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "A")).First().Indice;

                if (denumire == "ADAOS" || denumire.StartsWith("DISCOUNT") || articol.Cantitate < 0)
                {
                    continue;
                }

                // DatRec rows allow a 36-character name, and no full-name splitting is done here.
                denumire = VFP.LEFT(denumire, 36);
                pret = pret * (decimal)Math.Pow(10, 2 - NumarZecimale);
                sb.Append("\"" + denumire + "\"");
                sb.Append(",\"" + indiceTva + "\"");
                // The price sign is always "+", the road-tax field "0" and the discount sign "-"
                // with 0.00. The row ends with a trailing comma before the newline.
                sb.Append(",\"+\"");
                sb.Append(",\"" + pret.ToString("N" + NumarZecimale.ToString()).Replace(" ", "") + "\"");
                sb.Append(",\"" + cantitateString + "\"");
                sb.Append(",\"0\"");
                sb.Append(",\"-\"");
                sb.Append(",\"0.00\",");
                sb.AppendLine();
            }

            try
            {
                File.WriteAllText(Application.StartupPath + "\\bon_datrec.inp", sb.ToString());
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }
        /// <summary>
        /// Writes the discount, if any, as a &lt;TOTPRC&gt; row with a minus sign, then one row per
        /// positive payment. It uses the same ordering as the FPrint format.
        /// </summary>
        private TaskResult CreeazaFisierPlata()
        {
            var sb = new StringBuilder();
            sb.AppendLine("\"DESCR1\",\"DESCR2\",\"PAYTYPE\",\"AMOUNTSIGN\",\"AMOUNT\"");

            if (TotalDiscountIncludingStorno != 0)
            {
                string discount = Math.Abs(TotalDiscountIncludingStorno).ToString("N2").Replace(" ", "");
                sb.AppendLine("\"<TOTPRC>\",\"\",\"\",\"-\",\"" + discount + "\",");
            }

            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                string tip;
                // The BONURI payment method is written under the name TICHETE; every other method
                // keeps its own name.
                if (incasare.MetodaIncasare.Denumire == "BONURI")
                {
                    tip = "TICHETE";
                }
                else
                {
                    tip = incasare.MetodaIncasare.Denumire;
                }

                decimal suma = incasare.Suma * (decimal)Math.Pow(10, 2 - NumarZecimale);
                sb.AppendLine("\"" + tip + "\",\"\",\"I\",\"+\",\"" + suma.ToString("N" + NumarZecimale.ToString()).Replace(" ", "") + "\",");
            }

            try
            {
                File.WriteAllText(Application.StartupPath + "\\plata_datrec.inp", sb.ToString());
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }

        /// <summary>
        /// Passes the whole command as the argument string to the executable at Cale, run from its
        /// folder. It is used for DatRec cash-in, cash-out and reports.
        /// </summary>
        private TaskResult SendToPrinterDatRec(string comenzi)
        {
            try
            {
                string newCale = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                ProcessStartInfo info = new ProcessStartInfo(Path.GetFullPath(Cale), comenzi);
                info.UseShellExecute = false;
                info.WorkingDirectory = Path.GetFullPath(newCale);
                Process.Start(info);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }

        /// <summary>
        /// Same command structure as TiparesteBonFprint, but every number is formatted with nfi, so
        /// the output does not depend on the current culture.
        /// </summary>
        private TaskResult TiparesteBonFiscalWire()
        {
            // With no group separator and "." as the decimal mark, 1234.5 formatted "N2" becomes
            // "1234.50".
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalSeparator = ".";
            var sb = new StringBuilder();

            // The client fiscal code goes first, as a K line before the sales, followed by the
            // upper-cased name. There are no asterisk lines in this format.
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                sb.AppendLine("K," + NumarCasa + ",______,_,__;" + Client.CodFiscal + ";");
                if (Client.Denumire.Trim() != string.Empty)
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 24) + ";;;;;");
                }
            }

            foreach (Articol articol in Articole)
            {
                if (Decimal.Round(articol.PretTVA, 2) == 0)
                {
                    continue;
                }

                var denumire = articol.Denumire.Trim().Replace(";", "");
                var pret = articol.PretTVA.ToString("N2", nfi);
                var cantitateString = articol.Cantitate.ToString("N3", nfi);
                var indiceTva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // Unlike the FPrint format, negative quantities are not skipped here and are sent
                // as S lines.
                if (denumire == "ADAOS" || denumire.StartsWith("DISCOUNT"))
                {
                    continue;
                }

                if (PoateAfisaDenumireaCompleta && AfiseazaDenumireaCompleta)
                {
                    string chunk;
                    int aux = 0;
                    string[] continut = new string[5];
                    while (denumire.Length > 72 && aux < continut.Length) // un rand are 72 de caractere
                    {
                        chunk = denumire.Substring(0, 18);
                        denumire = denumire.Substring(chunk.Length);
                        continut[aux] = chunk;
                        aux++;
                    }

                    if (aux > 0)
                    {
                        sb.AppendLine("P," + NumarCasa + ",______,_,__;" + continut[0] + ";" + continut[1] + ";" + continut[2] + ";" + continut[3] + ";" + continut[4] + ";");
                    }
                }

                denumire = VFP.LEFT(denumire, 72);
                sb.Append("S," + NumarCasa + ",______,_,__;");
                sb.Append(denumire + ";");
                // The price is sent with two decimals and without NumarZecimale rescaling, unlike
                // the payment amounts below.
                sb.Append(pret + ";");
                sb.Append(cantitateString + ";");
                sb.Append("1;1;");
                sb.Append(indiceTva + ";");
                sb.Append("0;0;");
                // An extra field carries the unit of measure, limited through VFP.LEFT to 3.
                sb.Append(VFP.LEFT(articol.UnitateMasura, 3) + ";");
                sb.AppendLine();
            }

            // This uses TotalDiscount rather than TotalDiscountIncludingStorno. An L line comes
            // before the C command, and the percentage branch uses the same formula as the FPrint
            // format.
            if (TotalDiscount != 0)
            {
                sb.AppendLine("L," + NumarCasa + ",______,_,__;"); //subtotal
                string valDiscount;
                if (TipDiscount == "V")
                {
                    valDiscount = Math.Abs(TotalDiscount).ToString("N2", nfi);
                    sb.AppendLine("C," + NumarCasa + ",______,_,__;3;" + valDiscount + ";;;;");
                }
                else
                {
                    valDiscount = (Math.Abs(TotalDiscount) * 100 / (TotalBon - TotalDiscount)).ToString("N2", nfi);
                    sb.AppendLine("C," + NumarCasa + ",______,_,__;1;" + valDiscount + ";;;;");
                }
            }

            // The client block is not repeated here, since it was already sent before the sales.
            if (UseText)
            {
                if (Text != string.Empty)
                {
                    foreach (string chunk in GetChunks(Text, 24).ToList())
                    {
                        sb.AppendLine("P," + NumarCasa + ",______,_,__;" + chunk + ";;;;;");
                    }
                }

                if (AfiseazaOperatorPeBon)
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("Operator:" + Operator, 24) + ";;;;;");
                }

                if (AfiseazaComandaPeBon)
                {
                    sb.AppendLine("P," + NumarCasa + ",______,_,__;" + VFP.LEFT("Comanda:" + Comanda, 24) + ";;;;;");
                }
            }
            // Every positive payment, cash included, carries its amount. There is no change or
            // paid-in-full case here.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                sb.Append("T," + NumarCasa + ",______,_,__;");
                sb.Append(incasare.MetodaIncasare.Indice + ";");
                decimal suma = incasare.Suma * (decimal)Math.Pow(10, 2 - NumarZecimale);
                sb.Append(VFP.LEFT(suma.ToString("N" + NumarZecimale.ToString(), nfi), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "") + ";");
                sb.AppendLine(";;;");
            }

            return SendToPrinter(sb.ToString());
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            if (InternalDriver != null)
            {
                return InternalDriver.IntroduSuma(suma, explicatie);
            }

            if (Driver == "DatRec")
            {
                return SendToPrinterDatRec("CASH +" + suma.ToString("N" + NumarZecimale.ToString()).Replace(" ", ""));
            }

            string val = VFP.LEFT(suma.ToString("N" + NumarZecimale.ToString()), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "");
            return SendToPrinter("I," + NumarCasa + ",______,_,__;0;" + val + ";;;;");
        }
        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            if (InternalDriver != null)
            {
                return InternalDriver.ScoateSuma(suma, explicatie);
            }

            if (Driver == "DatRec")
            {
                return SendToPrinterDatRec("CASH -" + suma.ToString("N" + NumarZecimale.ToString()).Replace(" ", ""));
            }

            string val = VFP.LEFT(suma.ToString("N" + NumarZecimale.ToString()), 7 + (int)Math.Pow(2, NumarZecimale)).Replace(" ", "");
            return SendToPrinter("I," + NumarCasa + ",______,_,__;1;" + val + ";;;;");
        }

        /// <summary>
        /// Report commands depend on the driver. FiscalWire uses X; Fisco, FPrint and any unlisted
        /// driver use Z with parameter 0; SellText uses A with X; DatRec uses FUN X.
        /// </summary>
        public override TaskResult TiparesteRaportX()
        {
            if (InternalDriver != null)
            {
                return InternalDriver.TiparesteRaportX();
            }

            if (Driver == "FiscalWire")
            {
                return SendToPrinter("X," + NumarCasa + ",______,_,__;;;;;;;");
            }

            if (Driver == "Fisco" || Driver == "FPrint")
            {
                return SendToPrinter("Z," + NumarCasa + ",______,_,__;0;");
            }

            if (Driver == "DatRec")
            {
                return SendToPrinterDatRec("FUN X");
            }

            if (Driver == "SellText")
            {
                return SendToPrinter("A," + NumarCasa + ",______,_,__;;;X;;;");
            }

            return SendToPrinter("Z," + NumarCasa + ",______,_,__;0;");
        }
        /// <summary>
        /// Mirrors TiparesteRaportX. Z reports use parameter 1 instead of 0, SellText sends Z in
        /// the A command and DatRec uses FUN Z.
        /// </summary>
        public override TaskResult TiparesteRaportZ()
        {
            if (InternalDriver != null)
            {
                return InternalDriver.TiparesteRaportZ();
            }

            if (Driver == "FiscalWire")
            {
                return SendToPrinter("Z," + NumarCasa + ",______,_,__;;;;;;;");
            }

            if (Driver == "Fisco" || Driver == "FPrint")
            {
                return SendToPrinter("Z," + NumarCasa + ",______,_,__;1;");
            }

            if (Driver == "DatRec")
            {
                return SendToPrinterDatRec("FUN Z");
            }

            if (Driver == "SellText")
            {
                return SendToPrinter("A," + NumarCasa + ",______,_,__;;;Z;;;");
            }

            return SendToPrinter("Z," + NumarCasa + ",______,_,__;1;");
        }
        /// <summary>
        /// Export exists only through an InternalDriver. Otherwise the call returns a failure
        /// result with a message.
        /// </summary>
        public override TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
        {
            if (InternalDriver != null)
            {
                return InternalDriver.ExportToXml(cale, deLa, panaLa);
            }

            return new TaskResult("Functia de export in xml nu a fost implementata");
        }

        /// <summary>
        /// First writes the commands to datecs.inp in the application folder, then copies that file
        /// into the driver's folder. Any exception becomes a failure result carrying the full error
        /// message.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                var path = Application.StartupPath + "\\datecs.inp";
                File.WriteAllText(path, comenzi);

                string newCale;
                // In resident mode Cale is treated as a folder; otherwise it is the executable
                // path and its directory is used.
                if (RezidentMode)
                {
                    newCale = Path.GetFullPath(Cale) + "\\";
                }
                else
                {
                    newCale = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                }

                // With AddTimeStampToFile the name follows the pattern tx_ddMMyyyy_HHmmss.inp, so
                // two sends within the same second reuse one name. Otherwise tx.inp is overwritten
                // on every send.
                string txFile = AddTimeStampToFile ? "tx_" + DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".inp" : "tx.inp";
                string outPath = newCale + txFile;
                File.Copy(path, outPath, true);

                // In resident mode the file is only copied and no process is started. Otherwise
                // the executable runs with the file name as its argument, from the target folder,
                // without waiting.
                if (!RezidentMode)
                {
                    ProcessStartInfo info = new ProcessStartInfo(Path.GetFullPath(Cale), txFile);
                    info.UseShellExecute = false;
                    info.WorkingDirectory = Path.GetFullPath(newCale);
                    Process.Start(info);
                }
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }
    }
}
