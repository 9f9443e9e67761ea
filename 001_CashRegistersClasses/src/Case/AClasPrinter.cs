/*
 * Turns the current receipt into a text file of ACLAS driver commands and hands it to that driver.
 * TiparesteBonInternal builds the commands in order: an optional ':' text line, item sales,
 * optional free-text lines, an optional subtotal discount, then payments. Amounts are sent as
 * whole numbers, with prices scaled by 100 and quantities by 1000. SendToPrinter writes the result
 * to a file next to the application and copies it to cashfile.inp beside the driver. Outside
 * resident mode it also starts the driver executable on that file.
 */
using ControlLibrary2015;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using static ControlLibrary2015.Functions;
using static ControlLibrary2015.VFP;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;

namespace CashRegisters.Classes.Case
{
    public class AClasPrinter : BaseCashRegister
    {
        public AClasPrinter() : base()
        {
            ClassName = "AClasPrinter";
            RezidentMode = false;
            _useText = true;
            UseIndiciCoteTva = true;
            SupportsRezidentMode = true;
            PoateTipariRaportZ = true;
            PoateIntroduceSume = false;
            PoateScoateSume = false;
            _poateAfisaRest = false;
            Nume = "ACLAS";
            DriverImplicit = "ACLAS";
            DefaultDriverList = new List<string>() { "ACLAS" };
            Descriere = @"Functioneaza cu driver-ul ACLAS, pe care il puteti obtine de la furnizorul casei de marcat.";

        }

        /// <summary>
        /// Fills IndiciPlata with the strings "0" to "20" (21 entries), then adds the five default
        /// payment methods with their driver indices; NUMERAR and METODE MODERNE are the two marked
        /// to accept change.
        /// </summary>
        public override void InitModalitatiPlata()
        {
            IndiciPlata = new List<string>();

            //Acelasi indice se poate folosi pentru mai multe metode de plata pentru inchiderea sub total
            for (int i = 0; i <= 20; i++)
            {
                IndiciPlata.Add(i.ToString().Trim());
            }

            BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "0", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "2", false, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "1", false, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "3", false, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("METODE MODERNE", "5", true, "", ""));
        }

