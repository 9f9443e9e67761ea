/*
 * Drives PARTNER cash registers through command files whose layout depends on the chosen driver
 * and, for cash in and cash out, on the model code. The constructor sets defaults and subscribes
 * to PropertyChanged, so later changes to CodModel or Driver refresh the description and report
 * flags. InitModeleCasa lists the models with their allowed drivers. Every operation first defers
 * to InternalDriver when one is set. Otherwise receipts, cash movements and Z reports are built as
 * text and passed to SendToPrinter. In resident mode SendToPrinter drops the file into the Cale
 * folder; otherwise it starts the program at Cale with the file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ControlLibrary2015;

namespace CashRegisters.Classes.Case {
    /// <summary>
    /// Model: 500
    /// </summary>
    public class PartnerPrinter : BaseCashRegister {

        /// <summary>
        /// CodModel starts at "---", the first entry of InitModeleCasa, and DefaultDriverList
        /// matches that entry's DriverList.
        /// </summary>
        public PartnerPrinter() {
            this.ClassName = "PartnerPrinter";

            this.CodModel = "---";
            this.Nume = "PARTNER";
            this._useModel = true;
            this._usePort = false;
            this._useText = true;
            this.PoateIntroduceSume = true;
            this.PoateScoateSume = true;
            this.PoateTipariRaportZ = true;

            this.UseIndiciModalitatiPlata = true;

            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            this.SupportsRezidentMode = true;
            this.RezidentMode = true;
            this.DriverImplicit = "FiscalNet";
            this.DefaultDriverList = new List<string> { "VSU", "DriverPartner", "FiscalNet" };
            // Subscribing here keeps the description and report flags in step with later property
            // changes.
            this.PropertyChanged += PartnerPrinter_PropertyChanged;
        }

        /// <summary>
        /// Runs for any property name. It always clears PoateTipariRaportX and sets
        /// PoateTipariRaportZ to true when Driver is FiscalNet, but never sets it back to false for
        /// other drivers.
        /// </summary>
        private void PartnerPrinter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if(e.PropertyName == "CodModel") {
                // Only a CodModel change copies the model's description over Descriere.
                this.Descriere = this.ModelCasa.Descriere;
            }
            this.PoateTipariRaportX = false;
            if(this.Driver == "FiscalNet")
                this.PoateTipariRaportZ = true;
        }

        public override void InitModalitatiPlata() {
            this.IndiciPlata = new List<String>();
            // Indices "0" to "20" are offered. The five defaults use CARD on "3" and BONURI on
            // "2", so an index is not the list order.
            for(int i = 0; i <= 20; i++) {
                this.IndiciPlata.Add(i.ToString().Trim());
            }

            this.BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "2", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "4", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        /// <summary>
        /// Each model carries its own default driver and allowed drivers. 500 and 500EJ allow VSU
        /// and FiscalNet, 200 and 600 allow DriverPartner and FiscalNet, and "---" allows all
        /// three. The numeric argument is 26 for the first three entries and 22 for 200 and 600.
        /// </summary>
        public override void InitModeleCasa() {
            this.ModeleCasa = new List<ModelCasa>();
            this.ModeleCasa.Add(new ModelCasa("---", "Nu conteaza", 26) { Descriere = "Driver-ul casei de marcat se numeste VSU si il puteti obtine de la furnizorul casei de marcat.", DriverImplicit = "FiscalNet", DriverList = new List<string> { "VSU", "DriverPartner", "FiscalNet" } });
            this.ModeleCasa.Add(new ModelCasa("500", "Partner 500", 26) { Descriere = "Driver-ul casei de marcat se numeste VSU si il puteti obtine de la furnizorul casei de marcat.", DriverImplicit = "VSU", DriverList = new List<string> { "VSU", "FiscalNet" } });
            this.ModeleCasa.Add(new ModelCasa("500EJ", "Partner 500EJ", 26) { Descriere = "Driver-ul casei de marcat se numeste VSU si il puteti obtine de la furnizorul casei de marcat.", DriverImplicit = "VSU", DriverList = new List<string> { "VSU", "FiscalNet" } });
            this.ModeleCasa.Add(new ModelCasa("200", "Partner 200", 22) { Descriere = "Driver-ul casei de marcat il puteti obtine de la furnizorul casei de marcat.", DriverImplicit = "FiscalNet", DriverList = new List<string> { "DriverPartner", "FiscalNet" } });
            this.ModeleCasa.Add(new ModelCasa("600", "Partner 600", 22) { Descriere = "Driver-ul casei de marcat il puteti obtine de la furnizorul casei de marcat.", DriverImplicit = "FiscalNet", DriverList = new List<string> { "DriverPartner", "FiscalNet" } });
        }

        /// <summary>
        /// Without InternalDriver, only VSU and DriverPartner build files. Any other driver,
        /// including the default FiscalNet, gets a failed result with the not-implemented message.
        /// </summary>
        protected override TaskResult TiparesteBonInternal() {
            if(this.InternalDriver != null) { 
             return this.InternalDriver.TiparesteBonFiscal();
            }

            if(this.Driver == "VSU") {
                return this.TiparesteBonVSU();
            } else if(this.Driver == "DriverPartner") {
                return this.TiparesteBonDriverPartner();
            } else {
                return new TaskResult("Operatia nu a fost implementata.");
            }
        }

        /// <summary>
        /// Writes free text, operator, order and client lines before the articles, then sale lines,
        /// discount and payments. All amounts use a comma as decimal separator, and every line ends
        /// in a semicolon.
        /// </summary>
        private TaskResult TiparesteBonVSU() {
            string cod = string.Empty;
            string descr, pret, cantit, cota;
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalSeparator = ",";
            StringBuilder sb = new StringBuilder();
            if(this.UseText) {
                if(this.Text != string.Empty) {
                    foreach(string r in this.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)) {
                        sb.AppendLine("P;" + r + ";");
                    }
                }

                if(this.AfiseazaOperatorPeBon == true) {
                    sb.AppendLine("P;" + VFP.LEFT("Operator:" + this.Operator, ModelCasa.MaxPluName) + ";");
                }

                if(this.AfiseazaComandaPeBon == true) {
                    sb.AppendLine("P;" + VFP.LEFT("Comanda:" + this.Comanda, ModelCasa.MaxPluName) + ";");
                }

                // The client block uses a fixed width of 24 with star separators, while the
                // operator and order lines are cut to ModelCasa.MaxPluName.
                if(this.Client != null && Functions.IsCFValid(Client.CodFiscal)) { //logic -> IsCui
                    sb.AppendLine("P;" + VFP.LEFT("*************************************************************", 24) + ";"); //stinga, lungime, optional caracter
                    if(Client.Denumire.Trim() != String.Empty) {
                        sb.AppendLine("P;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 24) + ";");
                    }
                    sb.AppendLine("P;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";");
                    sb.AppendLine("P;" + VFP.LEFT("*************************************************************", 24) + ";");
                }
            }
            int count = 0;
            foreach(Articol art in this.Articole) {
                descr = art.Denumire.Trim();
                if(descr == "ADAOS" || descr.StartsWith("DISCOUNT"))
                    continue;
                if(art.Cantitate < 0) continue;
                cod = art.Cod;
                // Articles without a code get one from a counter that counts only such articles,
                // so the first becomes "100001" and the second "100002".
                if(string.IsNullOrWhiteSpace(cod)) {
                    count++;
                    cod = "10000" + count.ToString();
                }

                descr = art.Denumire.Trim();
                // PretTVA is used with a comma, so 12.5 gives "12,50" and quantity 1.5 gives
                // "1,500".
                pret = art.PretTVA.ToString("N2", nfi);
                cantit = art.Cantitate.ToString("N3", nfi);

                // This class does not override InitCoteTva, so the rates come from
                // BaseCashRegister. A rate that matches none of them falls back to index "0".
                cota = this.BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // The description is cut to 26 characters whatever the model.
                descr = VFP.LEFT(descr, 26);
                sb.Append("S");
                sb.Append(";" + cod);    //cod inventar
                sb.Append(";" + descr);    //denumire //descriere
                sb.Append(";" + VFP.LEFT(pret, 15));    //pret
                sb.Append(";" + VFP.LEFT(cantit, 14));    //cantitate
                sb.Append(";1;1");  //nu conteaza informatia
                sb.Append(";" + cota); //grupa TVA
                sb.Append(";;");    //nu conteaza informatia
                sb.AppendLine();
            }

            // The absolute discount is sent once; for example, -3.5 becomes "D;4;3,50;;".
            if(this.TotalDiscountIncludingStorno != 0)
                sb.AppendLine("D;4;" + Math.Abs(this.TotalDiscountIncludingStorno).ToString("N2", nfi) + ";;");

            decimal sumaIncasari = 0;
            // Uses the same ordering and cut-off as the other receipt builder: positive payments
            // only, AcceptaRest false first, NUMERAR after lower-sorting names in its group, and a
            // stop once the written sum reaches TotalBon.
            foreach(IncasareCasaMarcat inc in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire)) {
                if(sumaIncasari >= TotalBon) break;
                if(inc.MetodaIncasare.Denumire == "NUMERAR" && (this.AfiseazaRest == false || this.AchitatIntegral == true)) {
                    sb.AppendLine("T;" + inc.MetodaIncasare.Indice + ";;;");
                } else {
                    //tip, SUMA
                    sb.AppendLine("T;" + inc.MetodaIncasare.Indice + ";" + VFP.LEFT(inc.Suma.ToString("N2", nfi), 15) + ";;");
                }
                sumaIncasari += inc.Suma;
            }
            // The name already includes its extension, and SendToPrinter uses it as given.
            return this.SendToPrinter(sb.ToString(), "data_in.bon");
        }

        /// <summary>
        /// Produces the DriverPartner layout for cashfile.inp. Amounts are in hundredths and
        /// quantities in thousandths, without separators. Sale lines come first, then discount,
        /// text and payments.
        /// </summary>
        private TaskResult TiparesteBonDriverPartner() {
            string descr, pret, cantitate;
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalSeparator = ".";
            StringBuilder sb = new StringBuilder();
            foreach(Articol art in this.Articole) {
                descr = art.Denumire.Trim();
                if(descr == "ADAOS" || descr.StartsWith("DISCOUNT"))
                    continue;
                if(art.Cantitate < 0) continue;
                descr = art.Denumire.Trim();
                // Price 12.5 becomes "1250" and quantity 1.5 becomes "1500". The empty group
                // separator keeps N0 from inserting separators into larger numbers.
                pret = (art.PretTVA * 100).ToString("N0", nfi).Replace(" ", "");
                cantitate = (art.Cantitate * 1000).ToString("N0", nfi).Replace(" ", "");

                string tva = BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // The fields are name, quantity, price and VAT index, with no article code, unlike
                // the VSU line.
                sb.AppendLine("S;" + VFP.LEFT(descr, ModelCasa.MaxPluName) + ";" + cantitate + ";" + pret + ";" + tva + ";");
            }

            if(TotalDiscountIncludingStorno != 0) {
                // A discount is sent as a subtotal line followed by a value line in hundredths;
                // for example, 3.5 gives "DV;350;".
                sb.AppendLine("ST;");
                sb.AppendLine("DV;" + Math.Abs(this.TotalDiscountIncludingStorno * 100).ToString("N0", nfi).Replace(" ", "") + ";");
            }

            if(this.UseText) {
                if(this.Text != String.Empty) {
                    foreach(string r in this.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)) {
                        // The trailing field is 0 for free text, 1 for operator and order lines, 2
                        // for the client name and 3 for CodFiscal.
                        sb.AppendLine("T;" + VFP.LEFT(r, 32) + ";0;");
                    }
                }
                if(this.AfiseazaOperatorPeBon == true) {
                    sb.AppendLine("T;" + VFP.LEFT("Operator:" + this.Operator, ModelCasa.MaxPluName) + ";1;");
                }

                if(this.AfiseazaComandaPeBon == true) {
                    sb.AppendLine("T;" + VFP.LEFT("Comanda:" + this.Comanda, ModelCasa.MaxPluName) + ";1;");
                }

                if(this.Client != null && Functions.IsCFValid(Client.CodFiscal)) { //logic -> IsCui
                    if(Client.Denumire.Trim() != String.Empty) {
                        sb.AppendLine("T;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 32) + ";2;");
                    }
                    sb.AppendLine("T;" + Client.CodFiscal.Trim().ToUpper() + ";3;");
                }
            }

            decimal sumaIncasari = 0;
            foreach(IncasareCasaMarcat inc in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire)) {
                if(sumaIncasari >= TotalBon) break;
                // Every payment carries its amount in hundredths; unlike VSU, NUMERAR is never
                // sent with an empty amount.
                sb.AppendLine("P;" + inc.MetodaIncasare.Indice + ";" + (inc.Suma * 100).ToString("N0", nfi).Replace(" ", "") + ";");
                sumaIncasari += inc.Suma;
            }
            return this.SendToPrinter(sb.ToString(), "cashfile.inp");
        }

        /// <summary>
        /// Models 200 and 600 write an amount-only line in hundredths to cashfile.inp, so 25.5
        /// gives "I;2550;". Other models get "I;1;+25,50;" in cash_in.bon. Math.Abs makes the sign
        /// depend only on the method, not on the argument.
        /// </summary>
        public override TaskResult IntroduSuma(decimal suma, string explicatie) {
            if(this.InternalDriver != null) {
                return this.InternalDriver.IntroduSuma(suma, explicatie);
            }

            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            if(this.CodModel == "200" || this.CodModel == "600") {
                return this.SendToPrinter("I;" + Math.Abs(suma * 100).ToString("N0", nfi) + ";", "cashfile.inp");
            }

            nfi.NumberDecimalSeparator = ",";
            return this.SendToPrinter("I;1;+" + VFP.LEFT(Math.Abs(suma).ToString("N2", nfi), 10) + ";", "cash_in.bon");
        }

        /// <summary>
        /// Mirrors IntroduSuma: 200 and 600 use an "O;" line such as "O;2550;", and the rest write
        /// "I;1;-25,50;" to cash_out.bon.
        /// </summary>
        public override TaskResult ScoateSuma(decimal suma, string explicatie) {
            if(this.InternalDriver != null) {
                return this.InternalDriver.ScoateSuma(suma, explicatie);
            }

            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            if(this.CodModel == "200" || this.CodModel == "600") {
                return this.SendToPrinter("O;" + Math.Abs(suma * 100).ToString("N0", nfi) + ";", "cashfile.inp");
            }

            nfi.NumberDecimalSeparator = ",";
            return this.SendToPrinter("I;1;-" + VFP.LEFT(Math.Abs(suma).ToString("N2", nfi), 10) + ";", "cash_out.bon");
        }

        /// <summary>
        /// X reports and XML export work only through InternalDriver; otherwise they return the
        /// not-implemented failure.
        /// </summary>
        public override TaskResult TiparesteRaportX() {
            if(this.InternalDriver != null) {
                return this.InternalDriver.TiparesteRaportX();
            }

            return new TaskResult("Operatia nu a fost implementata.");
        }

        /// <summary>
        /// The Z command is the same for both layouts; only the target file name changes with the
        /// driver.
        /// </summary>
        public override TaskResult TiparesteRaportZ() {
            if(this.InternalDriver != null) {
                return this.InternalDriver.TiparesteRaportZ();
            }

            if(this.Driver == "DriverPartner") {
                return this.SendToPrinter("Z;", "cashfile.inp");
            }

            return this.SendToPrinter("Z;", "z_report.bon");
        }

        public override TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa) {
            if(this.InternalDriver != null) {
                return this.InternalDriver.ExportToXml(cale, deLa, panaLa);
            }

            return new TaskResult("Operatia nu a fost implementata.");
        }

        /// <summary>
        /// Always stages the content in partner.bon under the application folder, whatever
        /// numeFisier is. It then removes the old target and its .log file before copying.
        /// </summary>
        private TaskResult SendToPrinter(string comenzi, string numeFisier) {
            try {
                string fileLocal = Application.StartupPath + "\\partner.bon";
                File.WriteAllText(fileLocal, comenzi);
                string calePrinter;
                // In resident mode Cale is treated as the target folder; otherwise Cale is a
                // program path, and the file goes to the folder containing it.
                if(RezidentMode) {
                    calePrinter = Path.GetFullPath(this.Cale) + "\\";
                } else {
                    calePrinter = Path.GetDirectoryName(Path.GetFullPath(this.Cale)) + "\\";
                }
                File.Delete(calePrinter + "" + numeFisier);
                File.Delete(calePrinter + "" + numeFisier + ".log");
                File.Copy(fileLocal, calePrinter + "" + numeFisier, true);

                if(this.RezidentMode == false) { //se deschide direct tiparirea
                    // The program at Cale is started with the file name as argument, from the
                    // folder holding the file. It is not waited for, so success means only that
                    // the file was placed and the process was launched.
                    Process.Start(new ProcessStartInfo(Path.GetFullPath(this.Cale), numeFisier) { UseShellExecute = false, WorkingDirectory = Path.GetFullPath(calePrinter) });
                }
            } catch(Exception ex) {
                // Any file or launch error becomes a failed TaskResult with the full error message
                // instead of propagating.
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }
    }
}
