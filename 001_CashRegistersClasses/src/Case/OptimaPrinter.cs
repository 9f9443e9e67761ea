/*
 * Drives OPTIMA fiscal printers by building semicolon-separated command text and passing it to the
 * printer driver through files. The model in CodModel decides the path. Model "1", or any code not
 * in ModeleCasa, goes through TiparesteBonQFDRV and SendToPrinter, which drops a uniquely named
 * file into the Cale folder. Other models go through TiparesteBonOPTIKEY and SendToPrinterOptiKey,
 * which overwrite optima.bon and, outside resident mode, start the program at Cale. A
 * PropertyChanged handler keeps resident mode, payment indices and Z-report support in step with
 * the model, while order and table slips reuse SendToPrinter with 18-character lines.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using ControlLibrary2015;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

namespace CashRegisters.Classes.Case
{
    public class OptimaPrinter : BaseCashRegister
    {
        public OptimaPrinter()
        {
            ClassName = "OptimaPrinter";
            // Setari customizate
            _usePort = false;
            _useNumarCasa = false;

            _useModel = false;

            _useText = true;
            _poateTipariDateNefiscale = true;
            PoateTipariRaportZ = true;

            PoateIntroduceSume = false;
            PoateScoateSume = false;
            _useNumarZecimale = false;

            SupportsRezidentMode = true;
            RezidentMode = true;

            NumarZecimale = 2;

            _useModel = true;
            // CodModel starts at "1", so a new instance follows the CR1020 (QFDRV) path until the
            // model code is changed.
            CodModel = "1";

            Nume = "OPTIMA";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";

            PoateAfisaRest = false;

            // Subscribed only after the defaults above are assigned, so those assignments do not
            // pass through the handler; later CodModel changes do.
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OptimaPrinter_PropertyChanged);

            DriverImplicit = "OPTIKEY";
        }

        void OptimaPrinter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CodModel")
            {
                // An empty code or "1" counts as CR1020; every other code turns resident mode off
                // and disables payment indices and Z reports, so each OPTIKEY receipt starts the
                // driver program in SendToPrinterOptiKey.
                if (CodModel != "" && CodModel != "1")
                {
                    SupportsRezidentMode = true;
                    RezidentMode = false;

                    UseIndiciModalitatiPlata = false;

                    PoateTipariRaportZ = false;
                }
                else // CR 1020
                {
                    UseIndiciModalitatiPlata = true;

                    SupportsRezidentMode = true;
                    RezidentMode = true;

                    PoateTipariRaportZ = true;
                }
            }
        }

        public override void InitModeleCasa()
        {
            ModeleCasa = new List<ModelCasa>();
            // Codes must stay unique, because the model lookups in this class use SingleOrDefault,
            // which throws when two entries share a code.
            ModeleCasa.Add(new ModelCasa("1", "CR1020 - driver QCOMMDRV", 18) { DriverImplicit = "QCOMMDRV" });
            ModeleCasa.Add(new ModelCasa("2", "CR300", 12));
            ModeleCasa.Add(new ModelCasa("3", "CR38T", 24));
            ModeleCasa.Add(new ModelCasa("4", "CR500", 12));
            ModeleCasa.Add(new ModelCasa("5", "CR655", 24));
            ModeleCasa.Add(new ModelCasa("6", "CR715", 24));
        }

        public override void InitModalitatiPlata()
        {
            IndiciPlata = new List<string>();
            // Offers payment indices 1 to 20.
            for (int i = 1; i <= 20; i++)
                IndiciPlata.Add(i.ToString());

            BindingListModalitatiPlata = new System.ComponentModel.BindingList<ModalitatePlata>();

            // Payment names map to printer indices; CARD is 3 and CEC is 2, so the indices do not
            // follow the list order.
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "4", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "2", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        public override void InitCoteTva()
        {
            // Runs first, ahead of the use of TvaMare below.
            base.InitCoteTva();

            // Six indices are offered but only four rates are mapped; a rate with no entry here is
            // sent as index "0" by the receipt builders.
            IndiciTVA = new List<string>();
            IndiciTVA.Add("1");
            IndiciTVA.Add("2");
            IndiciTVA.Add("3");
            IndiciTVA.Add("4");
            IndiciTVA.Add("5");
            IndiciTVA.Add("6");

            BindingListCoteTVA = new System.ComponentModel.BindingList<CotaTVA>();
            BindingListCoteTVA.Add(new CotaTVA(TvaMare, "1"));
            // The 9% rate uses index 2, 5% uses 4 and 0% uses 3.
            BindingListCoteTVA.Add(new CotaTVA(9, "2"));
            BindingListCoteTVA.Add(new CotaTVA(5, "4"));
            BindingListCoteTVA.Add(new CotaTVA(0, "3"));
        }

        /// <summary>
        /// Indica daca driverul poate tipari date nefiscale
        /// </summary>
        public override bool PoateTipariDateNefiscale
        {
            get
            {
                // When CodModel matches no entry, a model with code "1" is used, so an unknown
                // code counts as CR1020; non-fiscal printing is allowed only for that model and
                // only if the base also allows it.
                var model = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa("1", "CR1020", 18)).SingleOrDefault();
                return model.CodModel == "1" && base.PoateTipariDateNefiscale;
            }
        }

        protected override TaskResult TiparesteBonInternal()
        {
            // Same fallback: an empty or unknown model code takes the QFDRV path.
            var model = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa("1", "CR1020", 18)).SingleOrDefault();
            if (model.CodModel == "1")
                return TiparesteBonQFDRV();
            else
                return TiparesteBonOPTIKEY();
        }

        /// <summary>
        /// Builds the QFDRV command list in this order: a dash line, sale lines, a dash line, the
        /// discount, the client block, footer lines and payment lines; it then writes the list
        /// through SendToPrinter. Amounts are integers with '.' as separator and no grouping.
        /// </summary>
        public TaskResult TiparesteBonQFDRV()
        {
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = "";
            numberFormat.NumberDecimalSeparator = ".";
            // Operatiuni
            StringBuilder str = new StringBuilder();
            str.AppendLine("2;" + VFP.PADR("-", 18, '-'));
            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                // Rows named ADAOS, rows starting with DISCOUNT and rows with negative quantity
                // are left out; the discount reaches the printer only as the single total line
                // below.
                if (denumire != "ADAOS" && !denumire.StartsWith("DISCOUNT") && articol.Cantitate >= 0)
                {
                    // The price is in hundredths, so 12.50 becomes "1250". The quantity is
                    // multiplied by 100000, so 2 becomes "200000", cut to 9 characters.
                    string pretTVA = (articol.PretTVA * 100).ToString("N0", numberFormat);
                    string cantitate = (articol.Cantitate * 100 * 1000).ToString("N0", numberFormat);
                    // A VAT rate not found in BindingListCoteTVA falls back to index "0".
                    string tva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                    str.AppendLine("1;" + VFP.LEFT(denumire, 18) + ";1;" + tva + ";" + VFP.LEFT(pretTVA, 11) + ";" + VFP.LEFT(cantitate, 9));
                }
            }
            str.AppendLine("2;" + VFP.PADR("-", 18, '-'));
            // Discount
            if (TotalDiscountIncludingStorno != 0)
            {
                // The sign is dropped with Math.Abs and the value is sent in hundredths, e.g.
                // -3.50 becomes "350".
                str.AppendLine("7;1;1;1;0;" + VFP.LEFT((Math.Abs(TotalDiscountIncludingStorno) * 100).ToString("N0", numberFormat), 9) + ";1");
            }

            // The client name and fiscal code print only when text is enabled and
            // Functions.IsCFValid accepts the code.
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                str.AppendLine("2;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 18));
                str.AppendLine("2;CUI: " + Client.CodFiscal.Trim().ToUpper());
                str.AppendLine("2;" + VFP.PADR("-", 18, '-'));
            }

            if (Text != string.Empty)
            {
                // Footer text is padded with spaces to 42 characters.
                str.AppendLine("12;3;" + VFP.PADR(Text.Trim(), 42, ' '));
            }
            if (AfiseazaOperatorPeBon)
            {
                str.AppendLine("12;3;" + VFP.PADR("Operator:" + Operator, 42, ' '));
            }
            if (AfiseazaComandaPeBon)
            {
                str.AppendLine("12;3;" + VFP.PADR("Comanda:" + Comanda, 42, ' '));
            }

            decimal restDeIncasat = 0;
            // Zero and negative amounts are skipped. Methods with AcceptaRest false come first;
            // within each group names sort alphabetically, with NUMERAR keyed as "ZZZZZZZZZZZ" so
            // it comes last in its group.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == "NUMERAR") ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // Stops once the amounts already written reach TotalBon; if the first sorted
                // payment alone equals TotalBon, no later payment line is written.
                if (restDeIncasat >= TotalBon)
                {
                    break;
                }

                str.AppendLine("5;" + VFP.LEFT((incasare.Suma * 100).ToString("N0", numberFormat), 11) + ";" + incasare.MetodaIncasare.Indice + ";1;0");
                restDeIncasat += incasare.Suma;
            }

            return SendToPrinter(str.ToString(), "online_bon");
        }

        /// <summary>
        /// Builds the OPTIKEY command list and passes it to SendToPrinterOptiKey. With model "1" or
        /// an unknown code, it returns an error result without writing anything. Amounts use ',' as
        /// decimal separator.
        /// </summary>
        public TaskResult TiparesteBonOPTIKEY()
        {
            var model = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa("1", "CR1020", 18)).SingleOrDefault();
            if (model.CodModel == "1")
                return new TaskResult("A aparut o eroare la tiparirea bonului fiscal! " +
                    "Luati legatura cu furnizorul programului.");

            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = "";
            numberFormat.NumberDecimalSeparator = ",";

            // Operatiuni
            StringBuilder str = new StringBuilder();

            // Start Ticket
            str.AppendLine("1;");
            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                if (denumire != "ADAOS" && !denumire.StartsWith("DISCOUNT") && articol.Cantitate >= 0)
                {
                    string pretTVA = (articol.PretTVA * 100).ToString("N0", numberFormat);
                    // The quantity is sent with two decimals, so 1.5 becomes "1,50". Names are cut
                    // to the model's MaxPluName.
                    string cantitate = (articol.Cantitate).ToString("N2", numberFormat);
                    string tva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                    str.AppendLine("S;" + VFP.LEFT(denumire, model.MaxPluName) + ";" + VFP.LEFT(pretTVA, 8) + ";" + VFP.LEFT(cantitate, 8) + ";" + tva + ";");
                }
            }
            // The discount is sent as a percentage of TotalBon - TotalDiscountIncludingStorno. For
            // example, -10 and TotalBon 90 give 10*100/(90+10) = "10,00". Replace removes any
            // spaces.
            string formatedDiscount = TotalDiscountIncludingStorno != 0 ? (Math.Abs(TotalDiscountIncludingStorno) * 100 / (TotalBon - TotalDiscountIncludingStorno)).ToString("N2", numberFormat).Replace(" ", "") : string.Empty;
            // Discount
            if (TotalDiscountIncludingStorno != 0)
            {
                str.AppendLine("K;SUBTOTAL;" + formatedDiscount + ";-%" + ";;;;;;");
            }
            // Client - selected values
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                str.AppendLine("D;" + VFP.LEFT("*************************************************************", model.MaxPluName) + ";100;1,00;3;");
                if (Client.Denumire.Trim() != string.Empty)
                {
                    str.AppendLine("D;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), model.MaxPluName) + ";100;1,00;3;");
                }
                // On models with MaxPluName up to 12, the fiscal code gets its own line after a
                // "CUI:" label.
                if (model.MaxPluName <= 12)
                {
                    str.AppendLine("D;CUI:;100;1,00;3;");
                    str.AppendLine("D;" + Client.CodFiscal.Trim().ToUpper() + ";100;1,00;3;");
                }
                else
                {
                    str.AppendLine("D;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";100;1,00;3;");
                }
                str.AppendLine("D;" + VFP.LEFT("*************************************************************", model.MaxPluName) + ";100;1,00;3;");
            }
            // Footer
            if (Text != string.Empty)
            {
                str.AppendLine("D;" + VFP.LEFT(Text.Trim(), model.MaxPluName) + ";100;1,00;3;");
            }
            if (AfiseazaOperatorPeBon)
            {
                str.AppendLine("D;" + VFP.LEFT("Operator:" + Operator, model.MaxPluName) + ";100;1,00;3;");
            }
            if (AfiseazaComandaPeBon)
            {
                str.AppendLine("D;" + VFP.LEFT("Comanda:" + Comanda, model.MaxPluName) + ";100;1,00;3;");
            }

            // Transaction
            string transaction = "T;";
            decimal restDeIncasat = 0;
            List<string> amounts = new List<string>();
            // Same payment order and stop rule as in TiparesteBonQFDRV.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == "NUMERAR") ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (restDeIncasat >= TotalBon)
                {
                    break;
                }
                string method;
                // BONURI, CARD and NUMERAR map to OPTIKEY payment keywords; any other name is sent
                // as it stands.
                switch (incasare.MetodaIncasare.Denumire)
                {
                    case "BONURI": method = "CHARGE"; break;
                    case "CARD": method = "CARD1"; break;
                    case "NUMERAR": method = "CASH"; break;
                    default: method = incasare.MetodaIncasare.Denumire; break;
                }
                amounts.Add(VFP.LEFT((incasare.Suma * 100).ToString("N0", numberFormat), 8) + ";" + method);
                restDeIncasat += incasare.Suma;
            }
            // Missing slots up to six are padded with ";;" each, so two payments add four ";;";
            // six or more payments add none, thanks to Math.Max.
            transaction += String.Join(";", amounts) + ";" + String.Concat(Enumerable.Repeat(";;", Math.Max(6 - amounts.Count, 0)));
            str.AppendLine(transaction);
            return SendToPrinterOptiKey(str.ToString());
        }

        public override TaskResult TiparesteRaportZ()
        {
            // The Z report is the single command "15", written through the same file path as QFDRV
            // receipts.
            return SendToPrinter("15", "online_RaportZ");
        }

        /// <summary>
        /// Builds an order slip 18 characters wide: header, waiter, order number with the table
        /// right-aligned, then each item with its three-decimal quantity right-aligned. The slip is
        /// written through SendToPrinter.
        /// </summary>
        public override TaskResult TiparesteComanda(string ospatar, string masa, string comanda, string header_text, string footer_text)
        {
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = "";
            numberFormat.NumberDecimalSeparator = ".";

            StringBuilder str = new StringBuilder();

            str.AppendLine("21;" + VFP.LEFT(header_text, 18));
            str.AppendLine("21;" + VFP.LEFT("Ospatar " + ospatar, 18));
            str.AppendLine("21;" + AddToRight("Comanda " + comanda, " Masa " + masa, 18));
            str.AppendLine("21;" + VFP.PADR("-", 18, '-'));

            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                string cantitate = articol.Cantitate.ToString("N3", numberFormat);
                // Line breaks in the extra info become spaces so it can be wrapped as one string.
                string infoSuplimentar = articol.InformatiiSuplimentare.Replace('\n', ' ').Replace('\r', ' ').Trim();

                str.AppendLine("21;" + AddToRight(VFP.LEFT(denumire, 11), cantitate, 18));
                // Wraps the extra info into 16-character chunks inside parentheses, e.g. 40
                // characters give chunks of 16, 16 and 8.
                while (infoSuplimentar.Length > 16)
                {
                    str.AppendLine("21;(" + VFP.LEFT(infoSuplimentar, 16) + ")");
                    infoSuplimentar = infoSuplimentar.Remove(0, 16);
                }

                if (infoSuplimentar.Length > 0)
                {
                    str.AppendLine("21;(" + VFP.LEFT(infoSuplimentar, 16) + ")");
                }
            }
            str.AppendLine("21;" + VFP.PADR("-", 18, '-'));

            return SendToPrinter(str.ToString(), "online_comanda");
        }

        /// <summary>
        /// Builds a table bill, 18 characters wide, with the same header as the order slip, two
        /// lines per item, a TOTAL line and the wrapped footer. The bill is written through
        /// SendToPrinter.
        /// </summary>
        public override TaskResult TiparesteNota(string ospatar, string denumireMasa, string comanda, string header_text, string footer_text)
        {
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            numberFormat.NumberGroupSeparator = "";
            numberFormat.NumberDecimalSeparator = ".";

            StringBuilder str = new StringBuilder();

            str.AppendLine("21;" + VFP.LEFT(header_text, 18));
            str.AppendLine("21;" + VFP.LEFT("Ospatar " + ospatar, 18));
            str.AppendLine("21;" + AddToRight("Comanda " + comanda, denumireMasa, 18));
            str.AppendLine("21;" + VFP.PADR("-", 18, '-'));

            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                string pret = articol.PretTVA.ToString("N2", numberFormat);
                string cantitate = articol.Cantitate.ToString("N3", numberFormat);
                string total = articol.Total.ToString("N2", numberFormat);

                str.AppendLine("21;" + VFP.LEFT(denumire, 18));
                // The second line shows quantity x price, with the line total right-aligned.
                str.AppendLine("21;" + AddToRight(cantitate + " x " + pret, total, 18));
            }
            str.AppendLine("21;" + VFP.PADR("-", 18, '-'));
            // The TOTAL line is laid out in a width of 11, not 18.
            str.AppendLine("21;" + AddToRight("TOTAL ", TotalBon.ToString("N2", numberFormat).Trim(), 11));

            if (footer_text.Length > 0)
            {
                // A blank line separates the total from the footer only when footer text exists.
                str.AppendLine("21; ");
            }

            // The footer is split on CRLF, with empty lines dropped; each line is wrapped at 16
            // characters.
            string[] footerLines = footer_text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string footer_line in footerLines)
            {
                string text = footer_line;

                while (text.Length > 16)
                {
                    str.AppendLine("21;" + VFP.LEFT(text, 16));
                    text = text.Remove(0, 16);
                }

                if (text.Length > 0)
                {
                    str.AppendLine("21;" + VFP.LEFT(text, 16));
                }
            }

            return SendToPrinter(str.ToString(), "online_nota");
        }

        private TaskResult SendToPrinter(string comenzi, string fileNameMask)
        {
            try
            {
                // The commands go first to optima.txt in the application folder, which each call
                // overwrites.
                string tempFilePath = Application.StartupPath + "\\optima.txt";
                File.WriteAllText(tempFilePath, comenzi);

                string folder = Path.GetFullPath(Cale);
                folder += "\\";
                // Names carry a time stamp down to milliseconds. If that name already exists, _1,
                // _2 and so on are added until a free name is found, so earlier files are never
                // overwritten.
                string fileNameBase = folder + fileNameMask + "_" + DateTime.Now.ToString("HH_mm_ss_fff");
                string fileNameFinal = fileNameBase + ".txt";
                for (int i = 1; File.Exists(fileNameFinal); i++) fileNameFinal = fileNameBase + "_" + i + ".txt";
                File.Copy(tempFilePath, fileNameFinal, true);
            }
            catch (Exception ex)
            {
                // Any exception is returned as a failed TaskResult with the full error message.
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }

        private TaskResult SendToPrinterOptiKey(string comenzi)
        {
            try
            {
                string data_out_folder;
                // Outside resident mode Cale is the driver program, and optima.bon goes into its
                // folder. In resident mode Cale is the folder itself.
                if (!RezidentMode)
                {
                    data_out_folder = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                }
                else
                {
                    data_out_folder = Path.GetFullPath(Cale) + "\\";
                }
                string tempFilePath = Application.StartupPath + "\\optima.bon";
                File.WriteAllText(tempFilePath, comenzi);
                // optima.bon is overwritten on every receipt.
                File.Copy(tempFilePath, data_out_folder + "optima.bon", true);

                if (!RezidentMode)
                {
                    // The program at Cale is started without arguments, in its own folder, where
                    // it finds optima.bon.
                    ProcessStartInfo proc = new ProcessStartInfo(Path.GetFullPath(Cale), "");
                    proc.UseShellExecute = false;
                    proc.WorkingDirectory = Path.GetFullPath(data_out_folder);

                    Process.Start(proc);
                }
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }

        /// <summary>
        /// Lays out original on the left and text on the right, filled with spaces between, within
        /// totalLength. If original already fills the width, text is dropped; otherwise text is cut
        /// to the room left. For example, "Comanda 5" (9) and " Masa 3" (7) in 18 get 2 spaces
        /// between.
        /// </summary>
        private string AddToRight(string original, string text, int totalLength)
        {
            if (original.Length >= totalLength)
            {
                return VFP.LEFT(original, totalLength);
            }
            if (original.Length + text.Length > totalLength)
            {
                text = VFP.LEFT(text, totalLength - original.Length);
            }
            return VFP.LEFT(original + VFP.PADR(" ", totalLength - original.Length - text.Length, ' ') + text, totalLength);
        }
    }
}
