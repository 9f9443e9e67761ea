/*
 * Drives a SAPEL register by dropping a text file into the folder watched by its ASID driver. Each
 * receipt first reloads setari from asid.ini, which sits next to the Cale file. The build that
 * follows then uses those settings for the line markers and field widths. SendToPrinter uses the
 * same dictionary for the output folder and extension. Items become comma-separated lines with
 * amounts in hundredths. Discount, text and payment lines start with a marker character taken from
 * the settings.
 */
using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
namespace CashRegisters.Classes.Case
{
    //driverul pentru casele de marcat SAPEL

    public class SapelPrinter : BaseCashRegister
    {
        /// <summary>
        /// Holds the built-in defaults. Only these keys can be overridden from asid.ini. The CH*
        /// entries are line-prefix markers, and DESCRIERE and PRET are field widths read back with
        /// int.Parse.
        /// </summary>
        private Dictionary<string, string> setari = new Dictionary<string, string>();

        public SapelPrinter()
        {
            ClassName = "SapelPrinter";

            setari.Add("BONDIR", @"c:\ASID\");
            setari.Add("OKDIR", @"c:\ASID\BONOK\");
            setari.Add("ERRDIR", @"c:\ASID\BONERR\");
            setari.Add("EXTENSIE", @".TXT");
            setari.Add("CHREDA", @"#");
            setari.Add("CHREDAS", @"$");
            setari.Add("CHREDP", @"%");
            setari.Add("CHREDPS", @".");
            setari.Add("CHTOT", @"<");
            setari.Add("CHCARD", @"@");
            setari.Add("CHLINE", @"=");
            setari.Add("CHCREDIT", @"?");
            setari.Add("CHBONVAL", @"[");
            setari.Add("CHVALUTA", @"]");
            setari.Add("CHCEC", @"*");
            setari.Add("CHSUBTOTAL", @"+");
            setari.Add("CHPROGVAL", @"-");
            setari.Add("CHPRINTPROG", @"1");
            setari.Add("DESCRIERE", @"20");
            setari.Add("PRET", @"8");

            _useModel = false;
            _useNumarCasa = false;
            _useNumarZecimale = false;
            _usePort = false;
            _useText = true;

            RezidentMode = false;

            PoateIntroduceSume = false;
            PoateScoateSume = false;

            _poateTipariDateNefiscale = false;
            PoateTipariRaportZ = false;

            _poateAfisaRest = false;

            UseIndiciCoteTva = true;
            UseIndiciModalitatiPlata = false;

            //specifice acestei case
            Nume = "SAPEL";
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            TextCaleFisierInterfata = "Cale fisier de configurare asid.ini";
            DriverImplicit = "ASID";
        }

        public override void InitCoteTva()
        {
            base.InitCoteTva();

            IndiciTVA = new List<string> { };
            // Offers the indices "01" to "09" as choices.
            for (int i = 1; i <= 9; i++)
            {
                IndiciTVA.Add("0" + i.ToString());
            }

            BindingListCoteTVA = new BindingList<CotaTVA>();

            // The standard rate maps to 01, 9 to 02, 5 to 04 and 0 to 03. If two entries share a
            // rate, the lookup in TiparesteBonInternal takes the first one.
            BindingListCoteTVA.Add(new CotaTVA(TvaMare, "01"));
            BindingListCoteTVA.Add(new CotaTVA(9, "02"));
            BindingListCoteTVA.Add(new CotaTVA(5, "04"));
            BindingListCoteTVA.Add(new CotaTVA(0, "03"));
        }

        private TaskResult ReadSettingsFromAsid()
        {
            //aceasta este doar pentru propietatile care sunt deja definite, nu le adauga

            //1. citesc din asid.ini
            //2. aranjez fiecare proprietate dupa "="

            try
            {
                // A missing or unreadable asid.ini returns a failure, and the receipt is then
                // abandoned before anything is written.
                foreach (var i in File.ReadAllLines(Path.GetDirectoryName(Cale) + "\\asid.ini"))
                {
                    if (i.Trim() == string.Empty)
                    {
                        continue;
                    }
                    // Lines without a key before "=" are not matched. Keys are compared
                    // case-sensitively and without trimming, and unknown keys are ignored.
                    var setare = i.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

                    if (setari.ContainsKey(setare[0]))
                    {
                        // The value is taken by removing "KEY=" from the whole line, so values
                        // containing "=" survive. For "CHLINE==", the split yields only "CHLINE",
                        // and the value becomes "=".
                        setari[setare[0]] = i.Replace(setare[0] + "=", "");
                    }
                }
            }
            catch (Exception ex)
            {
                return new TaskResult(ex.GetFullErrorMessage(true));
            }

            return new TaskResult(true);
        }

        protected override TaskResult TiparesteBonInternal()
        {
            var tr = ReadSettingsFromAsid();
            if (!tr.Success)
            {
                return tr;
            }

            var sb = new StringBuilder();

            string descriere;
            string pret;
            string cantitate;
            // Items whose rate is not in the table fall back to "01".
            string tva = "01";
            foreach (Articol articol in Articole)
            {
                descriere = articol.Denumire.Trim();
                if (descriere == "ADAOS" || descriere.StartsWith("DISCOUNT") || articol.Cantitate < 0)
                {
                    continue;
                }
                // The description is padded with spaces to the DESCRIERE width, which is 20 unless
                // overridden.
                descriere = VFP.PADR(descriere, int.Parse(setari["DESCRIERE"]), ' ');
                // Quantity uses three decimals with a "." separator and is zero-padded to 8, so
                // 1.5 becomes "0001.500".
                cantitate = VFP.PADL(articol.Cantitate.ToString("F3", System.Globalization.CultureInfo.InvariantCulture).Replace(" ", ""), 8, '0');
                // Price is sent in hundredths, zero-padded to the PRET width, so 12.34 with width
                // 8 becomes "00001234".
                pret = VFP.PADL((articol.PretTVA * 100).ToString("F0").Replace(" ", ""), int.Parse(setari["PRET"]), '0');
                tva = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "01")).First().Indice;
                sb.AppendLine(descriere + "," + cantitate + "," + pret + "," + tva);
            }

            if (TotalDiscountIncludingStorno != 0)
            {
                // The discount is sent as a positive amount in hundredths after CHREDAS, so -5
                // with the defaults gives "$00000500".
                sb.AppendLine(setari["CHREDAS"] + VFP.PADL((Math.Abs(TotalDiscountIncludingStorno) * 100).ToString("F0").Replace(" ", ""), 8, '0'));
            }

            // Free text is split into pieces of at most 17 characters, each on its own
            // CHLINE-marked line.
            var wrappingLength = 17;

            if (UseText)
            {
                if (Client != null && Functions.IsCFValid(Client.CodFiscal))
                {
                    sb.AppendLine(setari["CHLINE"] + VFP.LEFT("********************************************************", int.Parse(setari["DESCRIERE"])));
                    if (Client.Denumire.Trim() != string.Empty)
                    {
                        sb.AppendLine(setari["CHLINE"] + VFP.LEFT(Client.Denumire.Trim().ToUpper(), int.Parse(setari["DESCRIERE"])));
                    }
                    sb.AppendLine(setari["CHLINE"] + @"C.F. " + Client.CodFiscal.Trim().ToUpper());
                    sb.AppendLine(setari["CHLINE"] + VFP.LEFT("********************************************************", int.Parse(setari["DESCRIERE"])));
                }

                if (Text != string.Empty)
                {
                    // A 40-character text gives chunks of 17, 17 and 6. The last chunk shortens
                    // wrappingLength so Substring stays inside the string.
                    int i = Text.Length, step = 0;
                    while (step < i)
                    {
                        if (step + wrappingLength > i)
                        {
                            wrappingLength = i - step;
                        }
                        sb.AppendLine(setari["CHLINE"] + Text.Substring(step, wrappingLength));
                        step += wrappingLength;
                    }
                }

                if (AfiseazaOperatorPeBon)
                {
                    sb.AppendLine(setari["CHLINE"] + VFP.LEFT("Operator " + Operator, int.Parse(setari["DESCRIERE"])));
                }

                if (AfiseazaComandaPeBon)
                {
                    sb.AppendLine(setari["CHLINE"] + VFP.LEFT("Comanda " + Comanda, int.Parse(setari["DESCRIERE"])));
                }
            }

            string datePlata;

            // Payments are ordered as for the receipt total: non-change methods first, then by
            // name, with NUMERAR last.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                switch (incasare.MetodaIncasare.Denumire)
                {
                    case "BONURI":
                        datePlata = setari["CHBONVAL"];
                        break;
                    case "CARD":
                        datePlata = setari["CHCARD"];
                        break;
                    case "CEC":
                        datePlata = setari["CHCEC"];
                        break;
                    // Cash emits only the CHTOT marker with no amount. The continue skips the
                    // shared amount line below.
                    case "NUMERAR":
                        {
                            datePlata = setari["CHTOT"];
                            sb.AppendLine(datePlata);
                            continue;
                        }
                    // Any other payment name fails the whole receipt, and no file is written.
                    default:
                        return new TaskResult("Nu recunosc modalitatea de plata.");
                }
                // The amount is written in hundredths, padded to 8, so a card payment of 60 gives
                // "@00006000" with the defaults.
                sb.AppendLine(datePlata + VFP.PADL((incasare.Suma * 100).ToString("F0").Replace(" ", ""), 8, '0'));
            }

            return SendToPrinter(sb.ToString());
        }
        private TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                // Builds the name from the BONDIR directory plus a timestamp to the second, with
                // "*" stripped from the extension. With the defaults, this gives a file under
                // c:\ASID named bon_<date>_<time>.TXT.
                var numeFisier = Path.GetDirectoryName(setari["BONDIR"]) + @"/bon_" + DateTime.Now.ToString("ddMMyyyy_HHmmss") + setari["EXTENSIE"].Replace("*", "");
                // A receipt written within the same second as an earlier one gets the same name
                // and replaces it.
                if (File.Exists(numeFisier))
                {
                    File.Delete(numeFisier);
                }
                File.WriteAllText(numeFisier, comenzi);
            }
            catch (Exception ex)
            {
                return new TaskResult(ex.GetFullErrorMessage(true));
            }

            return new TaskResult(true);
        }
    }
}
