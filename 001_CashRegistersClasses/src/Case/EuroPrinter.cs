/*
 * Prints fiscal receipts and Z reports on Euro-family cash registers. It writes command text files
 * into the folder of the external driver executable at Cale, then starts that executable with
 * command-line arguments. Most models get numeric, semicolon-separated lines built by
 * TiparesteBonInternal and sent by SendToPrinter. Models 329 and 330 get a keyword-based format
 * from TiparesteBonEuro50 and an Elcomm.cfg file written by SendToPrinterEuro50. Each send returns
 * success as soon as the process is started, without waiting for it, so the result does not
 * reflect what the register did.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CashRegisters.Classes.Case
{
    public class EuroPrinter : BaseCashRegister
    {
        /// <summary>
        /// The PropertyChanged handler is attached only after CodModel is set to "1", so these
        /// starting values are the defaults and the handler does not revise them.
        /// </summary>
        public EuroPrinter()
        {
            ClassName = "EuroPrinter";
            _usePort = true;
            _useNumarCasa = true;
            _useModel = true;
            PoateTipariRaportZ = true;
            RezidentMode = false;
            _useText = true;
            UseIndiciModalitatiPlata = true;
            CodModel = "1";
            Nume = "EURO";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            PoateAfisaRest = false;
            PropertyChanged += EuroPrinter_PropertyChanged;
            DriverImplicit = "COMM2A";
            DefaultDriverList = new List<string> { "COMM2A" };
        }
        /// <summary>
        /// Reacts only to changes of CodModel. Models 329 and 330 turn off payment-method indices,
        /// Z reports and the register number, and every other model turns them back on, so
        /// switching back from a mini model restores the defaults.
        /// </summary>
        private void EuroPrinter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CodModel")
            {
                if (CodModel == "329" || CodModel == "330")
                {
                    UseIndiciModalitatiPlata = false;
                    PoateTipariRaportZ = false;
                    _useNumarCasa = false;
                }
                else
                {
                    UseIndiciModalitatiPlata = true;
                    PoateTipariRaportZ = true;
                    _useNumarCasa = true;
                }
            }
        }
        /// <summary>
        /// Models 329 and 330 override the driver to ELCOMM, which matches the separate receipt
        /// path and config file they use.
        /// </summary>
        public override void InitModeleCasa()
        {
            ModeleCasa = new List<ModelCasa> {

            new ModelCasa("1", "Euro 2000T Alpha - 2.400",14),
            new ModelCasa("2", "Euro 1000M",14),
            new ModelCasa("3", "Euro 1000T",14),
            new ModelCasa("5", "Euro 2000T Alpha - 10.000",14),
            new ModelCasa("10", "Euro 500T Handy - 2.100",14),
            new ModelCasa("11", "Euro 500T Handy - 1.000",14),
            new ModelCasa("12", "Euro 2500 TX",14),
            new ModelCasa("13", "Euro 500TX Handy - 2.100",20),
            new ModelCasa("14", "Euro 500TX Handy - 10.000",20),
            new ModelCasa("23", "Euro 2100TX\t- 8.000/26.000",20),
            new ModelCasa("26", "Euro 100T - 1.500",18),
            new ModelCasa("30", "Euro 200TX",24),
            new ModelCasa("329", "Euro-50T Mini",18) {
                DriverImplicit="ELCOMM",
                DriverList = new List<string> { "ELCOMM" }
            },
            new ModelCasa("330", "Euro-50TE Mini",18) {
                DriverImplicit="ELCOMM",
                DriverList = new List<string> { "ELCOMM" }
            },

          };
        }
        public override int NumarZecimale
        {
            get
            {
                // Models 1 through 14 always report 2 decimals whatever was set, and other models
                // use the base value. The setter still stores into the base, so for the listed
                // models a set value has no visible effect here.
                return (new[]{"1", "2", "3", "5", "10", "11", "12", "13", "14"}).Contains(CodModel)?2: base.NumarZecimale;
            }
            set
            {
                base.NumarZecimale = value;
            }
        }
        /// <summary>
        /// Each item becomes a line of the form 1;name;1;1;vat-index;price;quantity;0, with an
        /// extra ;1 for model 30. Then come one optional discount line (7;...), payment lines
        /// (5;amount;index;0;0) and optional text lines, all sent to the driver with SendToPrinter.
        /// </summary>
        protected override TaskResult TiparesteBonInternal()
        {
            if (CodModel == "329" || CodModel == "330")
            {
                return TiparesteBonEuro50();
            }
            string denumireArticol;
            string pretArticol;
            string cantitateArticol;
            string cota;
            string comentariu = "";
            decimal totalBon = TotalBon;
            if (CodModel == "30") comentariu = ";1";
            // Falls back to a default ModelCasa when the code is unknown. SingleOrDefault would
            // throw if the list held the same code twice.
            var modelCasa = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa()).SingleOrDefault();
            if (modelCasa.MaxPluName == -1) return new TaskResult("Eroare de configurare casa. Numarul maxim de caracatere pentru denumirea articolului este -1");
            // An empty group separator makes "N0" give bare digits, so 1234567 becomes "1234567"
            // and not "1,234,567", which keeps the fields free of extra characters.
            var nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            StringBuilder comanda = new StringBuilder();
            // The client block is printed only with text enabled and a fiscal code that passes
            // IsCFValid. It is framed by two star rows cut to the model's name width.
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                comanda.AppendLine("1;" + "*************************************************************".LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
                if (Client.Denumire.Trim() != string.Empty) comanda.AppendLine("1;" + Client.Denumire.Trim().ToUpper().LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
                comanda.AppendLine("1;" + "CUI: " + Client.CodFiscal.Trim().ToUpper() + ";8;1;1;100;1000;0;1");
                comanda.AppendLine("1;" + "*************************************************************".LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
            }
            foreach (var item in Articole)
            {
                denumireArticol = item.Denumire.Trim();
                // The price is sent as an integer in the smallest unit. For example, 12.34 with 2
                // decimals becomes 1234.
                pretArticol = Math.Round(item.PretTVA*(decimal)Math.Pow(10,NumarZecimale),NumarZecimale).ToString("N0", nfi);
                // The quantity is sent in thousandths, so 1.5 becomes "1500".
                cantitateArticol = (item.Cantitate*1000).ToString("N0", nfi);
                // A VAT rate missing from BindingListCoteTVA falls back to index "0".
                cota = BindingListCoteTVA.Where(a => a.TVA == item.TVA).DefaultIfEmpty(new CotaTVA(0,"0")).First().Indice;
                if (denumireArticol == "ADAOS" ||
                    denumireArticol.StartsWith("DISCOUNT") ||
                    item.Cantitate < 0) continue;
                denumireArticol = denumireArticol.LEFT(modelCasa.MaxPluName);
                comanda.Append("1");
                comanda.Append(";" + denumireArticol);
                comanda.Append(";" + 1);
                comanda.Append(";1");
                comanda.Append(";" + cota);
                comanda.Append(";" + pretArticol.LEFT(8));
                comanda.Append(";" + cantitateArticol.LEFT(14));
                comanda.Append(";" + "0");
                comanda.Append(comentariu);
                comanda.AppendLine();
            }
            if (TotalDiscountIncludingStorno != 0)
            {
                decimal total = Math.Abs(TotalDiscountIncludingStorno);
                comanda.Append("7;1;1;1");
                // Models 23, 26 and 30 take the discount as an amount in hundredths, flagged ;1.
                // Other models take a percentage in hundredths of a percent of totalBon plus the
                // discount, flagged ;0. For example, a discount of 10 with totalBon 90 gives
                // 10*10000/100 = "1000", meaning 10.00%.
                if ((new[] { "23", "26", "30" }).Contains(CodModel)) comanda.AppendLine(";" + (total * 100).ToString("N0", nfi).LEFT(8) + ";1"); 
                else comanda.AppendLine(";" + (total*10000/(totalBon+total)).ToString("N0", nfi).Replace(" ","").LEFT(5) + ";0");
            }
            decimal paid = 0;
            // Only positive payments are sent. Methods whose AcceptaRest is false come first, then
            // the rest by name, with NUMERAR sorted last, so cash is the final and change-giving
            // entry.
            foreach (var item in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => (b.MetodaIncasare.Denumire == "NUMERAR") ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // The check runs before a payment is added. With a total of 100, a card of 60 and
                // cash of 50, both lines are sent (cash in full), and only payments after the
                // total is reached are dropped.
                if (paid >= totalBon) break;
                comanda.Append("5");
                // The amount is scaled like the price but not rounded first, so "N0" formatting
                // does the rounding.
                string suma = (item.Suma * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", nfi).LEFT(8);
                comanda.Append(";" + suma);
                comanda.Append(";" + item.MetodaIncasare.Indice);
                comanda.AppendLine(";0;0");
                paid += item.Suma;
            }
            if (UseText)
            {
                if (Text != string.Empty) comanda.AppendLine("1;" + Text.LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
                if (AfiseazaOperatorPeBon) comanda.AppendLine("1;" + ("Operator:" + Operator).LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
                if (AfiseazaComandaPeBon) comanda.AppendLine("1;" + ("Comanda:" + Comanda).LEFT(modelCasa.MaxPluName) + ";8;1;1;100;1000;0;1");
            }
            return SendToPrinter(comanda.ToString());
        }
        /// <summary>
        /// Item lines are SI;name;price;vat-index;quantity;*;1;unit. Amounts keep a "." decimal
        /// point, which matches the dec_sep=. written to Elcomm.cfg. Text lines are PL, cut to 17
        /// characters regardless of the model's name width. The client block comes after the items,
        /// not before.
        /// </summary>
        private TaskResult TiparesteBonEuro50()
        {
            string denumireArticol;
            string pretArticol;
            string cantitateArticol;
            string cota;
            string comentariu = "1";
            string unitateMasura;
            decimal totalBon = TotalBon;
            var modelCasa = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa()).SingleOrDefault();
            if (modelCasa.MaxPluName == -1) return new TaskResult("Eroare de configurare casa. Numarul maxim de caracatere pentru denumirea articolului este -1");
            var nfi = new NumberFormatInfo(); nfi.NumberGroupSeparator = "";
            StringBuilder comanda = new StringBuilder();
            foreach (var item in Articole)
            {
                // The name is cut to width before the ADAOS and DISCOUNT checks, the reverse of
                // the order in the other receipt path.
                denumireArticol = item.Denumire.Trim().LEFT(modelCasa.MaxPluName);
                if (denumireArticol == "ADAOS" ||
                    denumireArticol.StartsWith("DISCOUNT") ||
                    item.Cantitate < 0) continue;

                // The price is sent with two decimals whatever NumarZecimale is, so 12.5 becomes
                // "12.50". Quantities use three decimals, so 1.5 becomes "1.500".
                pretArticol = Math.Round(item.PretTVA, NumarZecimale).ToString("N2", nfi).LEFT(8);
                cantitateArticol = item.Cantitate.ToString("N3", nfi);
                cota = BindingListCoteTVA.Where(a => a.TVA == item.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                unitateMasura = item.UnitateMasura.LEFT(3);

                comanda.Append("SI");
                comanda.Append(";" + denumireArticol);
                comanda.Append(";" + pretArticol);
                comanda.Append(";" + cota);
                comanda.Append(";" + cantitateArticol.LEFT(14));
                comanda.Append(";" + "*");
                comanda.Append(";" + comentariu);
                comanda.Append(";" + unitateMasura);
                comanda.AppendLine();
            }
            // The discount is sent as a subtotal command ST followed by -V with the absolute
            // amount. This differs from the percentage form used for the other models.
            if (TotalDiscountIncludingStorno != 0)
            {
                decimal total = Math.Abs(TotalDiscountIncludingStorno);
                comanda.AppendLine("ST");
                comanda.AppendLine("-V;" + total.ToString("N2", nfi).LEFT(8));
            }
            if (UseText && Client != null && Functions.IsCFValid(Client.CodFiscal))
            {
                comanda.AppendLine("PL;" + "*************************************************************".LEFT(17));
                if (Client.Denumire.Trim() != string.Empty) comanda.AppendLine("PL;" + Client.Denumire.Trim().ToUpper().LEFT(17));
                comanda.AppendLine("PL;" + "CUI: " + Client.CodFiscal.Trim().ToUpper());
                comanda.AppendLine("PL;" + "*************************************************************".LEFT(17));
            }
            if (UseText)
            {
                if (Text != string.Empty) comanda.AppendLine("PL;" + Text.LEFT(17));
                if (AfiseazaOperatorPeBon) comanda.AppendLine("PL;" + ("Operator:" + Operator).LEFT(17));
                if (AfiseazaComandaPeBon) comanda.AppendLine("PL;" + ("Comanda:" + Comanda).LEFT(17));
            }
            decimal paid = 0;
            foreach (var item in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest)
                .ThenBy(b => (b.MetodaIncasare.Denumire == "NUMERAR") ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (paid >= totalBon) break;
                string metodaDePlata;
                // The three known method names map to the driver's words. Any other name is passed
                // through unchanged.
                switch (item.MetodaIncasare.Denumire)
                {
                    case "BONURI":
                        metodaDePlata = "check";
                        break;
                    case "CARD":
                        metodaDePlata = "card";
                        break;
                    case "NUMERAR":
                        metodaDePlata = "cash";
                        break;
                    default:
                        metodaDePlata = item.MetodaIncasare.Denumire;
                        break;
                }
                comanda.AppendLine("PV;" + item.Suma.ToString("N2", nfi).LEFT(8) + ";" + metodaDePlata + ";national");
                paid += item.Suma;
            }
            return SendToPrinterEuro50(comanda.ToString());
        }

        /// <summary>
        /// For models other than 329 and 330, this creates an empty raportZ.txt and runs the driver
        /// with operation 13. The call reports success once the process has started.
        /// </summary>
        public override TaskResult TiparesteRaportZ()
        {
            if (CodModel == "329" || CodModel == "330")
            {
                return TiparesteRaportZEuro50();
            }
            try
            {
                // The files go into the executable's folder, and the process's working directory
                // is set there, so the relative data_file name in the arguments resolves to this
                // file.
                string dir = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                string a = dir + "/raportZ.txt";
                if (File.Exists(a)) File.Delete(a);
                File.WriteAllText(a, "");
                string arg = "/t /RO /com:" + PortName + " /speed:" + PortSpeed + " /ecr:" + CodModel + " /num:" + NumarCasa + " /o:13 /data_file:\"raportZ.txt\"";
                Process.Start(new ProcessStartInfo(Cale, arg) { WorkingDirectory = Path.GetFullPath(dir) });
            }
            catch (Exception er)
            {
                return new TaskResult(Functions.GetFullErrorMessage(er, true));
            }
            return new TaskResult(true);
        }
        private TaskResult TiparesteRaportZEuro50()
        {
            return new TaskResult("Tiparirea raportului Z nu a fost implementata pentru acest model.");
        }
        /// <summary>
        /// The default operation is 18. Models 23, 26 and 30, or any model with FolosesteFunctia81
        /// set, use 81.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                string op = "18";
                if (CodModel == "23" || CodModel == "26" || CodModel == "30"|| FolosesteFunctia81) op = "81";
                string dir = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                string dataFile = dir + "/euro.txt";
                // The old command file is removed first, so the driver never reads leftovers from
                // an earlier receipt.
                if (File.Exists(dataFile)) File.Delete(dataFile);
                File.WriteAllText(dataFile, comenzi);
                string arg = "/t /ro /com:" + PortName + " /speed:" + PortSpeed + " /ecr:" + CodModel + " /num:" + NumarCasa + " /o:" + op
                    + " /data_file:\"euro.txt\"";
                Process.Start(new ProcessStartInfo(Cale, arg) { WorkingDirectory = Path.GetFullPath(dir) });
            }
            catch (Exception er)
            {
                return new TaskResult(Functions.GetFullErrorMessage(er, true));
            }
            return new TaskResult(true);
        }
        /// <summary>
        /// The driver config is rebuilt on every receipt from the current model, port and speed, so
        /// changes to those settings take effect on the next sale. The receipt lines go to
        /// euro50.txt beside it.
        /// </summary>
        private TaskResult SendToPrinterEuro50(string comenzi)
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                string configFile = dir + "/Elcomm.cfg";
                if (File.Exists(configFile)) File.Delete(configFile);
                File.WriteAllText(configFile, "country=ro" + Environment.NewLine + 
                    "ecr=" + CodModel + Environment.NewLine + 
                    "file_mode=csv" + Environment.NewLine + 
                    "port="+PortName+":"+PortSpeed+",n,8,1" + Environment.NewLine + 
                    "item_sep=;" + Environment.NewLine + 
                    "str_sep=" + Environment.NewLine + 
                    "dec_sep=." + Environment.NewLine + 
                    "encoding=UTF-8");
                string dataFile = dir + "/euro50.txt";
                if (File.Exists(dataFile)) File.Delete(dataFile);
                File.WriteAllText(dataFile, comenzi);
                // The file is named relative to the working directory set below.
                string arg = "/receipt:registration:sale /file:euro50.txt";
                Process.Start(new ProcessStartInfo(Cale, arg) { WorkingDirectory = Path.GetFullPath(dir) });
            }
            catch (Exception er)
            {
                return new TaskResult(Functions.GetFullErrorMessage(er, true));
            }
            return new TaskResult(true);
        }
    }
}
