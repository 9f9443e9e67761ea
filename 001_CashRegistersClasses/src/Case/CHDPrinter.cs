/*
 * Builds a fiscal receipt for CHD cash registers as a text file of commands and hands it to an
 * external driver executable found at Cale. CodModel decides the format: "3010t" uses Sale/Tender
 * lines with the base payment list, and any other code uses the numeric, comma-separated SDRV
 * format with its own payment list and TVA indices. The property-changed handler resets flags and
 * reloads payment methods when CodModel changes, and the receipt builders read the state prepared
 * there. Both builders write chd.txt in the application folder, copy it beside the driver as
 * data_in.txt and start the driver without waiting for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using ControlLibrary2015;
using System.Drawing.Printing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    public class CHDPrinter : BaseCashRegister
    {
        public CHDPrinter()
        {
            ClassName = "CHDPrinter";
            RezidentMode = false;
            _useText = true;
            Nume = "CHD";
            PoateAfisaRest = false;
            _useModel = true;
            UseIndiciCoteTva = false;
            CodModel = "3010t";
            DriverImplicit = "CHD";
            // The handler is attached only after CodModel has been assigned above, so it does not
            // run for this first "3010t". The constructor's own values, such as _useText = true,
            // stay in force for now.
            PropertyChanged += CHDPrinter_PropertyChanged;
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
        }

        private void CHDPrinter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CodModel")
            {
                // Codes other than these two change nothing. The 3050 branch touches only
                // UseIndiciCoteTva and Descriere, so flags cleared by an earlier 3010t selection
                // stay cleared.
                switch (CodModel)
                {
                    case "3010t":
                        //functioneaza cu driver-ul din dotare
                        _useText = false;
                        SupportsRezidentMode = false;
                        RezidentMode = false;
                        _poateAfisaRest = false;
                        _useNumarCasa = false;
                        UseIndiciCoteTva = false;
                        Descriere = "";
                        // CodModel already holds the new code at this point, so
                        // InitModalitatiPlata takes the branch that matches this model.
                        InitModalitatiPlata();
                        break;
                    case "3050":
                        //functioneaza cu driver-ul SDRV
                        UseIndiciCoteTva = true;
                        Descriere = "Functioneaza cu driver-ul SDRV.";
                        InitModalitatiPlata();
                        break;
                }
            }
        }

        public override void InitModeleCasa()
        {
            // Builds a new list without calling the base method, so only these two models are
            // offered. Each model has a single driver and MaxPluName -1.
            ModeleCasa = new List<ModelCasa>();
            ModeleCasa.Add(new ModelCasa("3010t", "3010 t", -1) { DriverImplicit = "CHD", DriverList = new List<string>() { "CHD" } });
            ModeleCasa.Add(new ModelCasa("3050", "3050", -1) { DriverImplicit = "SDRV", DriverList = new List<string>() { "SDRV" } });
        }

        public override void InitModalitatiPlata()
        {
            //daca este 3010t driverul din dotare
            if (CodModel == "3010t")
            {
                base.InitModalitatiPlata();
                return;
            }

            //altfel SDRV
            IndiciPlata = new List<string>();
            // SDRV payment indices are the strings "1" through "20".
            for (int index = 1; index <= 20; index++)
            {
                IndiciPlata.Add(index.ToString());
            }

            BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            // Only NUMERAR and METODE MODERNE accept change here, METODE MODERNE through the
            // default accepta_rest. CARD, BONURI and CEC do not, and this flag drives the payment
            // ordering in the receipt builders.
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "4", false));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "3", false));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "2", false));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5"));
        }

        /// <summary>
        /// Only the exact code "3010t" uses the Sale/Tender format, and every other code, "3050"
        /// included, goes to SDRV.
        /// </summary>
        protected override TaskResult TiparesteBonInternal()
        {
            //daca este 3010t driverul din dotare
            if (CodModel == "3010t")
                return TiparesteBonStandard();

            return TiparesteBonSDRV();
        }

        /// <summary>
        /// Tiparire bon fiscal in format de file
        /// </summary>
        /// <returns></returns>
        private TaskResult TiparesteBonSDRV()
        {
            // A fresh NumberFormatInfo carries invariant settings, and with no group separator
            // 1234.5 formatted as "N2" becomes "1234.50".
            System.Globalization.NumberFormatInfo n = new System.Globalization.NumberFormatInfo();
            n.NumberGroupSeparator = "";
            n.NumberDecimalSeparator = ".";

            String denumire, pret, cantitate;
            // Takes the absolute value, so a discount of -5.5 is sent as "5.50" with no sign.
            string discountFormat = (Math.Abs(TotalDiscountIncludingStorno)).ToString("N2", n).Replace(" ", "");
            String indiceTVA;

            bool esteDiscount = false;
            // These two definition lines are written to discount.txt only when the receipt has a
            // discount and that file does not exist yet.
            string dataOperator_DiscountTxt = "1,\"DISCOUNT PROCENT\",0.00,0.00,1,1,0,3,0" + Environment.NewLine +
                "2,\"DISCOUNT VALORIC\",0.00,0.00,1,0,0,3,0";

            StringBuilder comenzi = new StringBuilder();

            //buffer
            comenzi.AppendLine("1");

            //antetul
            if (Text.Trim() != String.Empty)
                comenzi.AppendLine("3,\"" + Text.Trim() + "\"");

            if (AfiseazaOperatorPeBon == true)
                comenzi.AppendLine("3,\"" + VFP.LEFT("Operator " + Operator, 17) + "\"");

            if (AfiseazaComandaPeBon == true)
                comenzi.AppendLine("3,\"" + VFP.LEFT("Comanda " + Comanda, 17) + "\"");

            // The client block is added only when UseText is on, a client is set and its fiscal
            // code passes Functions.IsCFValid. Its lines are limited with VFP.LEFT to 17, except
            // the CUI line, which is not limited.
            if (UseText == true && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                comenzi.AppendLine("3,\"" + VFP.LEFT("*************************************************************", 17) + "\"");

                if (Client.Denumire.Trim() != String.Empty)
                    comenzi.AppendLine("3,\"" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 17) + "\"");

                comenzi.AppendLine("3,\"CUI " + Client.CodFiscal.Trim().ToUpper() + "\"");
                comenzi.AppendLine("3,\"" + VFP.LEFT("*************************************************************", 17) + "\"");
            }

            //articolele
            foreach (var item in Articole)
            {
                denumire = item.Denumire.Trim();
                pret = item.PretTVA.ToString("N2", n);
                cantitate = item.Cantitate.ToString("N3", n);
                // A rate with no match sends index "0". Of two rates with the same TVA, the first
                // one's index is sent.
                indiceTVA = BindingListCoteTVA.Where(a => a.TVA == item.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // Items named exactly "ADAOS", any name starting with "DISCOUNT" and negative
                // quantities are left out. The discount goes once as a total further down.
                if (denumire != "ADAOS" && !(denumire.StartsWith("DISCOUNT")) && item.Cantitate >= 0)
                {
                    comenzi.Append("4,");
                    comenzi.Append(indiceTVA + ",");
                    comenzi.Append("\"" + VFP.LEFT(denumire, 19) + "\",");
                    comenzi.Append(VFP.LEFT(pret, 19) + ",");
                    comenzi.AppendLine(cantitate);
                }
            }

            //stergere buffer
            comenzi.AppendLine("9");

            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                esteDiscount = true;
                comenzi.AppendLine("8,2," + VFP.LEFT(discountFormat, 17) + ",0");
            }

            //formele de plata
            decimal totalPlatit = 0;
            string sumaPlatita;
            // Payments above zero are ordered with methods that do not accept change first, since
            // false sorts before true. Within each group they go by name, and the "ZZZZZZZZZZZ"
            // key pushes NUMERAR last. For a bill of 100 paid CARD 60, CEC 50 and NUMERAR 20, CARD
            // (sum 60) and CEC (sum 110) are sent, and NUMERAR is skipped.
            foreach (var item in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == ModalitatiPlata.NUMERAR) ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (totalPlatit >= TotalBon)
                    break;

                sumaPlatita = item.Suma.ToString("N2", n).Trim();
                comenzi.AppendLine("10," + item.MetodaIncasare.Indice + "," + sumaPlatita);
                totalPlatit += item.Suma;
            }

            //inchiderea bonului
            comenzi.AppendLine("2");

            try
            {
                string f = Application.StartupPath + @"\chd.txt";
                // Cale is used as the driver executable path, and its folder, with a trailing
                // backslash, receives the command files.
                string path = Path.GetDirectoryName(Path.GetFullPath(Cale)) + @"\";

                //generare operatori
                if (esteDiscount && !File.Exists(path + "discount.txt"))
                {
                    File.WriteAllText(f, dataOperator_DiscountTxt);
                    File.Copy(f, path + "discount.txt", true);

                    Process pr = new Process();
                    pr.StartInfo = new ProcessStartInfo(Path.GetFullPath(Cale), "Send 9 discount.txt");
                    pr.StartInfo.WorkingDirectory = Path.GetFullPath(path);
                    // Waited on, so the receipt process below starts after the discount is defined.
                    pr.Start();
                    pr.WaitForExit();
                }

                //scriere fisier
                File.WriteAllText(f, comenzi.ToString());
                File.Copy(f, path + @"data_in.txt", true);

                Process p = new Process();
                // The working directory is the driver folder, so the relative name data_in.txt
                // resolves there.
                p.StartInfo = new ProcessStartInfo(Path.GetFullPath(Cale), "ExecuteFiscal data_in.txt");
                p.StartInfo.WorkingDirectory = Path.GetFullPath(path);
                // The driver is not waited on, so a successful result means the file was copied
                // and the driver started, not that the receipt printed.
                p.Start();
            }
            catch (Exception ex)
            {
                // Any error from writing, copying or starting the process becomes a failed
                // TaskResult carrying the full message.
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }

        /// <summary>
        /// Tiparire bon fiscal in format de caseta
        /// </summary>
        /// <returns></returns>
        private TaskResult TiparesteBonStandard()
        {
            // No decimal separator is set, because a fresh NumberFormatInfo already uses ".".
            System.Globalization.NumberFormatInfo n = new System.Globalization.NumberFormatInfo();
            n.NumberGroupSeparator = "";

            String denumire, pret, cantitate;
            string discountFormat = (Math.Abs(TotalDiscountIncludingStorno)).ToString("N2", n).Replace(" ", "");

            StringBuilder comenzi = new StringBuilder();
            if (Text.Trim() != String.Empty)
                comenzi.AppendLine(":" + Text.Trim());

            if (AfiseazaOperatorPeBon == true)
                comenzi.AppendLine(":" + VFP.LEFT("Operator " + Operator, 19));

            if (AfiseazaComandaPeBon == true)
                comenzi.AppendLine(":" + VFP.LEFT("Comanda " + Comanda, 19));

            if (UseText == true && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                comenzi.AppendLine(":" + VFP.LEFT("*************************************************************", 19));

                if (Client.Denumire.Trim() != String.Empty)
                    comenzi.AppendLine(":" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 19));

                comenzi.AppendLine(":CUI " + Client.CodFiscal.Trim().ToUpper());
                comenzi.AppendLine(":" + VFP.LEFT("*************************************************************", 19));
            }

            //articolele
            foreach (var item in Articole)
            {
                denumire = item.Denumire.Trim();
                // Prices get four decimals in this format, so 12.5 becomes "12.5000", compared
                // with two decimals in the SDRV format.
                pret = item.PretTVA.ToString("N4", n);
                cantitate = item.Cantitate.ToString("N3", n);

                if (denumire != "ADAOS" && !(denumire.StartsWith("DISCOUNT")) && item.Cantitate >= 0)
                {
                    // Every sale goes to department 1, and this format sends no TVA index.
                    comenzi.AppendLine("Sale: DeptNr = 1; " +
                        "Name = \"" + VFP.LEFT(denumire, 19) + "\"; " +
                        "Qnty = " + VFP.LEFT(cantitate, 17) + "; " +
                        "Price = " + VFP.LEFT(pret, 19));
                }
            }

            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                comenzi.AppendLine("Discount: Type = Sale; Amount = " + VFP.LEFT(discountFormat, 17));
            }

            //total
            comenzi.AppendLine("TOTAL");

            //formele de plata
            decimal totalPlatit = 0;
            string sumaPlatita;

            // Uses the same ordering and the same stop-at-TotalBon rule as the SDRV builder.
            List<IncasareCasaMarcat> incasari = Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == ModalitatiPlata.NUMERAR) ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire).ToList();
            foreach (var item in incasari)
            {
                if (totalPlatit >= TotalBon)
                    break;

                sumaPlatita = item.Suma.ToString("N2", n).Trim();
                // The tender name depends on the method. BONURI sends "TENDER" plus its index,
                // CARD a fixed name, NUMERAR no name at all, and anything else its Denumire as
                // given. METODE_MODERNE is not a const, so it cannot be a case label and lands in
                // default.
                switch (item.MetodaIncasare.Denumire)
                {
                    case ModalitatiPlata.BONURI:
                        comenzi.AppendLine("Tender: NAME = TENDER" + item.MetodaIncasare.Indice + "; AMOUNT = " + sumaPlatita);
                        break;
                    case ModalitatiPlata.CARD:
                        comenzi.AppendLine("Tender: NAME = CARD; AMOUNT = " + sumaPlatita);
                        break;
                    case ModalitatiPlata.NUMERAR:
                        comenzi.AppendLine("Tender: AMOUNT = " + sumaPlatita);
                        break;
                    default:
                        comenzi.AppendLine("Tender: NAME = " + item.MetodaIncasare.Denumire + "; AMOUNT = " + sumaPlatita);
                        break;
                }
                totalPlatit += item.Suma;
            }

            try
            {
                string f = Application.StartupPath + @"\chd.txt";
                File.WriteAllText(f, comenzi.ToString());

                string path = Path.GetDirectoryName(Path.GetFullPath(Cale)) + @"\";
                File.Copy(f, path + @"data_in.txt", true);

                Process p = new Process();
                // In this format the driver gets only the file name, with no command word.
                p.StartInfo = new ProcessStartInfo(Path.GetFullPath(Cale), "data_in.txt");
                p.StartInfo.WorkingDirectory = Path.GetFullPath(path);
                p.Start();
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }
    }
}
