/*
 * Builds semicolon-separated command files for an ORGTECH cash register and hands them over by
 * copying them into the folder set in Cale. The constructor sets capability flags.
 * InitModalitatiPlata and InitCoteTva fill the lists that the receipt builder searches by payment
 * method and VAT rate. A receipt goes to InternalDriver when one is set; otherwise
 * TiparesteBonSam4S writes item, discount, text and payment lines in that order. Cash in and cash
 * out each write a single line, and all three paths end in SendToPrinter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ControlLibrary2015;

namespace CashRegisters.Classes.Case {
    public class OrgtechPrinter : BaseCashRegister {
        /// <summary>
        /// Only capability flags are set here: file mode is supported, resident mode starts on, and
        /// Z reports and non-fiscal printing are off.
        /// </summary>
        public OrgtechPrinter() {
            this.ClassName = "OrgtechPrinter";

            this._useModel = false;
            this._useNumarCasa = false;
            this._useNumarZecimale = false;
            this._usePort = false;
            this._useText = true;
            this.PoateIntroduceSume = true;
            this.PoateScoateSume = true;
            this._poateTipariDateNefiscale = false; //poate tipari in format nefiscal
            this.PoateTipariRaportZ = false;

            this.SupportsFileMode = true;
            this.SupportsRezidentMode = true;
            this.RezidentMode = true;

            this.UseIndiciCoteTva = true;
            this.UseIndiciModalitatiPlata = true;

            this.Nume = "ORGTECH";
            this.DriverImplicit = "Sam4s";
            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
        }

        /// <summary>
        /// Offers indices "1" to "30" and preassigns five default methods. CARD maps to "3" and
        /// BONURI to "2", so an index is not the method's list position.
        /// </summary>
        public override void InitModalitatiPlata() {
            this.IndiciPlata = new List<String>();
            for (int i = 1; i <= 30; i++) {
                this.IndiciPlata.Add(i.ToString());
            }

            this.BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "2", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "4", true, "", ""));
            this.BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));


        }

        /// <summary>
        /// The base call runs first, and then both IndiciTVA ("0" to "8") and the rate list are
        /// rebuilt, so they end up as set here. Rates map to indices out of order: TvaMare to "1",
        /// 9 to "2", 5 to "4" and 0 to "3".
        /// </summary>
        public override void InitCoteTva() {
            base.InitCoteTva();
            this.IndiciTVA = new List<String>();
            for (int i = 0; i <= 8; i++) {
                this.IndiciTVA.Add(i.ToString());
            }

            this.BindingListCoteTVA = new BindingList<CotaTVA>();
            this.BindingListCoteTVA.Add(new CotaTVA(TvaMare, "1"));
            this.BindingListCoteTVA.Add(new CotaTVA(9, "2"));
            this.BindingListCoteTVA.Add(new CotaTVA(5, "4"));
            this.BindingListCoteTVA.Add(new CotaTVA(0, "3"));
 
        }

        /// <summary>
        /// An InternalDriver takes precedence; without one, the receipt is always written as an
        /// ORGTECH command file.
        /// </summary>
        protected override TaskResult TiparesteBonInternal() {
            if(this.InternalDriver != null) { 
             return this.InternalDriver.TiparesteBonFiscal();
            }

            return this.TiparesteBonSam4S();
        }


        private TaskResult TiparesteBonSam4S() {
            StringBuilder sb = new StringBuilder();
            string cod, descr, pret, cantitate, discount, adaos, tva;
            adaos = "0";
            discount = "0";
            // Articles named ADAOS, or starting with DISCOUNT, and articles with negative quantity
            // are not sent as sale lines. The overall discount is written once after the loop.
            foreach(Articol art in this.Articole) {
                descr = art.Denumire.Trim();
                if(descr == "ADAOS" || descr.StartsWith("DISCOUNT"))
                    continue;
                if(art.Cantitate < 0) continue;
                cod = VFP.LEFT(art.Cod, 14);
                descr = art.Denumire.Trim();
                // Invariant culture keeps a dot as decimal separator. Price 12.5 becomes "12.50"
                // and quantity 1.5 becomes "1.500" before VFP.PADL is applied with widths 10 and 8
                // and '0'.
                pret = VFP.PADL(art.PretUnitar.ToString("F2", CultureInfo.InvariantCulture).Replace(" ", ""), 10, '0');
                cantitate = VFP.PADL(art.Cantitate.ToString("F3", CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0');

                // A TVA that matches no configured rate falls back to index "0", which differs
                // from the "3" given to the 0 rate.
                tva = BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                // The adaos and discount fields are always "0", so per-article values are never
                // sent.
                sb.AppendLine("S;" + cod + ";" + descr + ";" + pret + ";" + cantitate + ";" + adaos + ";" + discount + ";" + tva + ";;");
            }

            // Only the absolute value is written, so -3.5 and 3.5 both give "3.50" before padding.
            if(TotalDiscountIncludingStorno != 0)
                sb.AppendLine("D;0;" + VFP.PADL(Math.Abs(this.TotalDiscountIncludingStorno).ToString("F2", CultureInfo.InvariantCulture), 10, '0'));

            if(this.UseText) {
                if(this.Client != null && Functions.IsCFValid(Client.CodFiscal)) { //logic -> IsCui
                    sb.AppendLine("P;" + VFP.LEFT("*************************************************************", 20)); //stinga, lungime, optional caracter
                    if(Client.Denumire.Trim() != String.Empty) {
                        sb.AppendLine("P;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 20));
                    }
                    sb.AppendLine("P;CUI: " + Client.CodFiscal.Trim().ToUpper());
                    sb.AppendLine("P;" + VFP.LEFT("*************************************************************", 20));
                }

                if(this.Text != String.Empty) {
                    // Only "\r\n" splits lines here, so text that uses bare "\n" breaks is printed
                    // as a single line.
                    foreach(string r in this.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)) {
                        sb.AppendLine("P;" + r.Trim());
                    }
                }

                if(this.AfiseazaOperatorPeBon == true) {
                    sb.AppendLine("P;Operator:" + this.Operator);
                }

                if(this.AfiseazaComandaPeBon == true) {
                    sb.AppendLine("P;Comanda:" + this.Comanda);
                }
            }

            decimal sumaIncasari = 0;
            // Only positive payments are sent, and those whose method has AcceptaRest false come
            // first. Within a group, NUMERAR sorts by the key "ZZZZZZZZZZZ", so it follows names
            // that sort lower.
            foreach(IncasareCasaMarcat inc in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire)) {
                // The check runs before writing, so the payment that crosses the total is still
                // written. With TotalBon 100, CARD 60 and NUMERAR 50, both lines are written and
                // any later payment is dropped.
                if(sumaIncasari >= TotalBon) break;
                // NUMERAR is sent with an empty amount when AfiseazaRest is off or AchitatIntegral
                // is true.
                if(inc.MetodaIncasare.Denumire == "NUMERAR" && (this.AfiseazaRest == false || this.AchitatIntegral == true)) {
                    sb.AppendLine("T;" + inc.MetodaIncasare.Indice + ";;");
                } else {
                    sb.AppendLine("T;" + inc.MetodaIncasare.Indice + ";" + VFP.LEFT(inc.Suma.ToString("F2", CultureInfo.InvariantCulture).Replace(" ", ""), 12) + ";");
                }
                sumaIncasari += inc.Suma;
            }

            return this.SendToPrinter(sb.ToString(), "orgtech");
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie) {
            StringBuilder sb = new StringBuilder();
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalSeparator = ".";
            // With an empty group separator and a dot, 1234.5 becomes "1234.50"; VFP.LEFT with 10
            // is then applied to that text.
            sb.AppendLine("I;1;+" + VFP.LEFT(suma.ToString("N2", nfi), 10) + ";");

            return this.SendToPrinter(sb.ToString(), "cashIn");
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie) {
            StringBuilder sb = new StringBuilder();
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberGroupSeparator = "";
            nfi.NumberDecimalSeparator = ".";
            sb.AppendLine("I;1;-" + VFP.LEFT(suma.ToString("N2", nfi), 10) + ";");

            return this.SendToPrinter(sb.ToString(), "cashOut");
        }

        private TaskResult SendToPrinter(string comenzi, string filename) {
            try {
                // The content is written in the application folder first and then copied over any
                // existing file in Cale. File.Delete does not fail when the target is absent. A
                // missing Cale folder throws, and that error becomes a failed TaskResult.
                string fileLocal = Application.StartupPath + "\\" + filename + ".bon";
                File.WriteAllText(fileLocal, comenzi);
                File.Delete(Path.GetFullPath(this.Cale) + "\\" + filename + ".bon");
                File.Copy(fileLocal, Path.GetFullPath(this.Cale) + "\\" + filename + ".bon", true);
            } catch(Exception ex) {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }

        
    }
}
