/*
 * Builds command text for Incotex fiscal printers and passes it on through files: each print
 * operation assembles driver-specific lines in a StringBuilder, and SendToPrinter writes them to
 * the application folder and copies them into the folder in Cale. The model code CodModel selects
 * the payment, VAT and unit-of-measure tables, and the Driver value picks the receipt layout, so
 * the printer indices on a receipt come from whichever model's tables are loaded. When
 * InternalDriver is set, receipts, cash in and out, and X and Z reports go to it instead of the
 * file path. The SuccesM7 receipt path also checks an error file through
 * GetAnswerFromDriverSuccesM7 after the copy.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    public class IncotexPrinter : BaseCashRegister
    {
        /// <summary>
        /// Sets the default model to 180F with FPDriver as its driver, resident mode on and file
        /// mode off; cash in and cash out start disabled and are switched on only when the model
        /// changes to a Succes variant through the PropertyChanged handler.
        /// </summary>
        public IncotexPrinter()
            : base()
        {
            this.ClassName = "IncotexPrinter";
            CodModel = "180F";
            Nume = "INCOTEX";
            this._usePort = false;
            this._useNumarCasa = false;
            this._useModel = false;
            this._useText = true;
            this._poateTipariDateNefiscale = true;
            this.PoateTipariRaportZ = true;

            this.PoateIntroduceSume = false;
            this.PoateScoateSume = false;
            // _useModel is assigned false earlier and true here; the later assignment is the value
            // that holds after construction.
            _useModel = true;
            this.AddTimeStampToFile = true;
            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            // The handler is attached after the constructor's own CodModel assignment, so that
            // first assignment does not reach it; only later model changes rebuild the tables
            // through it.
            PropertyChanged += IncotexPrinter_PropertyChanged;
            this.SupportsFileMode = false;
            this.SupportsRezidentMode = true;
            this.RezidentMode = true;
            this.DriverImplicit = "FPDriver";
        }
        /// <summary>
        /// Re-applies model capabilities when CodModel changes. Only 180F rebuilds units of
        /// measure; for SuccesM and SuccesM7 the units list is left as it was, and any other code
        /// makes no change. VAT tables are not rebuilt here.
        /// </summary>
        private void IncotexPrinter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CodModel))
            {
                switch (CodModel)
                {
                    case "180F":
                        _useText = true;
                        this.UseIndiciUnitatiMasura = false;
                        this.PoateIntroduceSume = false;
                        this.PoateScoateSume = false;
                        this.PoateTipariRaportX = true;
                        this.InitModalitatiPlata();
                        this.InitUnitatiMasura();
                        break;
                    case "SuccesM":
                    case "SuccesM7":
                        _useText = true;
                        this.PoateIntroduceSume = true;
                        this.PoateScoateSume = true;
                        this.PoateTipariRaportX = true;
                        this.InitModalitatiPlata();
                        break;
                }
            }
        }
        /// <summary>
        /// Starts from the base lists, then adds model-specific entries. For 180F nothing is added.
        /// For Succes models the index list gets 1 through 19, because the loop stops before 20,
        /// while only indices 1 to 10 are bound to named units, from "fara" at 1 to "buc" at 10.
        /// </summary>
        public override void InitUnitatiMasura()
        {
            base.InitUnitatiMasura();

            switch (CodModel)
            {
                case "180F":
                    return;
                case "SuccesM":
                case "SuccesM7":
                    for (int i = 1; i < 20; i++)
                        this.IndiciUnitatiMasura.Add(i.ToString());
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("fara", "1"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("kg", "2"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("g", "3"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("m", "4"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("m2", "5"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("m3", "6"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("L", "7"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("t", "8"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("kwh", "9"));
                    this.BindingListUnitatiMasura.Add(new UnitateMasura("buc", "10"));
                    break;
            }
        }
        /// <summary>
        /// Both lists are replaced, not cleared, so anything bound to the old instances stays
        /// attached to the old lists. Payment indices run 1 to 20. The printer index for a named
        /// method differs by model: CARD is 2 on 180F and SuccesM7 but 3 on SuccesM, and CEC is 4,
        /// 2 and 3 respectively. NUMERAR and the modern-methods entry stay at 1 and 5, and only
        /// these two get true as the third argument. Unknown codes defer to the base
        /// implementation.
        /// </summary>
        public override void InitModalitatiPlata()
        {
            this.IndiciPlata = new List<string>();
            this.BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            for (int i = 1; i <= 20; i++)
                this.IndiciPlata.Add(i.ToString());

            switch (CodModel)
            {
                case "180F":
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "2", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "3", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "4", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true));
                    break;
                case "SuccesM":
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "4", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "2", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true));
                    break;
                case "SuccesM7":
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "2", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "4", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "3", false));
                    this.BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true));
                    break;
                default:
                    base.InitModalitatiPlata();
                    break;
            }
        }
        /// <summary>
        /// An empty model code is replaced by 180F before the table is built. VAT indices 1 to 8
        /// are offered. The standard rate TvaMare and the 9, 5 and 0 rates map to printer indices
        /// 1, 2, 4 and 3 on 180F, and to 3, 4, 2 and 1 on both Succes models. An unknown code
        /// leaves the VAT list empty, and every article then falls back to index "0" in the receipt
        /// builders.
        /// </summary>
        public override void InitCoteTva()
        {
            base.InitCoteTva();
            this.IndiciTVA = new List<string>();
            if (this.CodModel == "")
                this.CodModel = "180F";
            for (int i = 1; i <= 8; i++)
                this.IndiciTVA.Add(i.ToString());

            this.BindingListCoteTVA = new BindingList<CotaTVA>();
            switch (this.CodModel)
            {
                case "180F":
                    this.BindingListCoteTVA.Add(new CotaTVA(this.TvaMare, "1"));
                    this.BindingListCoteTVA.Add(new CotaTVA(9, "2"));
                    this.BindingListCoteTVA.Add(new CotaTVA(5, "4"));
                    this.BindingListCoteTVA.Add(new CotaTVA(0, "3"));
                    break;
                case "SuccesM":
                case "SuccesM7":
                    this.BindingListCoteTVA.Add(new CotaTVA(this.TvaMare, "3"));
                    this.BindingListCoteTVA.Add(new CotaTVA(9, "4"));
                    this.BindingListCoteTVA.Add(new CotaTVA(5, "2"));
                    this.BindingListCoteTVA.Add(new CotaTVA(0, "1"));
                    break;
            }
        }
        /// <summary>
        /// Each model carries its default driver name. SuccesM7 also lists FiscalNet, which
        /// TiparesteBonInternal does not route to a file builder, so without an InternalDriver that
        /// choice yields the not-implemented result.
        /// </summary>
        public override void InitModeleCasa()
        {
            this.ModeleCasa = new List<ModelCasa>();
            this.ModeleCasa.Add(new ModelCasa("180F", "Incotex 180F", -1) { DriverImplicit = "FPDriver" });
            ModeleCasa.Add(new ModelCasa("SuccesM", "Incotex SuccesM", -1) { DriverImplicit = "SuccesDRV" });
            ModeleCasa.Add(
                new ModelCasa("SuccesM7", "Incotex SuccesM7", -1)
                {
                    DriverImplicit = "SuccesM7DRV",
                    DriverList = new List<string>() { "SuccesM7DRV", "FiscalNet" }
                });
        }
        /// <summary>
        /// Routing is by Driver, not CodModel. For example, model SuccesM7 with Driver "SuccesDRV"
        /// prints the SuccesM layout, using the VAT indices built for SuccesM7.
        /// </summary>
        protected override TaskResult TiparesteBonInternal()
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteBonFiscal();
            switch (this.Driver)
            {
                case "FPDriver":
                    return TiparesteBon_180F();
                case "SuccesDRV":
                    return TiparesteBon_SuccesM();
                case "SuccesM7DRV":
                    return TiparesteBon_SuccesM7();
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }

        /// <summary>
        /// Writes the 180F text protocol: one R_TRP line per sale article, a subtotal line, payment
        /// lines and free text lines, all sent as file "incotex". Amounts use a fixed format with
        /// dot decimals and no grouping, so 1234.5 becomes "1234.50" whatever the machine culture.
        /// </summary>
        private TaskResult TiparesteBon_180F()
        {
            NumberFormatInfo nfi = new NumberFormatInfo
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = "."
            };
            StringBuilder comenziDriver = new StringBuilder();
            foreach (Articol articol in this.Articole)
            {
                string denArticol = articol.Denumire.Trim();
                // Markup and discount articles are left out of the item list, and negative
                // quantities are skipped as well; reductions reach the printer only as the single
                // amount from TotalDiscountIncludingStorno below.
                if (denArticol == "ADAOS" || denArticol.StartsWith("DISCOUNT"))
                    continue;
                if (articol.Cantitate < 0m)
                    continue;
                string pretStr = articol.PretTVA.ToString("N2", nfi);
                string cantitate = articol.Cantitate.ToString("N3", nfi);
                // Picks the printer VAT index whose rate equals the article's rate. With no match,
                // DefaultIfEmpty supplies a CotaTVA with index "0", so the line is still written.
                // If two entries share a rate, the first in list order wins.
                string index = (this.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0"))).First().Indice;
                // Example: name "Paine", quantity 2, unit "buc", price 3.5 and a rate mapped to 1
                // give R_TRP "Paine"2.000buc*3.50V1. Quantity, unit and price are cut to 8, 5 and
                // 9 characters.
                comenziDriver.AppendLine("R_TRP \"" + denArticol + "\"" + VFP.LEFT(cantitate, 8) + VFP.LEFT(articol.UnitateMasura, 5) + "*" + VFP.LEFT(pretStr, 9) + "V" + index);
            }
            // A non-zero discount switches the subtotal command to the PD form, followed by an
            // R_DMA line carrying the absolute value with a leading minus, so a discount of either
            // sign is sent as a reduction.
            if (this.TotalDiscountIncludingStorno != 0.0M)
            {
                comenziDriver.AppendLine("R_STT PD");
                comenziDriver.AppendLine("R_DMA -" + VFP.LEFT(Math.Abs(this.TotalDiscountIncludingStorno).ToString("N2", nfi), 9) + ";1");
            }
            else
            {
                comenziDriver.AppendLine("R_STT P");
            }
            // semn adds up the amounts already written, so payment lines stop once the receipt
            // total is covered.
            decimal semn = 0.0M;
            // Only positive amounts are sent. Methods whose AcceptaRest is false come first, then
            // entries are sorted by name within each group, with NUMERAR given a key of Z letters
            // so it normally sorts last. Example: total 100 with CARD 60 and NUMERAR 50: CARD is
            // written first and semn becomes 60, then NUMERAR is written and semn reaches 110; any
            // later entry would be dropped by the break.
            foreach (IncasareCasaMarcat incasare in this.Incasari.Where(a => a.Suma > 0.0M)
                .OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (semn >= this.TotalBon)
                    break;
                // Cash is sent without an amount when change is not shown or the bill is fully
                // paid; otherwise the amount is given explicitly, for example R_PM1 50.00.
                if (incasare.MetodaIncasare.Denumire == "NUMERAR"
                    && (!this.AfiseazaRest || this.AchitatIntegral))
                    comenziDriver.AppendLine("R_PM" + incasare.MetodaIncasare.Indice);
                else
                    comenziDriver.AppendLine("R_PM" + incasare.MetodaIncasare.Indice + " " + VFP.LEFT(incasare.Suma.ToString("N2", nfi), 9));
                semn += incasare.Suma;
            }
            // The client block is printed only when text is enabled, a client is set and its
            // fiscal code passes IsCFValid. The star rows and the client name are cut to 20
            // characters, while the CUI line is not cut.
            if (this.UseText && this.Client != null && Functions.IsCFValid(this.Client.CodFiscal))
            {
                comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT("******************************************", 20) + "\"");
                if (this.Client.Denumire.Trim() != string.Empty)
                    comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(this.Client.Denumire.Trim().ToUpper(), 20) + "\"");
                comenziDriver.AppendLine("R_TXT\"CUI: " + this.Client.CodFiscal.Trim().ToUpper() + "\"");
                comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT("******************************************", 20) + "\"");
            }
            // Free text, operator and order values have line breaks replaced by spaces, so each
            // stays on a single command line of the file.
            if (this.Text != string.Empty)
                comenziDriver.AppendLine("R_TXT\"" + this.Text.Trim().Replace(Environment.NewLine, " ") + "\"");
            if (this.AfiseazaOperatorPeBon)
                comenziDriver.AppendLine("R_TXT\"Operator:" + this.Operator.Replace(Environment.NewLine, " ") + "\"");
            if (this.AfiseazaComandaPeBon)
                comenziDriver.AppendLine("R_TXT\"Comanda:" + this.Comanda.Replace(Environment.NewLine, " ") + "\"");

            // Because the name is fixed, every 180F receipt overwrites the previous incotex.txt
            // both locally and in the driver folder.
            return this.SendToPrinter(comenziDriver.ToString(), "incotex");
        }
        /// <summary>
        /// Prints a non-fiscal order ticket as R_TXT lines only, with a 28-character body width.
        /// Header and waiter lines are cut to 30, while order and table values are not cut.
        /// footer_text is not used here, and InternalDriver is not consulted, so these lines always
        /// go through files.
        /// </summary>
        public override TaskResult TiparesteComanda(string ospatar, string masa, string comanda, string header_text, string footer_text)
        {
            NumberFormatInfo nfi = new NumberFormatInfo
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = "."
            };
            StringBuilder comenziDriver = new StringBuilder();
            comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(header_text, 30) + "\"");
            comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT("Ospatar " + ospatar, 30) + "\"");
            comenziDriver.AppendLine("R_TXT\"Comanda " + comanda + "\"");
            comenziDriver.AppendLine("R_TXT\"Masa " + masa + "\"");
            comenziDriver.AppendLine("R_TXT\"" + VFP.PADR("-", 28, '-') + "\"");
            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                // Quantity is formatted to three decimals and cut to 9 characters, then set at the
                // right edge of a 28-character line after a name cut to 19. For example, "Cafea"
                // and "2.000" give "Cafea", 18 spaces and "2.000".
                string cant = VFP.LEFT(articol.Cantitate.ToString("N3", nfi), 9);
                string info = articol.InformatiiSuplimentare.Replace('\n', ' ').Replace('\r', ' ').Trim();
                string y = AddToRight(VFP.LEFT(denumire, 19), cant, 28);
                comenziDriver.AppendLine("R_TXT\"" + y + "\"");
                // Extra information is split into 26-character pieces wrapped in parentheses, so
                // each printed row is 28 wide. Example: 60 characters give two rows of 26 and a
                // final row of 8.
                while (info.Length > 28)
                {
                    comenziDriver.AppendLine("R_TXT\"(" + VFP.LEFT(info, 26) + ")\"");
                    info = info.Remove(0, 26);
                }
                if (info.Length > 0)
                    comenziDriver.AppendLine("R_TXT\"(" + VFP.LEFT(info, 26) + ")\"");
            }
            comenziDriver.AppendLine("R_TXT\"" + VFP.PADR("-", 28, '-') + "\"");
            // The time of day down to milliseconds in the name keeps successive tickets from
            // overwriting each other's file.
            return SendToPrinter(comenziDriver.ToString(), "comanda_" + DateTime.Now.ToString("HHmmssfff"));
        }
        /// <summary>
        /// Prints a guest bill as text: header, waiter, order and table lines, then two lines per
        /// article, a TOTAL line and the footer wrapped at 26 characters. Unlike TiparesteComanda,
        /// the header is cut to 28 here.
        /// </summary>
        public override TaskResult TiparesteNota(string ospatar, string denumireMasa, string comanda, string header_text, string footer_text)
        {
            NumberFormatInfo nfi = new NumberFormatInfo
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = "."
            };
            StringBuilder comenziDriver = new StringBuilder();
            comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(header_text, 28) + "\"");
            comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT("Ospatar " + ospatar, 28) + "\"");
            comenziDriver.AppendLine("R_TXT\"Comanda " + comanda + "\"");
            comenziDriver.AppendLine("R_TXT\"Masa " + VFP.LEFT(denumireMasa, 28) + "\"");
            comenziDriver.AppendLine("R_TXT\"" + VFP.PADR("-", 28, '-') + "\"");
            foreach (Articol articol in Articole)
            {
                string denumire = articol.Denumire.Trim();
                string pret = articol.PretTVA.ToString("N2", nfi);

                string cant = articol.Cantitate.ToString("N3", nfi);
                string val = articol.Total.ToString("N2", nfi);

                // Each article takes a name line cut to 28, then a line such as "2.000 x 3.50"
                // with the line total, for example 7.00, right-aligned in 28 columns.
                comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(denumire, 28) + "\"");
                comenziDriver.AppendLine("R_TXT\"" + AddToRight(cant + " x " + pret, val, 28) + "\"");
            }
            comenziDriver.AppendLine("R_TXT\"" + VFP.PADR("-", 28, '-') + "\"");
            comenziDriver.AppendLine("R_TXT\"" + AddToRight("TOTAL ", TotalBon.ToString("N2", nfi).Trim(), 28) + "\"");
            // A blank line separates the total from the footer only when some footer text exists,
            // and empty footer lines are dropped by the split.
            if (footer_text.Length > 0)
                comenziDriver.AppendLine("R_TXT\"\"");
            foreach (string line in footer_text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                string info = line;
                while (info.Length > 28)
                {
                    comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(info, 26) + "\"");
                    info = info.Remove(0, 26);
                }
                if (info.Length > 0)
                    comenziDriver.AppendLine("R_TXT\"" + VFP.LEFT(info, 26) + "\"");
            }
            return this.SendToPrinter(comenziDriver.ToString(), "nota_" + DateTime.Now.ToString("HHmmssfff"));
        }

        /// <summary>
        /// Cash in is available only on Succes models; 180F and unknown codes get the
        /// not-implemented result. The amount is sent in hundredths without decimals, so 12.34
        /// becomes 1234, cut to 9 characters, and the note is cut to 32. This uses command 25 with
        /// second field 2, while ScoateSuma uses 1.
        /// </summary>
        public override TaskResult IntroduSuma(Decimal suma, string explicatie)
        {
            if (InternalDriver != null)
                return InternalDriver.IntroduSuma(suma, explicatie);
            switch (CodModel)
            {
                case "180F":
                    return new TaskResult("Operatia nu a fost implementata.");
                case "SuccesM":
                case "SuccesM7":
                    StringBuilder comenzi = new StringBuilder();
                    NumberFormatInfo numberFormatInfo1 = new NumberFormatInfo();
                    numberFormatInfo1.NumberGroupSeparator = "";
                    numberFormatInfo1.NumberDecimalSeparator = ".";
                    NumberFormatInfo nfi = numberFormatInfo1;
                    comenzi.AppendLine("25;2;" + VFP.LEFT((suma * 100M).ToString("N0", nfi), 9) + ";" + VFP.LEFT(explicatie, 32) + ";1");
                    return SendToPrinter(comenzi.ToString(), "online_CashIn");
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }
        /// <summary>
        /// Mirrors IntroduSuma with second field 1 and file online_CashOut, and likewise dispatches
        /// on CodModel rather than Driver.
        /// </summary>
        public override TaskResult ScoateSuma(Decimal suma, string explicatie)
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.ScoateSuma(suma, explicatie);
            switch (this.CodModel)
            {
                case "180F":
                    return new TaskResult("Operatia nu a fost implementata.");
                case "SuccesM":
                case "SuccesM7":
                    StringBuilder comenzi = new StringBuilder();
                    NumberFormatInfo numberFormatInfo1 = new NumberFormatInfo();
                    numberFormatInfo1.NumberGroupSeparator = "";
                    numberFormatInfo1.NumberDecimalSeparator = ".";
                    NumberFormatInfo nfi = numberFormatInfo1;
                    comenzi.AppendLine("25;1;" + VFP.LEFT((suma * 100M).ToString("N0", nfi), 9) + ";" + VFP.LEFT(explicatie, 32) + ";1");
                    return this.SendToPrinter(comenzi.ToString(), "online_CashOut");
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }
        /// <summary>
        /// Only Succes models print this report through files, as the single command 30 in file
        /// online_x; 180F returns the not-implemented result.
        /// </summary>
        public override TaskResult TiparesteRaportX()
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteRaportX();
            switch (this.CodModel)
            {
                case "180F":
                    return new TaskResult("Operatia nu a fost implementata.");
                case "SuccesM":
                case "SuccesM7":
                    return this.SendToPrinter("30", "online_x");
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }
        /// <summary>
        /// 180F sends C_DYZ and Succes models send 15. Each command is the whole file content, with
        /// no trailing line break.
        /// </summary>
        public override TaskResult TiparesteRaportZ()
        {
            if (this.InternalDriver != null)
                return this.InternalDriver.TiparesteRaportZ();
            switch (this.CodModel)
            {
                case "180F":
                    return this.SendToPrinter("C_DYZ", "raport_z");
                case "SuccesM":
                case "SuccesM7":
                    return this.SendToPrinter("15", "online_z");
                default:
                    return new TaskResult("Operatia nu a fost implementata.");
            }
        }
        /// <summary>
        /// Left-aligns original and right-aligns text in a field of totalLength. If original
        /// already fills the field, text is dropped; if the two do not fit together, text is cut to
        /// the space left. Example: "TOTAL " and "45.00" in 28 columns give 17 spaces between them.
        /// </summary>
        private string AddToRight(string original, string text, int totalLength)
        {
            if (original.Length >= totalLength)
                return VFP.LEFT(original, totalLength);
            if (original.Length + text.Length > totalLength)
                text = VFP.LEFT(text, totalLength - original.Length);
            return VFP.LEFT(original + VFP.PADR(" ", totalLength - original.Length - text.Length, ' ') + text, totalLength);
        }
        private TaskResult TiparesteBon_SuccesM()
        {
            StringBuilder comenziDriver = new StringBuilder();
            NumberFormatInfo nfi = new NumberFormatInfo
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = ".",
                CurrencyGroupSeparator = "",
                CurrencyDecimalSeparator = "."
            };
            string lineExtra = "";
            if (this.Client != null && Functions.IsCFValid(this.Client.CodFiscal))
            {
                comenziDriver.AppendLine("40;" + VFP.LEFT(Client.Denumire, 28) + ";" + Client.CodFiscal + ";" + VFP.LEFT(Client.Adresa, 28));
                // With a valid client, the opening line gains the ";I" field, so the client line
                // and that field are always written together.
                lineExtra = ";I";
            }
            comenziDriver.AppendLine("0;1;0;1" + lineExtra);
            foreach (Articol articol in Articole)
            {
                // The name is cut to 28 before the ADAOS and DISCOUNT tests, so the tests see the
                // cut name.
                string j = VFP.LEFT(articol.Denumire.Trim(), 28);
                if (j == "ADAOS" || j.StartsWith("DISCOUNT"))
                    continue;
                if (articol.Cantitate < 0m)
                    continue;
                // Price and quantity go as whole numbers in hundredths and thousandths: 3.50
                // becomes 350 and 2.5 becomes 2500.
                string pret = (articol.PretTVA * 100m).ToString("N0", nfi);
                string cantitate = (articol.Cantitate * 1000m).ToString("N0", nfi);
                string tva = this.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                comenziDriver.AppendLine("1;" + j + ";" + articol.UnitateMasura + ";" + tva + ";" + pret + ";" + cantitate);
            }
            // The separator of 28 dashes is added only after at least one text line, and nothing
            // in this block prints when UseText is false.
            bool linieText = false;
            if (UseText)
            {
                if (this.Text != string.Empty)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT(this.Text.Trim().Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (this.AfiseazaOperatorPeBon)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT("Operator:" + this.Operator.Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (AfiseazaComandaPeBon)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT("Comanda:" + this.Comanda.Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (linieText)
                    comenziDriver.AppendLine("2;" + new string('-', 28));
            }
            // One discount line carries the absolute combined amount in hundredths, so 5.00
            // becomes 500.
            if (this.TotalDiscountIncludingStorno != 0m)
                comenziDriver.AppendLine("7;1;1;1;;" + (Math.Abs(TotalDiscountIncludingStorno) * 100m).ToString("N0", nfi) + ";1");

            decimal semn = 0;

            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0)
                .OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (semn >= TotalBon)
                    break;
                if (incasare.MetodaIncasare.Denumire == "NUMERAR" && (!this.AfiseazaRest || this.AchitatIntegral))
                    comenziDriver.AppendLine("3;");
                else
                    comenziDriver.AppendLine("5;" + (incasare.Suma * 100m).ToString("N0", nfi) + ";" + incasare.MetodaIncasare.Indice + ";1;0;;;");
                semn += incasare.Suma;
            }
            return SendToPrinter(comenziDriver.ToString(), "online");
        }
        private TaskResult TiparesteBon_SuccesM7()
        {
            StringBuilder comenziDriver = new StringBuilder();
            NumberFormatInfo nfi = new NumberFormatInfo
            {
                NumberGroupSeparator = "",
                NumberDecimalSeparator = ".",
                CurrencyGroupSeparator = "",
                CurrencyDecimalSeparator = "."
            };
            string lineExtra = "";
            if (this.Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                comenziDriver.AppendLine("40;" + VFP.LEFT(Client.Denumire, 32) + ";" + VFP.LEFT(Client.CodFiscal, 21) + ";" + VFP.LEFT(Client.Adresa, 28).Trim() + ";");
                lineExtra = ";I";
            }
            comenziDriver.AppendLine("0;1;0;1" + lineExtra);
            foreach (Articol articol in Articole)
            {
                string j = VFP.LEFT(articol.Denumire.Trim(), 38);
                if (j == "ADAOS" || j.StartsWith("DISCOUNT"))
                    continue;
                if (articol.Cantitate < 0m)
                    continue;
                string pret = (articol.PretTVA * 100m).ToString("N0", nfi);
                string str = articol.Cantitate.ToString("N3", nfi);
                string tva = this.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                comenziDriver.Append("1;");
                comenziDriver.Append(j + ";");
                comenziDriver.Append(articol.UnitateMasura + ";");
                comenziDriver.Append(tva + ";");
                comenziDriver.Append(pret + ";");
                comenziDriver.Append(str + ";");
                comenziDriver.Append(";");
                comenziDriver.Append("1;");
                comenziDriver.Append("1;");
                comenziDriver.AppendLine();
            }
            bool linieText = false;
            if (UseText)
            {
                if (this.Text != string.Empty)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT(this.Text.Trim().Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (this.AfiseazaOperatorPeBon)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT("Operator:" + this.Operator.Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (AfiseazaComandaPeBon)
                {
                    comenziDriver.AppendLine("2;" + VFP.LEFT("Comanda:" + this.Comanda.Replace(Environment.NewLine, " "), 28));
                    linieText = true;
                }
                if (linieText)
                    comenziDriver.AppendLine("2;" + new string('-', 28));
            }
            if (this.TotalDiscount != 0m)
                comenziDriver.AppendLine("7;1;1;1;0;" + (Math.Abs(TotalDiscount) * 100m).ToString("N0", nfi) + ";1");
            if (this.TotalStorno != 0m)
                comenziDriver.AppendLine("7;1;1;2;0;" + (Math.Abs(TotalStorno) * 100m).ToString("N0", nfi) + ";1");

            decimal semn = 0;

            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0)
                .OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (semn >= TotalBon)
                    break;
                if (incasare.MetodaIncasare.Denumire == "NUMERAR" && (!this.AfiseazaRest || this.AchitatIntegral))
                    comenziDriver.AppendLine("3;");
                else
                    comenziDriver.AppendLine("5;" + (incasare.Suma * 100m).ToString("N0", nfi) + ";" + incasare.MetodaIncasare.Indice + ";1;0;;;");
                semn += incasare.Suma;
            }
            // The file name carries date and time to the millisecond, and
            // GetAnswerFromDriverSuccesM7 checks the matching error file after the copy.
            TaskResult rez = this.SendToPrinter(comenziDriver.ToString(), "online_" + DateTime.Now.ToString("ddMMyyyy_HHmmssfff"), this.GetAnswerFromDriverSuccesM7);
            if (rez.Success)
            {
                // When a file named copie.txt exists in the current working directory, command 46
                // is sent 100 ms later as its own file. Its result is discarded, so the caller
                // sees only the receipt's outcome.
                if (File.Exists("copie.txt"))
                {
                    System.Threading.Thread.Sleep(100);
                    this.SendToPrinter("46", "online_" + DateTime.Now.ToString("ddMMyyyy_HHmmssfff"), this.GetAnswerFromDriverSuccesM7);
                }
            }
            return rez;
        }
        /// <summary>
        /// Callback that SendToPrinter uses to read the driver's answer for the file it just
        /// copied; it receives the full target path.
        /// </summary>
        public delegate TaskResult GetAnswerFromDriverDelegate(string inputFile);
        /// <summary>
        /// Derives the error file from the sent file: same folder, "ERROR" plus the upper-cased
        /// name with "ONLINE" removed, plus ".txt", so online_x1.txt gives ERROR_X1.txt. After a
        /// 200 ms wait it reports failure with the file contents only if the file exists, was
        /// written today and contains "ERROR". A missing file, or one that appears after the wait,
        /// counts as success.
        /// </summary>
        public TaskResult GetAnswerFromDriverSuccesM7(string inputFile)
        {
            string responseFile = Path.GetFullPath(Path.GetDirectoryName(inputFile)) + @"\ERROR" + Path.GetFileNameWithoutExtension(inputFile).ToUpper().Replace("ONLINE", "") + ".txt";
            System.Threading.Thread.Sleep(200);
            if (File.Exists(responseFile))
            {
                if (File.GetLastWriteTime(responseFile).Date == DateTime.Now.Date)
                {
                    string contetn = File.ReadAllText(responseFile);
                    if (contetn.Contains("ERROR"))
                        return new TaskResult(contetn);
                }
            }

            return new TaskResult(true);
        }
        /// <summary>
        /// Writes the commands to fileNameMask.txt in the application folder, overwriting it, then
        /// copies that file into the Cale folder, also overwriting. Any exception from writing,
        /// copying or the answer callback becomes a failed TaskResult with the full message.
        /// Without a callback, success means only that the copy finished.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi, string fileNameMask, GetAnswerFromDriverDelegate getAnswer = null)
        {
            try
            {
                string localFile = Application.StartupPath + @"\" + fileNameMask + ".txt";
                File.WriteAllText(localFile, comenzi);
                string fullCale = Path.GetFullPath(this.Cale) + @"\";
                File.Copy(localFile, fullCale + fileNameMask + ".txt", true);
                if (getAnswer != null)
                    return getAnswer(fullCale + fileNameMask + ".txt");
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }
    }
}
