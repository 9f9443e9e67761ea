/*
 * Prints fiscal receipts and Z reports on Daisy registers by writing a command file named bon.txt
 * into the folder given by Cale. When InternalDriver is set, it does the printing. Otherwise
 * CodModel picks the builder, and "---" emits semicolon-separated item, discount, tender and text
 * lines. Receipts and Z reports both go through SendToPrinter, which stages the text as daisy.txt
 * in the application folder before copying it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ControlLibrary2015;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    public class DaisyPrinter : BaseCashRegister
    {
        public DaisyPrinter()
        {
            ClassName = "DaisyPrinter";
            Nume = "DAISY";
            _useText = true;
            PoateTipariRaportZ = true;
            _useModel = true;
            SupportsFileMode = false;
            SupportsRezidentMode = true;
            RezidentMode = true;
            // The default "---" selects the file-format builder, with DPrint as the default driver
            // for that model.
            CodModel = "---";

            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";

            DriverImplicit = "DPrint";
        }

        public override void InitModeleCasa()
        {
            // Adds to the base list rather than replacing it.
            base.InitModeleCasa();
            ModeleCasa.Add(new ModelCasa("---", "Nu conteaza", -1) { DriverImplicit = "DPrint", DriverList = new List<string>() { "DPrint", "Fisco", "EcrBridge", "FiscalNet" } });
            ModeleCasa.Add(new ModelCasa("eXpertSX", "eXpert SX", -1) { DriverImplicit = "FiscalNet", DriverList = new List<string>() { "Fisco", "EcrBridge", "FiscalNet" } });
        }

        protected override TaskResult TiparesteBonInternal()
        {
            // A configured InternalDriver takes precedence over CodModel.
            if (InternalDriver != null)
            {
                //porneste printarea de sus
                return InternalDriver.TiparesteBonFiscal();
            }

            //functioneaza uitandu-se dupa modelul de casa
            switch (CodModel)
            {
                case "---":
                    //driverele vechi
                    return TiparesteBonFormatVechi();
                case "eXpertSX":
                    return TiparesteBon_DPrint();
                default:
                    return new TaskResult("Functia de tiparire bon nu a fost implementata pentru acest model.");
            }
        }

        /// <summary>
        /// Tiparire bon daisy, driverul DPrint sau FiscalNet
        /// </summary>
        /// <returns></returns>
        private TaskResult TiparesteBon_DPrint()
        {
            return new TaskResult("Tiparirea bonului fiscal nu a fost implementata.");
        }

        /// <summary>
        /// Driverul original al producatorului (original nu cauta dupa nimic).
        /// </summary>
        /// <returns></returns>
        private TaskResult TiparesteBonFormatVechi()
        {
            System.Globalization.NumberFormatInfo n = new System.Globalization.NumberFormatInfo();
            n.NumberGroupSeparator = "";
            // Uses a decimal comma, so 12.5 formatted as "N2" gives "12,50".
            n.NumberDecimalSeparator = ",";

            String denumire, pret, cantitate;
            // The discount is sent as a whole percent of the pre-discount total. With TotalBon 90
            // and TotalDiscountIncludingStorno -10, the calculation is -10 * 100 / (90 - (-10)) =
            // -10, sent as "10".
            string discountFormat = (Math.Abs(TotalDiscountIncludingStorno * 100 / (TotalBon - TotalDiscountIncludingStorno))).ToString("N0", n).Replace(" ", "");
            String indiceTVA;

            StringBuilder comenzi = new StringBuilder();

            //articolele
            foreach (var item in Articole)
            {
                denumire = item.Denumire.Trim();
                pret = item.PretTVA.ToString("N2", n);
                cantitate = item.Cantitate.ToString("N3", n);
                indiceTVA = BindingListCoteTVA.Where(a => a.TVA == item.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // Unlike the CHD builders, this one does not filter out negative quantities.
                if (denumire != "ADAOS" && !(denumire.StartsWith("DISCOUNT")))
                {
                    denumire = VFP.LEFT(denumire, 11);
                    comenzi.AppendLine(
                        "S,1,______,_,__;" +
                        VFP.LEFT(denumire, 18) + ";" +
                        pret + ";" +
                        cantitate + ";" +
                        "1;1;" + //nr dept; nr. gestiune
                        indiceTVA + ";0;0;"
                        );
                }
            }

            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                // A T line with 4 is written ahead of the C line that carries the percentage,
                // which is limited to 7 characters.
                comenzi.AppendLine("T,1,______,_,__;4;;;;;");
                comenzi.AppendLine("C,1,______,_,__;1;" + VFP.LEFT(discountFormat, 7));
            }

            //formele de plata
            decimal totalPlatit = 0;
            // Uses the same order as the CHD builders: methods without change first, NUMERAR last,
            // stopping once TotalBon is covered. Cash gets its own line only when AfiseazaRest is
            // set, but its amount counts toward the running sum either way.
            foreach (var item in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == ModalitatiPlata.NUMERAR) ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (totalPlatit < TotalBon)
                {
                    if (item.MetodaIncasare.Denumire == ModalitatiPlata.NUMERAR)
                    {
                        if (AfiseazaRest == true)
                        {
                            comenzi.AppendLine
                                (
                                "T,1,______,_,__;" +
                                item.MetodaIncasare.Indice + ";" +
                                item.Suma.ToString("N2", n).Trim() + ";;;;"
                                );
                        }
                    }
                    else
                    {
                        comenzi.AppendLine
                            (
                            "T,1,______,_,__;" +
                            item.MetodaIncasare.Indice + ";" +
                            item.Suma.ToString("N2", n).Trim() + ";;;;"
                            );
                    }
                    totalPlatit += item.Suma;
                }
            }
            // A T line with empty fields follows the payments on every receipt.
            comenzi.AppendLine("T,1,______,_,__;;;;;;");

            //antetul
            if (UseText == true
                && Client != null
                && Functions.IsCFValid(Client.CodFiscal)
                )
            {
                comenzi.AppendLine("P,1,______,_,__;" + VFP.LEFT("*********************************************************", 11) + ";;;;;");
                if (Client.Denumire.Trim() != String.Empty)
                    comenzi.AppendLine("P,1,______,_,__;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 11) + ";;;;;");

                comenzi.AppendLine("P,1,______,_,__;CF " + Client.CodFiscal.Trim().ToUpper() + ";;;;;");
                comenzi.AppendLine("P,1,______,_,__;" + VFP.LEFT("*********************************************************", 11) + ";;;;;");
            }

            // Compares the untrimmed Text, so text made only of spaces still produces a P line
            // with an empty value.
            if (Text != String.Empty)
                comenzi.AppendLine("P,1,______,_,__;" + Text.Trim() + ";;;;;");

            if (AfiseazaOperatorPeBon == true)
                comenzi.AppendLine("P,1,______,_,__;Operator:" + Operator + ";;;;;");

            if (AfiseazaComandaPeBon == true)
                comenzi.AppendLine("P,1,______,_,__;Comanda:" + Comanda + ";;;;;");

            return SendToPrinter(comenzi.ToString());
        }

        public override TaskResult TiparesteRaportZ()
        {
            // The Z report is a single fixed line, sent through the same file path as receipts.
            return SendToPrinter("Z,1,______,_,__;");
        }

        private TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                string f = Application.StartupPath + @"\daisy.txt";
                File.WriteAllText(f, comenzi);

                // Here Cale is treated as a folder. bon.txt and its .log are removed before the
                // copy, and File.Delete raises no error when the file is not there.
                File.Delete(Path.GetFullPath(Cale) + @"\bon.txt");
                File.Delete(Path.GetFullPath(Cale) + @"\bon.txt.log");
                File.Copy(f, Path.GetFullPath(Cale) + @"\bon.txt", true);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }
    }
}
