/*
 * Writes ELTRADE receipts and Z reports as command files and copies them into the folder named by
 * Cale. The driver is expected to pick them up from there. TiparesteBonInternal builds the receipt
 * in order: optional header text, operator, order and client lines, then "#A" item records, an
 * optional "#S-" percentage discount, and finally "#E" payment lines. TiparesteRaportZ sends only
 * the "#N" command.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    public class EltradePrinter : BaseCashRegister
    {
        public EltradePrinter()
            : base()
        {
            ClassName = "EltradePrinter";
            _useText = true;
            PoateTipariRaportZ = true;
            Nume = "ELTRADE";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            AfiseazaRest = false;
            SupportsFileMode = false;
            RezidentMode = true;
            SupportsRezidentMode = true;
            DriverImplicit = "ECRPrinterDriver";
            DefaultDriverList = new List<string>() { "ECRPrinterDriver" };
        }

        protected override TaskResult TiparesteBonInternal()
        {
            NumberFormatInfo formatProvider = new NumberFormatInfo();
            formatProvider.NumberGroupSeparator = "";
            // A space is used as the decimal separator so that a stray one can be stripped with
            // Replace(" ", ""). It is switched to "." later for the payment amounts.
            formatProvider.NumberDecimalSeparator = " ";

            // The discount is expressed as a percentage of the pre-discount total in hundredths of
            // a percent. For example, a discount of 10 on TotalBon 90 gives 10*10000/100 = 1000,
            // which is 10.00%.
            string discount = (Math.Abs(TotalDiscountIncludingStorno) * 10000 / (TotalBon + Math.Abs(TotalDiscountIncludingStorno))).ToString("N0", formatProvider).Replace(" ", "");

            var comenzi = new StringBuilder();
            // The counter is pre-incremented before each use, so the first item is numbered 0002.
            int contorService = 1;
            if (UseText)
            {
                if (this.Text.Trim() != string.Empty)
                {
                    //header
                    foreach (string linieHeader in this.GetChunks(this.Text.Trim(), 18))
                    {
                        comenzi.AppendLine(":" + linieHeader);
                    }
                }

                if (this.AfiseazaOperatorPeBon)
                {
                    comenzi.AppendLine(":" + VFP.LEFT("Operator " + this.Operator, 18));
                }

                if (this.AfiseazaComandaPeBon)
                {
                    comenzi.AppendLine(":" + VFP.LEFT("Comanda " + this.Comanda, 18));
                }

                if (this.Client != null && Functions.IsCFValid(this.Client.CodFiscal))
                {
                    // Client lines are cut to 12 characters, but the "CF" line is written without
                    // truncation.
                    comenzi.AppendLine(":" + VFP.LEFT("********************************", 12));
                    if (this.Client.Denumire.Trim() != string.Empty)
                    {
                        comenzi.AppendLine(":" + VFP.LEFT(this.Client.Denumire.Trim().ToUpper(), 12));
                    }
                    comenzi.AppendLine(":CF " + this.Client.CodFiscal.Trim().ToUpper());
                    comenzi.AppendLine(":" + VFP.LEFT("********************************", 12));
                }
            }

            //servicii
            foreach (Articol art in Articole)
            {
                string service = art.Denumire.Trim();
                string pret = Math.Round(art.PretTVA * (decimal)(Math.Pow(10, NumarZecimale)), NumarZecimale).ToString("N0", formatProvider);
                string cantitate = (art.Cantitate * 1000).ToString("N0", formatProvider);
                string tva = this.BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                if (service == "ADAOS" || service.StartsWith("DISCOUNT") || art.Cantitate < 0)
                {
                    continue;
                }
                // The name is cut or padded to exactly 12 characters to keep the fixed-width
                // record aligned.
                service = VFP.PADR(VFP.LEFT(service, 12), 12, ' ');
                // A record is "#A", a 4-digit counter, a 12-character name, an 8-digit price in
                // the smallest unit, an 8-digit quantity in thousandths and the VAT index. For
                // example, price 2.50 with 2 decimals and quantity 1 gives "00000250" and
                // "00001000".
                comenzi.Append("#A" + VFP.PADL((++contorService).ToString(), 4, '0') + service + VFP.PADL(pret, 8, '0') + VFP.PADL(cantitate, 8, '0') + tva);
                comenzi.AppendLine();
            }
            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                comenzi.AppendLine("#S-" + VFP.PADL(discount, 4, '0'));
            }

            formatProvider.NumberDecimalSeparator = ".";
            decimal toateIncasarile = 0;
            foreach (IncasareCasaMarcat plata in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // The running total is checked before adding, so the payment that reaches TotalBon
                // is still written and later ones are dropped.
                if (toateIncasarile >= TotalBon) break;
                toateIncasarile += plata.Suma;
                // Cash is sent without an amount when change is not shown or the bill was paid in
                // full.
                if (plata.MetodaIncasare.Denumire == "NUMERAR" && (!this.AfiseazaRest || this.AchitatIntegral))
                {
                    //moneda locala, fara afisare de rest (cu sau fara specificare in banca) - suma = 0
                    comenzi.AppendLine("#E" + plata.MetodaIncasare.Indice);
                    continue;
                }
                string service = plata.Suma.ToString("N2", formatProvider).Replace(" ", "");
                comenzi.AppendLine("#E" + plata.MetodaIncasare.Indice + service.Trim());
            }

            try
            {
                // The file name is stamped to the second, so two receipts printed within the same
                // second share a name and the second overwrites the first.
                string numeBon = "eltrade_" + DateTime.Now.ToString("ddMMyyyy_HHmmss") + ".bon";
                string fileBon = Application.StartupPath + @"\" + numeBon;
                File.WriteAllText(fileBon, comenzi.ToString());
                File.Copy(fileBon, Path.GetFullPath(Cale) + @"\" + numeBon, true);
            }
            catch (Exception e)
            {
                return new TaskResult(Functions.GetFullErrorMessage(e, true));
            }

            return new TaskResult(true);
        }

        public override TaskResult TiparesteRaportZ()
        {
            try
            {
                // The old raport_z.bon and its .log are removed from the driver folder before the
                // new "#N" file is copied in.
                string fileBon = Application.StartupPath + @"\raport_z.bon";
                File.WriteAllText(fileBon, "#N");
                File.Delete(Path.GetFullPath(Cale) + @"\raport_z.bon");
                File.Delete(Path.GetFullPath(Cale) + @"\raport_z.bon.log");
                File.Copy(fileBon, Path.GetFullPath(Cale) + @"\raport_z.bon", true);
            }
            catch (Exception e)
            {
                return new TaskResult(Functions.GetFullErrorMessage(e, true));
            }

            return new TaskResult(true);
        }
    }
}
