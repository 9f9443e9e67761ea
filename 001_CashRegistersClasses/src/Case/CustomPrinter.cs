/*
 * Drives CUSTOM fiscal printers by building each operation as text lines of semicolon-separated
 * fields, each line starting with a numeric command code, and passing that text to SendToPrinter.
 * Receipt printing chooses the XKUBEDRV or KUBEDRV layout from Driver, unless an InternalDriver is
 * set. Orders, bills, X and Z reports and cash in or out each build their own command text. Money
 * goes to the device as whole hundredths, formatted with a number format that has no group
 * separator and a dot decimal separator. The receipt builders look up VAT indices in
 * BindingListCoteTVA as filled by InitCoteTva, and read payment indices from each payment's
 * MetodaIncasare.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace CashRegisters.Classes.Case
{
    public enum TipDiscount
    {
        Procentual,
        Valoric
    }

    public class CustomPrinter : BaseCashRegister
    {
        /// <summary>
        /// Shared by both receipt builders. Because the group separator is empty, "N0" yields plain
        /// digits: 12.34 * 100 formats as 1234, not 1,234.
        /// </summary>
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        /// <summary>
        /// Sets the capability flags read by the base class. No port or register number is used,
        /// and the model is selectable. Only resident mode is supported, and it is switched on.
        /// Free text, non-fiscal printing, the Z report and cash in and out are enabled, with
        /// XKUBE-F and XKUBEDRV as the defaults.
        /// </summary>
        public CustomPrinter():base()
        {
            nfi.NumberGroupSeparator = string.Empty;
            nfi.NumberDecimalSeparator = ".";
            this.ClassName = "CustomPrinter";

            _usePort = false;
            _useNumarCasa = false;
            _useModel = true;
            SupportsFileMode = false;
            SupportsRezidentMode = true;
            RezidentMode = true;
            _useText = true;
            _poateTipariDateNefiscale = true;
            PoateTipariRaportZ = true;
            PoateIntroduceSume = true;
            PoateScoateSume = true;
            this.Nume = "CUSTOM";
            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            this.CodModel = "XKUBE-F";
            this.DriverImplicit = "XKUBEDRV";
        }

        /// <summary>
        /// Lists the two selectable models. KUBEIIX-F defaults to KUBEDRV but also allows
        /// FiscalNet, which has no branch in TiparesteBonInternal.
        /// </summary>
        public override void InitModeleCasa()
        {
            ModeleCasa = new List<ModelCasa>();
            ModeleCasa.Add(new ModelCasa("XKUBE-F", "XKUBE-F", -1) { DriverImplicit = "XKUBEDRV" });
            ModeleCasa.Add(new ModelCasa("KUBEIIX-F", "KUBEIIX-F", -1) {
                DriverImplicit = "KUBEDRV",
                DriverList = new List<string>() { "KUBEDRV", "FiscalNet" }
            });
        }

        /// <summary>
        /// Offers device payment indices 1 to 30 and maps five default methods onto them. The
        /// receipts send the method's Indice as the payment code, so NUMERAR goes out as 1 and CARD
        /// as 3.
        /// </summary>
        public override void InitModalitatiPlata()
        {
            IndiciPlata = new List<string>();
            for (int i = 1; i <= 30; i++) IndiciPlata.Add(i.ToString());

            BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "4", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "2", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        /// <summary>
        /// Runs the base setup first, then replaces the indices with 1 to 8 and the rate table with
        /// four entries. A receipt article with a 9 rate is sent with index 2, and one at TvaMare
        /// with index 1.
        /// </summary>
        public override void InitCoteTva()
        {
            base.InitCoteTva();
            IndiciTVA = new List<string>();
            for (int i = 1; i <= 8; i++) IndiciTVA.Add(i.ToString());

            BindingListCoteTVA = new BindingList<CotaTVA>();
            BindingListCoteTVA.Add(new CotaTVA(0, "7"));
            BindingListCoteTVA.Add(new CotaTVA(5, "4"));
            BindingListCoteTVA.Add(new CotaTVA(9, "2"));
            BindingListCoteTVA.Add(new CotaTVA(TvaMare, "1"));
        }

        /// <summary>
        /// A non-null InternalDriver takes precedence over the Driver name. An unknown driver
        /// returns a failed result without printing.
        /// </summary>
        protected override TaskResult TiparesteBonInternal()
        {
            if(this.InternalDriver != null)
                return InternalDriver.TiparesteBonFiscal();
            switch (Driver)
            {
                case "XKUBEDRV":
                    return TiparesteBonXKubeDrv();
                case "KUBEDRV":
                    return TiparesteBonKubeDrv();
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }
        /// <summary>
        /// Builds the receipt in this order: item lines (type 1), a dash separator (2), an optional
        /// discount (7), payments (5), then client and free-text lines.
        /// </summary>
        public TaskResult TiparesteBonXKubeDrv()
        {
            StringBuilder builder = new StringBuilder();

            #region "Continut bon articole"
            string denumire;
            string pret;
            string cantitate;
            string codTVA;
            foreach (Articol articol in Articole)
            {
                denumire = articol.Denumire.Trim();
                // Markup and discount rows are left out as items, because the discount goes out as
                // a single type 7 line after the items. Negative-quantity rows are also skipped.
                if ((denumire == "ADAOS") || (denumire.StartsWith("DISCOUNT"))) continue;
                if (articol.Cantitate < decimal.Zero) continue;
                
                pret = (articol.PretTVA * 100).ToString("N0", nfi);
                // Quantity is sent in ten-thousandths: 1.5 becomes 15000, cut to at most 8
                // characters.
                cantitate = (articol.Cantitate * 10000).ToString("N0", nfi);
                // Uses the first rate equal to the article's TVA; an unmatched rate falls back to
                // index "0". A 0 rate matches the table entry and gets index 7.
                codTVA = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // Item fields are the name cut to 32 characters, the price cut to 9 digits, and
                // the quantity cut to 8.
                builder.AppendLine("1;" + VFP.LEFT(denumire, 32) + ";1;01;" + codTVA + ";" + VFP.LEFT(pret, 9) + ";" + VFP.LEFT(cantitate, 8) + ";0;1");
            }
            builder.AppendLine("2;3;" + VFP.PADR("-", 42, '-'));
            if (TotalDiscountIncludingStorno != decimal.Zero)
            {
                // The sign is dropped, so a discount of -3.50 and one of 3.50 both send 350.
                builder.AppendLine("7;1;1;1;0;" + VFP.LEFT(Math.Abs((TotalDiscountIncludingStorno * 100)).ToString("N0", nfi), 9) + ";1");
            }

            #endregion

            #region "Continut bon incasari"
            decimal totalInc = decimal.Zero;
            // Only positive amounts are sent. Methods whose AcceptaRest is false sort first, then
            // by name, with NUMERAR mapped to "ZZZZZZZZZZZ" so cash comes last within its group.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > decimal.Zero).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // Payments stop once the sum sent reaches TotalBon. With a total of 100, CARD 60
                // then NUMERAR 50 sends both (60 < 100), but any later payment is dropped.
                if (totalInc >= TotalBon) break;
                //Daca metoda de incasare este NUMERAR si bonul accepta rest folosim caseta de pe aparat pentru calculul restului si nu o inregistram
                if(incasare.MetodaIncasare.Denumire == "NUMERAR")
                {
                    // When change is not shown or the bill is marked fully paid, the cash line
                    // carries an amount of 0 instead of the sum.
                    if (!this.AfiseazaRest || this.AchitatIntegral)
                    {
                        builder.AppendLine("5;0;" + incasare.MetodaIncasare.Indice + ";1;0");
                    }
                    else
                    {
                        builder.AppendLine("5;" + VFP.LEFT((incasare.Suma * 100).ToString("N0", nfi), 9) + ";" + incasare.MetodaIncasare.Indice + ";1;0");
                    }
                }
                else
                {
                    builder.AppendLine("5;" + VFP.LEFT((incasare.Suma * 100).ToString("N0", nfi), 9) + ";" + incasare.MetodaIncasare.Indice + ";1;0");
                }
                totalInc += incasare.Suma;
            }
            #endregion

            // The fiscal code line is written only for a code that passes IsCFValid. The client
            // name follows it, cut to 42 characters.
            if (Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                builder.AppendLine("11;B;" + Client.CodFiscal.Trim().ToUpper());
                if (Client.Denumire.Trim() != string.Empty)
                {
                    builder.AppendLine("12;3;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 42));
                }
            }
            if (Text != string.Empty)
            {
                builder.AppendLine("12;3;" + VFP.LEFT(Text.Trim(), 42));
            }
            if (AfiseazaOperatorPeBon)
            {
                builder.AppendLine("12;3;" + VFP.LEFT("Operator:" + Operator, 42));
            }
            if (AfiseazaComandaPeBon)
            {
                builder.AppendLine("12;3;" + VFP.LEFT("Comanda:" + Comanda, 42));
            }
            return this.SendToPrinter(builder.ToString(), "online_bon");
        }

        /// <summary>
        /// Differs from the XKUBEDRV layout in several ways. Items carry a unit of measure and
        /// untruncated price and quantity. Storno lines are added. The discount uses TotalDiscount
        /// instead of TotalDiscountIncludingStorno. There is no separator line, and the client is
        /// printed as framed text instead of a type 11 fiscal code line.
        /// </summary>
        private TaskResult TiparesteBonKubeDrv()
        {
            StringBuilder builder = new StringBuilder();

            #region "Continut bon articole"
            string denumire;
            string pret;
            string cantitate;

            string codTVA;
            foreach (Articol articol in Articole)
            {
                denumire = articol.Denumire.Trim();
                if ((denumire == "ADAOS") || (denumire.StartsWith("DISCOUNT"))) continue;
                if (articol.Cantitate < decimal.Zero) continue;
                pret = (articol.PretTVA * 100).ToString("N0", nfi);
                // Quantity here is in hundred-thousandths: 1.5 becomes 150000.
                cantitate = (articol.Cantitate * 100000).ToString("N0", nfi);
                codTVA = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // Fields are the name (up to 42 characters), the unit (up to 4), the VAT index,
                // the price in hundredths and the scaled quantity.
                builder.AppendLine("1;" + VFP.LEFT(denumire, 42) + ";" + VFP.LEFT(articol.UnitateMasura, 4) + ";1;" + codTVA + ";" + pret + ";" + cantitate + ";1");
            }
            #endregion

            // Each storno article is sent as a type 100 line with its total in hundredths and its
            // VAT index.
            if(TotalStorno != decimal.Zero)
            {
                foreach (var articol in ArticoleStorno)
                {
                    codTVA = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                    builder.AppendLine("100;" + (articol.Total * 100).ToString("N0", nfi) + ";" + codTVA);
                }
            }
            if (TotalDiscount != decimal.Zero)
            {
                builder.AppendLine("7;1;1;1;0;" + VFP.LEFT(Math.Abs((TotalDiscount * 100)).ToString("N0", nfi), 9) + ";1");
            }


            #region "Continut bon incasari"
            decimal totalInc = decimal.Zero;
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > decimal.Zero).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (totalInc >= TotalBon) break;
                //Daca metoda de incasare este NUMERAR si bonul accepta rest folosim caseta de pe aparat pentru calculul restului si nu o inregistram
                if (incasare.MetodaIncasare.Denumire == "NUMERAR")
                {
                    if (!this.AfiseazaRest || this.AchitatIntegral)
                    {
                        builder.AppendLine("5;0;" + incasare.MetodaIncasare.Indice + ";1;0");
                    }
                    else
                    {
                        builder.AppendLine("5;" + VFP.LEFT((incasare.Suma * 100).ToString("N0", nfi), 9) + ";" + incasare.MetodaIncasare.Indice + ";1;0");
                    }
                }
                else
                {
                    builder.AppendLine("5;" + VFP.LEFT((incasare.Suma * 100).ToString("N0", nfi), 9) + ";" + incasare.MetodaIncasare.Indice + ";1;0");
                }
                totalInc += incasare.Suma;
            }
            #endregion

            // Printed only when UseText is on: a 32-character asterisk rule, the name, "CLIENT"
            // with the fiscal code, and another rule.
            if (this.UseText && this.Client != null && ControlLibrary2015.Functions.IsCFValid(this.Client.CodFiscal))
            {
                builder.AppendLine("12;3;" + VFP.LEFT("******************************************************************", 32));
                if (this.Client.Denumire.Trim() != string.Empty)
                {
                    builder.AppendLine("12;3;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 32));
                }
                builder.AppendLine("12;3;" + "CLIENT " + Client.CodFiscal.Trim().ToUpper());
                builder.AppendLine("12;3;" + VFP.LEFT("******************************************************************", 32));
            }
            if (Text != string.Empty)
            {
                // These text lines are padded to 42 characters; the XKUBEDRV version truncates
                // instead.
                builder.AppendLine("12;3;" + VFP.PADR(Text.Trim(), 42, ' '));
            }
            if (AfiseazaOperatorPeBon)
            {
                builder.AppendLine("12;3;" + VFP.PADR("Operator:" + Operator, 42, ' '));
            }
            if (AfiseazaComandaPeBon)
            {
                builder.AppendLine("12;3;" + VFP.PADR("Comanda:" + Comanda, 42, ' '));
            }
            return this.SendToPrinter(builder.ToString(), "online_bon");
        }

        /// <summary>
        /// Prints a kitchen order as non-fiscal text. "20" opens it, "21;5" is the header line and
        /// "21;3" lines hold 42 columns. footer_text is not printed.
        /// </summary>
        public override TaskResult TiparesteComanda(string ospatar, string masa, string comanda,string header_text, string footer_text)
        {
            var ni = new System.Globalization.NumberFormatInfo();
            ni.NumberGroupSeparator = string.Empty;
            ni.NumberDecimalSeparator = ".";

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.AppendLine("20");
            strBuilder.AppendLine("21;5;" + VFP.LEFT(header_text, 32));
            strBuilder.AppendLine("21;3;" + VFP.LEFT("Ospatar " + ospatar, 42));
            // Puts "Comanda" on the left and the table on the right within 42 columns.
            strBuilder.AppendLine("21;3;" + AddToRight("Comanda " + comanda, " Masa " + masa, 42));
            strBuilder.AppendLine("21;3;" + VFP.PADR("-", 42, '-'));
            string denumire;
            string cantitate;
            string infoSup;
            foreach (var articol in Articole)
            {
                denumire = articol.Denumire.Trim();
                cantitate = articol.Cantitate.ToString("N3", ni);
                // Newlines become spaces so the extra info wraps only at the 40-character chunks
                // below.
                infoSup = articol.InformatiiSuplimentare.Replace('\n', ' ').Replace('\r',' ').Trim();
                strBuilder.AppendLine("21;3;" + AddToRight(VFP.LEFT(denumire, 35), cantitate, 42));
                // Wraps into 40-character pieces, which fill 42 columns once wrapped in
                // parentheses. A 95-character text prints as 40, 40 and 15.
                while (infoSup.Length > 40)
                {
                    strBuilder.AppendLine("21;3;(" + VFP.LEFT(infoSup, 40) + ")");
                    infoSup = infoSup.Remove(0, 40);
                }
                if (infoSup.Length > 0)
                    strBuilder.AppendLine("21;3;(" + VFP.LEFT(infoSup, 40) + ")");
            }
            strBuilder.AppendLine("21;3;" + VFP.PADR("-", 42, '-'));
            return SendToPrinter(strBuilder.ToString(), "online_comanda");
        }
        /// <summary>
        /// Prints a bill as non-fiscal text, with two lines per article and then a total line.
        /// </summary>
        public override TaskResult TiparesteNota(string ospatar, string denumireMasa, string comanda, string header_text, string footer_text)
        {
            var ni = new System.Globalization.NumberFormatInfo();
            ni.NumberGroupSeparator = string.Empty;
            ni.NumberDecimalSeparator = ".";

            StringBuilder strBuilder = new StringBuilder();

            strBuilder.AppendLine("20");
            strBuilder.AppendLine("21;5;" + VFP.LEFT(header_text, 32));
            strBuilder.AppendLine("21;3;" + VFP.LEFT("Ospatar " + ospatar, 42));
            strBuilder.AppendLine("21;3;" + AddToRight("Comanda " + comanda, denumireMasa, 42));
            strBuilder.AppendLine("21;3;" + VFP.PADR("-", 42, '-'));
            string denumire;
            string pret;
            string cantitate;
            string total;
            foreach (var articol in Articole)
            {
                denumire = articol.Denumire.Trim();
                pret = articol.PretTVA.ToString("N2", ni);
                cantitate = articol.Cantitate.ToString("N3", ni);
                total = articol.Total.ToString("N2", ni);
                strBuilder.AppendLine("21;3;" + VFP.LEFT(denumire, 42));
                // Shows quantity times price on the left and the line total right-aligned, for
                // example "2.000 x 5.50" with "11.00".
                strBuilder.AppendLine("21;3;" + AddToRight(cantitate + " x " + pret, total, 42));
            }
            strBuilder.AppendLine("21;3;" + VFP.PADR("-", 42, '-'));
            // The total uses line type 4 and fits it in 32 columns instead of 42.
            strBuilder.AppendLine("21;4;" + AddToRight("TOTAL ",TotalBon.ToString("N2",ni).Trim(), 32));
            // A blank line separates the total from the footer only when a footer exists.
            if(footer_text.Length > 0)
                strBuilder.AppendLine("21;3");
            // The footer is split on CRLF and empty lines are dropped. Each remaining line is
            // wrapped at 40 characters, the same way as in TiparesteComanda.
            string[] liniiFooter = footer_text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string tmpStr;
            foreach(var linieFooter in liniiFooter)
            {
                tmpStr = linieFooter;
                while (tmpStr.Length > 40)
                {
                    strBuilder.AppendLine("21;3;" + VFP.LEFT(tmpStr, 40));
                    tmpStr = tmpStr.Remove(0, 40);
                }
                if (tmpStr.Length > 0)
                    strBuilder.AppendLine("21;3;" + VFP.LEFT( tmpStr, 40));
            }
            
            return SendToPrinter(strBuilder.ToString(), "online_nota");
        }
        public override TaskResult TiparesteRaportX()
        {
            // The X report is the single command "30".
            return SendToPrinter("30", "online_RaportX");
        }
        public override TaskResult TiparesteRaportZ()
        {
            // The Z report is the single command "15".
            return SendToPrinter("15", "online_RaportZ");
        }
        public override ControlLibrary2015.TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            StringBuilder strBuilder = new StringBuilder();
            var ni = new System.Globalization.NumberFormatInfo();
            ni.NumberGroupSeparator = string.Empty;
            ni.NumberDecimalSeparator = ".";
            // Cash in is "25;2" with the amount in hundredths (cut to 9 digits) and the
            // explanation (cut to 32 characters).
            strBuilder.AppendLine("25;2;" + VFP.LEFT((suma * 100).ToString("N0", ni), 9) + ";" + VFP.LEFT(explicatie, 32));
            return SendToPrinter(strBuilder.ToString(), "online_CashIn");

        }
        public override ControlLibrary2015.TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            StringBuilder strBuilder = new StringBuilder();
            var ni = new System.Globalization.NumberFormatInfo();
            ni.NumberGroupSeparator = string.Empty;
            ni.NumberDecimalSeparator = ".";
            // Cash out is the same layout with subtype 1.
            strBuilder.AppendLine("25;1;" + VFP.LEFT((suma * 100).ToString("N0", ni), 9) + ";" + VFP.LEFT(explicatie, 32));
            return SendToPrinter(strBuilder.ToString(), "online_CashOut");

        }
        /// <summary>
        /// Writes the commands to a fixed file in the application folder and copies it into the
        /// Cale folder. Any exception comes back as a failed TaskResult carrying the error text.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi, string fileNameMask)
        {
            try
            {
                string fileName = System.Windows.Forms.Application.StartupPath + "\\xkubedrv.txt";
                // This file is overwritten on every call; only the copy in Cale keeps each
                // operation.
                System.IO.File.WriteAllText(fileName, comenzi);

                string fileNameDst = System.IO.Path.GetFullPath(this.Cale) + "\\";
                // The mask plus the time down to milliseconds names the copy, for example
                // online_bon_14_05_09_123.txt.
                string fileNameBase = fileNameDst + fileNameMask + "_" + DateTime.Now.ToString("HH_mm_ss_fff");
                string fileNameFinal = fileNameBase + ".txt";
                // If that name already exists, _1, _2 and so on are appended until a free name is
                // found, so an earlier copy is never replaced.
                for (int i = 1; System.IO.File.Exists(fileNameFinal); i++) fileNameFinal = fileNameBase + "_" + i + ".txt";
                System.IO.File.Copy(fileName, fileNameFinal, true);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }
        /// <summary>
        /// Left-aligns original and right-aligns text in a field of totalLength characters, filling
        /// the gap with spaces.
        /// </summary>
        private string AddToRight(string original, string text, int totalLength)
        {
            // An original that fills the whole width wins, and text is dropped.
            if (original.Length >= totalLength)
            {
                return VFP.LEFT(original, totalLength);
            }
            if (original.Length + text.Length > totalLength)
            {
                // Text is cut to whatever width original leaves free.
                text = VFP.LEFT(text, totalLength - original.Length);
            }
            // "Comanda 12" (10 characters) and " Masa 5" (7 characters) in 42 columns get 25
            // spaces between them. The outer LEFT caps the result at totalLength.
            return VFP.LEFT(original + VFP.PADR(" ", totalLength - original.Length - text.Length, ' ') + text, totalLength);
        }
    }

}
