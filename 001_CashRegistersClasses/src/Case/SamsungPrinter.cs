/*
 * Drives a SAMSUNG register by writing a semicolon-separated command file that the register's
 * resident driver picks up. TiparesteBonInternal builds the receipt text: V lines for items, a D
 * line for the discount, N lines for free text, and P lines for payments. SendToPrinter writes the
 * text to samsung.txt in the application folder, then copies it into the folder named by Cale. The
 * copy is named data_in.txt for a receipt or raportZ.txt for a Z report. The constructor and
 * InitModalitatiPlata set the capability flags and the payment-index table that the P lines use.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

//driverul pentru casele de marcat SAMSUNG

namespace CashRegisters.Classes.Case
{
    public class SamsungPrinter : BaseCashRegister
    {
        public SamsungPrinter()
        {
            ClassName = "SamsungPrinter";

            _useNumarZecimale = false;
            _usePort = false;
            _useText = true;
            _useModel = false;

            SupportsFileMode = false;
            SupportsRezidentMode = true;
            RezidentMode = true;

            PoateTipariRaportZ = true;

            //specifice acestei case
            Nume = "SAMSUNG";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            DriverImplicit = "Sam4s";
        }

        public override void InitModalitatiPlata()
        {
            IndiciPlata = new List<string> { };
            // Offers the indices "0" to "20" (21 entries) as choices; the defaults below take
            // theirs from this range.
            for (int i = 0; i <= 20; i++)
            {
                IndiciPlata.Add(i.ToString());
            }

            BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            // The Indice given here is what each P line sends, so NUMERAR goes out as index 1 and
            // CARD as index 3.
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "2", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "4", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        protected override TaskResult TiparesteBonInternal()
        {
            // An empty group separator stops "N2" from inserting thousands separators, so 1234.5
            // prints as "1234.50".
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";

            var sb = new StringBuilder();

            string den;
            string pret;
            string cantitate;

            string indiceCotaTva;

            foreach (Articol articol in Articole)
            {
                den = articol.Denumire.Trim();

                // Markup, discount and negative-quantity articles are left out here; the discount
                // reaches the register only once, as the total on the D line.
                if (den == "ADAOS" || den.StartsWith("DISCOUNT") || articol.Cantitate < 0)
                {
                    continue;
                }

                pret = articol.PretTVA.ToString("N2", nfi);
                cantitate = articol.Cantitate.ToString("N3", nfi);

                // A VAT rate with no matching entry falls back to index "0".
                indiceCotaTva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // Fields are cut to 19, 15 and 14 characters, so bread at 2.5 with quantity 1 and
                // index 1 gives "V;PAINE;2.50;1.000;1;".
                sb.AppendLine("V;" + VFP.LEFT(den, 19) + ";" + VFP.LEFT(pret, 15) + ";" + VFP.LEFT(cantitate, 14) + ";" + indiceCotaTva + ";");
            }

            if (TotalDiscountIncludingStorno != 0)
            {
                // Sends the discount as a positive amount, so a total of -12 gives "D;Discount:
                // ;12.00;1;".
                sb.AppendLine("D;Discount: ;" + VFP.LEFT(Math.Abs(TotalDiscountIncludingStorno).ToString("N2", nfi), 15) + ";1;");
            }

            // The client block is printed only when text is enabled and the fiscal code passes
            // validation; the star rows are cut to 19 characters.
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                sb.AppendLine("N;" + VFP.LEFT("********************************************************", 19) + ";");

                if (Client.Denumire.Trim() != string.Empty)
                {
                    sb.AppendLine("N;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 19) + ";");
                }

                sb.AppendLine("N;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";");
                sb.AppendLine("N;" + VFP.LEFT("********************************************************", 19) + ";");
            }

            if (Text != string.Empty)
            {
                sb.AppendLine("N;" + Text.Trim() + ";");
            }

            if (AfiseazaOperatorPeBon)
            {
                sb.AppendLine("N;Operator:" + Operator + ";");
            }

            if (AfiseazaComandaPeBon)
            {
                sb.AppendLine("N;Comanda:" + Comanda + ";");
            }

            decimal sumaIncasariAcceptaRest = 0;

            // Payments that do not accept change come first, then the others by name, with NUMERAR
            // pushed last by its "ZZZZZZZZZZZ" sort key. Once the running sum reaches TotalBon,
            // the loop stops. For a total of 100, CARD 60 and NUMERAR 50 are both sent, but any
            // payment after the sum reaches 110 is dropped.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (sumaIncasariAcceptaRest >= TotalBon)
                {
                    break;
                }

                // Cash is sent with amount 0 ("P;0;1;") when change is not shown or the bill is
                // fully paid.
                if (incasare.MetodaIncasare.Denumire == "NUMERAR" && (!AfiseazaRest || AchitatIntegral))
                {
                    sb.AppendLine("P;0;" + incasare.MetodaIncasare.Indice + ";");
                }
                else
                {
                    sb.AppendLine("P;" + VFP.LEFT(incasare.Suma.ToString("N2", nfi), 15) + ";" + incasare.MetodaIncasare.Indice + ";");
                }

                sumaIncasariAcceptaRest += incasare.Suma;
            }

            return SendToPrinter(sb.ToString(), "data_in");
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            // Always returns a failure result; this register takes no cash-in operation.
            return new TaskResult("Operatia nu a fost implementata.");
        }

        public override TaskResult TiparesteRaportZ()
        {
            // The Z report is the single command "Z;" sent under the raportZ name.
            return SendToPrinter("Z;", "raportZ");
        }

        private TaskResult SendToPrinter(string comenzi, string mascaNumeFisier)
        {
            try
            {
                // The staging file is overwritten on every call.
                var cale = Application.StartupPath + "\\samsung.txt";

                File.WriteAllText(cale, comenzi);

                var expandedCale = Path.GetFullPath(Cale) + "\\";

                // The copy overwrites an existing file of the same name, so an unread data_in.txt
                // is replaced by the next receipt.
                File.Copy(cale, expandedCale + mascaNumeFisier + ".txt", true);
            }
            catch (Exception ex)
            {
                // Errors come back as a failed TaskResult with the full message rather than being
                // thrown.
                return new TaskResult(ex.GetFullErrorMessage(true));
            }

            return new TaskResult(true);
        }
    }
}