        protected override TaskResult TiparesteBonInternal()
        {
            // A fresh NumberFormatInfo with an empty group separator keeps values such as 123456
            // from being written as 123,456.
            NumberFormatInfo FormatInvariant = new NumberFormatInfo();
            FormatInvariant.NumberGroupSeparator = "";

            string cNume;
            string cPretUnitar;
            string cCantitate;
            string cIndexCotaTVA;

            // The discount is sent in hundredths without a sign, so a discount of -12.5 becomes
            // "1250".
            string cTotalDiscount = (Math.Abs(TotalDiscountIncludingStorno * 100)).ToString("N0", FormatInvariant).Replace(" ", "");

            StringBuilder Comenzi = new StringBuilder();

            if (Text.Trim() != string.Empty)
            {
                Comenzi.AppendLine(":" + Text.Trim());
            }

            foreach (Articol rec in Articole)
            {
                cNume = rec.Denumire.Trim();
                // With "N0", a price of 12.34 gives "1234" and a quantity of 1.5 gives "1500"; any
                // fraction left after scaling is rounded away.
                cPretUnitar = (rec.PretTVA * 100).ToString("N0", FormatInvariant);
                cCantitate = (rec.Cantitate * 1000).ToString("N0", FormatInvariant);
                // Items whose VAT rate matches no configured rate fall back to index "1".
                cIndexCotaTVA = BindingListCoteTVA.Where(a => a.TVA == rec.TVA).DefaultIfEmpty(new CotaTVA(0, "1")).First().Indice;


                if (cNume != "ADAOS" && !cNume.StartsWith("DISCOUNT"))
                {
                    // The name is cut to 24 characters before ';' is removed, so it can end up
                    // shorter than 24; removing ';' stops a name from splitting the fields.
                    Comenzi.AppendLine("S;" + LEFT(cNume, 24).Replace(";", "") + ";" + cCantitate + ";" + cPretUnitar + ";" + cIndexCotaTVA + ";");
                }
            }

            if (UseText)
            {
                int cLenthRand = 0;
                int cSizeStep = 24; //Lungimea randului;

                // The client block appears only when the fiscal code passes IsCFValid; the name is
                // uppercased and split into 24-character lines, so a 50-character name gives lines
                // of 24, 24 and 2.
                if (Client != null && IsCFValid(Client.CodFiscal))
                {
                    Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");

                    if (Client.Denumire.Trim() != string.Empty)
                    {
                        cLenthRand = Client.Denumire.Trim().Length;
                        int i = 0;
                        while (i < cLenthRand)
                        {
                            int cLungimeBucata = Math.Min(cSizeStep, cLenthRand - i);

                            Comenzi.AppendLine("T;" + (Client.Denumire.Trim().ToUpper().Substring(i, cLungimeBucata)) + ";");
                            i = i + cLungimeBucata;
                        }
                    }
                    Comenzi.AppendLine("T;" + "CUI: " + Client.CodFiscal.Trim().ToUpper() + ";");

                }

                if (Text != string.Empty)
                {
                    Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");
                    cLenthRand = Text.Length;
                    int i = 0;

                    while (i < cLenthRand)
                    {
                        int cLungimeBucata = Math.Min(cSizeStep, cLenthRand - i);

                        Comenzi.AppendLine("T;" + (Text.Substring(i, cLungimeBucata)) + ";");
                        i = i + cLungimeBucata;
                    }
                }

                if (AfiseazaOperatorPeBon)
                {
                    Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");
                    Comenzi.AppendLine("T;" + LEFT("Operator " + Operator, cSizeStep) + ";");
                }

                Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");

                if (AfiseazaComandaPeBon)
                {
                    Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");
                    Comenzi.AppendLine("T;" + LEFT("Comanda " + Comanda, cSizeStep) + ";");
                }

                Comenzi.AppendLine("T;" + "-".PadLeft(cSizeStep, '-') + ";");
            }

            if (TotalDiscountIncludingStorno != 0)
            {
                // The discount is applied to the subtotal ("ST;") as one "DV;" value rather than
                // per item.
                Comenzi.AppendLine("ST;");
                Comenzi.AppendLine("DV;" + (cTotalDiscount) + ";");
            }

            decimal TotalDePlatInPasi = 0;

            // Methods without AcceptaRest come first, ordered by name, and NUMERAR sorts last
            // among the change-accepting ones, so the methods that can return change close the
            // receipt.
            foreach (IncasareCasaMarcat rec in Incasari.OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // A method that cannot give change and would push the running total past TotalBon
                // ends the loop, and every payment after it, cash included, is left out. With
                // TotalBon 100, CARD 80 then NUMERAR 50 sends both, and the cash line covers the
                // change.
                if (TotalDePlatInPasi + rec.Suma > TotalBon && !rec.MetodaIncasare.AcceptaRest)
                {
                    break;
                }

                TotalDePlatInPasi += rec.Suma;

                string cSumaIncasata = (rec.Suma * 100).ToString("N0", FormatInvariant).Trim();
                Comenzi.AppendLine("P;" + (rec.MetodaIncasare.Indice) + ";" + cSumaIncasata + ";");
            }

            return SendToPrinter(Comenzi.ToString());
        }

        public override TaskResult TiparesteRaportZ()
        {
            return SendToPrinter("Z;");
        }
        /// <summary>
        /// Returns a failed TaskResult carrying the exception text when any step throws; otherwise
        /// it returns success once the file is copied and, if needed, the driver has been launched,
        /// without waiting for the driver.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                string aclas_file = Application.StartupPath + @"\aclas.txt";
                File.WriteAllText(aclas_file, comenzi);
                string CashFileDir;

                //daca nu este in rezident url sa fie terminat cu \
                if (RezidentMode == false)
                {
                    CashFileDir = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                }
                else
                {
                    CashFileDir = Path.GetFullPath(Cale) + "\\";
                }

                string CashFeedfile = CashFileDir + "cashfile.inp";
                // The copy overwrites any cashfile.inp left from an earlier receipt.
                File.Copy(aclas_file, CashFeedfile, true);

                if (RezidentMode == false)
                {
                    var startInfo = new ProcessStartInfo(Path.GetFullPath(Cale), Path.GetFullPath(CashFeedfile));
                    startInfo.WorkingDirectory = Path.GetFullPath(CashFileDir);
                    Process.Start(startInfo);
                }
            }
            catch (Exception ex)
            {
                return new TaskResult(GetFullErrorMessage(ex, true));
            }

            return new TaskResult(true);
        }
    }
}
