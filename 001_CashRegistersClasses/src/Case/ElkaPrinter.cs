/*
 * Builds ELKA receipts as command text and hands them to the register's driver by copying a file
 * into a driver folder. The CodModel change handler picks one of two protocols. Model 09 uses
 * semicolon-separated VSU text in resident mode. Every other model uses comma-separated
 * mICROpRINTer lines and file mode. TiparesteBonInternal sends each receipt to the writer for the
 * current model, and both writers, like IntroduSuma and ScoateSuma, end in SendToPrinter.
 * SendToPrinter reads RezidentMode and Cale to decide where the file goes and whether to launch
 * the driver executable.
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
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
    //ELKA MICROprinter
    public class ElkaPrinter : BaseCashRegister
    {
        public ElkaPrinter() : base()
        {
            ClassName = "ElkaPrinter";
            // The field _codModel is set directly and the handler is subscribed only afterwards,
            // so these constructor defaults stay until CodModel is changed through its property.
            _useModel = true;
            _codModel = "01";
            Nume = "ELKA";
            PoateAfisaRest = false;
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
            SupportsRezidentMode = true;
            RezidentMode = true;
            DriverImplicit = "mICROpRINTer";

            this.PropertyChanged += new PropertyChangedEventHandler(ElkaPrinter_PropertyChanged);
        }

        public override void InitModalitatiPlata()
        {
            IndiciPlata = new List<string>();
            // Payment indices 0 to 20 inclusive, which gives 21 entries.
            for (int i = 0; i <= 20; i++)
            {
                IndiciPlata.Add(i.ToString());
            }

            BindingListModalitatiPlata = new BindingList<ModalitatePlata>();
            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "0", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "2", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "1", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "3", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        public override void InitModeleCasa()
        {
            ModeleCasa = new List<ModelCasa>();
            ModeleCasa.Add(new ModelCasa("01", "ELKA 943", 12));
            ModeleCasa.Add(new ModelCasa("02", "ELKA 943.01", 12));
            ModeleCasa.Add(new ModelCasa("03", "ELKA 743", 12));
            ModeleCasa.Add(new ModelCasa("04", "ELKA 704", 12));
            ModeleCasa.Add(new ModelCasa("05", "ELKA MICRO", 12));
            ModeleCasa.Add(new ModelCasa("06", "ELKA 2000", 12));
            ModeleCasa.Add(new ModelCasa("07", "ELKA 943 MAXI", 20));
            ModeleCasa.Add(new ModelCasa("08", "ELKA 743 MAXI", 24));
            ModeleCasa.Add(new ModelCasa("09", "ELKA 2000 VL-EJ", 24) { DriverImplicit = "VSU" });
        }

        void ElkaPrinter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CodModel")
            {
                // Model 09 switches to the VSU text protocol with resident mode and cash in/out.
                // Any other code restores mICROpRINTer file mode with cash in/out disabled.
                if (this.CodModel == "09")
                {
                    //elka 2000 vl-ej functioneaza prin text, ca EltradePrinter
                    Descriere = "Driver-ul casei de marcat se numeste VSU si il puteti obtine de la furnizorul casei de marcat.";
                    this.SupportsRezidentMode = true;
                    this.RezidentMode = true;
                    this.PoateIntroduceSume = true;
                    this.PoateScoateSume = true;
                    this._useText = true;
                }
                else
                {
                    Descriere = "Driver-ul casei de marcat se numeste mICROpRINTer si il puteti obtine de la furnizorul casei de marcat.";
                    this.SupportsFileMode = true;
                    this.SupportsRezidentMode = false;
                    this.PoateIntroduceSume = false;
                    this.PoateScoateSume = false;
                    this._useText = false;
                    this.RezidentMode = false;
                }
            }
        }

        protected override TaskResult TiparesteBonInternal()
        {
            if (this.CodModel == "09")
            {
                return this.TiparesteBonVSU();
            }
            else
            {
                return this.TiparesteBonmICROpRINTer();
            }
        }

        TaskResult TiparesteBonmICROpRINTer()
        {
            // Falls back to an empty ModelCasa when no model matches CodModel, so MaxPluName then
            // comes from its default.
            ModelCasa model = this.ModeleCasa.Where(a => a.CodModel == this.CodModel).DefaultIfEmpty(new ModelCasa()).SingleOrDefault();
            NumberFormatInfo formatProvider = new NumberFormatInfo();
            formatProvider.NumberGroupSeparator = "";

            var comenzi = new StringBuilder();
            foreach (Articol art in Articole)
            {
                string service = art.Denumire.Trim();
                // Sends the price as an integer in the smallest unit, e.g. 12.34 with
                // NumarZecimale 2 gives 1234, written as "1234" because the group separator is
                // empty.
                string pret = Math.Round(art.PretTVA * (decimal)(Math.Pow(10, NumarZecimale)), NumarZecimale).ToString("N0", formatProvider);
                // Quantity goes in thousandths: 1.5 becomes "1500".
                string cantitate = (art.Cantitate * 1000).ToString("N0", formatProvider);
                // When no VAT rate matches the article, the index falls back to "0".
                string tva = this.BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                // ADAOS and DISCOUNT lines and negative quantities are skipped here. The discount
                // is sent once as a total line after the items.
                if (service == "ADAOS" || service.StartsWith("DISCOUNT") || art.Cantitate < 0)
                {
                    continue;
                }
                comenzi.Append("0,1");
                comenzi.Append(",\"" + VFP.PADR(service, model.MaxPluName, ' ') + "\"");
                comenzi.Append("," + VFP.LEFT(pret, 8));
                comenzi.Append("," + VFP.LEFT(cantitate, 14));
                comenzi.Append("," + tva);
                comenzi.Append(",1,+0000");
                comenzi.AppendLine();
            }
            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                // The discount total is multiplied by 100, and only its first 8 characters are
                // kept.
                comenzi.AppendLine("-,-,V," + VFP.LEFT((TotalDiscountIncludingStorno * 100).ToString("N0", formatProvider), 8));
            }

            decimal adaos = 0;
            // Methods with AcceptaRest false come first. Within each group the rest sort by name,
            // and NUMERAR is given a key of Z's so it sorts after the others.
            foreach (IncasareCasaMarcat plata in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                // Payments are sent until their running sum reaches TotalBon. The payment that
                // crosses the total is still sent in full. For example, with a total of 100, card
                // 60 and then cash 50 are both sent, and any later payment is dropped.
                if (adaos >= TotalBon) break;
                // Scaled like the item price, but without Math.Round; the N0 format does the
                // rounding.
                string suma = (plata.Suma * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", formatProvider);
                comenzi.Append(plata.MetodaIncasare.Indice);
                comenzi.AppendLine("," + VFP.LEFT(suma, 15));
                adaos += plata.Suma;
            }

            return this.SendToPrinter(comenzi.ToString());
        }

        TaskResult TiparesteBonVSU()
        {
            ModelCasa model = this.ModeleCasa.Where(a => a.CodModel == this.CodModel).DefaultIfEmpty(new ModelCasa()).SingleOrDefault();
            NumberFormatInfo formatProvider = new NumberFormatInfo();
            formatProvider.NumberGroupSeparator = "";
            formatProvider.NumberDecimalSeparator = ".";
            StringBuilder sb = new StringBuilder();

            // Service numbers run 1, 2, 3… and count only the items actually written.
            int i = 1;//numar service
            if (this.AfiseazaOperatorPeBon)
            {
                sb.AppendLine("C;Operator:" + VFP.LEFT(Operator, 24) + ";");
            }

            if (this.AfiseazaComandaPeBon)
            {
                sb.AppendLine("C;Comanda:" + VFP.LEFT(Comanda, 24) + ";");
            }

            // The client block is printed only when the fiscal code passes Functions.IsCFValid.
            // The star separator lines are cut to 24 characters.
            if (UseText)
            {
                if (this.Client != null && Functions.IsCFValid(Client.CodFiscal))
                {
                    sb.AppendLine("C;" + VFP.LEFT("*************************************************************", 24) + ";");
                    if (Client.Denumire.Trim() != string.Empty)
                    {
                        sb.AppendLine("C;" + VFP.LEFT(Client.Denumire.Trim().ToUpper(), 24) + ";");
                    }
                    sb.AppendLine("C;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";");
                    sb.AppendLine("C;" + VFP.LEFT("*************************************************************", 24) + ";");
                }
            }

            foreach (Articol art in Articole)
            {
                string service = art.Denumire.Trim();
                // VSU takes decimal amounts with a dot, e.g. 12.5 becomes "12.50" and quantity 1
                // becomes "1.000".
                string pret = art.PretTVA.ToString("N2", formatProvider);
                string cantitate = art.Cantitate.ToString("N3", formatProvider);
                string tva = this.BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                if (service == "ADAOS" || service.StartsWith("DISCOUNT") || art.Cantitate < 0)
                {
                    continue;
                }
                sb.Append("S;");
                sb.Append(i.ToString() + ";"); i++;//numar service
                sb.Append(VFP.PADR(service, model.MaxPluName, ' ') + ";");
                sb.Append(VFP.LEFT(pret, 10) + ";");
                sb.Append(VFP.LEFT(cantitate, 8) + ";");
                sb.Append("1;");
                sb.Append("1;");
                sb.Append(tva + ";;");
                sb.AppendLine();
            }
            //discount
            if (TotalDiscountIncludingStorno != 0)
            {
                // The discount line always uses the absolute value, so a negative total prints the
                // same as a positive one.
                sb.AppendLine("D;4;" + VFP.LEFT((Math.Abs(TotalDiscountIncludingStorno)).ToString("N2", formatProvider), 10) + ";");
            }

            decimal adaos = 0;
            // Payments use the same order and the same stop-at-total rule as the mICROpRINTer
            // writer.
            foreach (IncasareCasaMarcat plata in this.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                if (adaos >= TotalBon) break;
                sb.Append("T;");
                sb.Append(plata.MetodaIncasare.Indice + ";");
                sb.Append(VFP.LEFT(plata.Suma.ToString("N2", formatProvider), 12));
                sb.AppendLine(";");
                adaos += plata.Suma;
            }

            return this.SendToPrinter(sb.ToString());
        }

        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            NumberFormatInfo formatProvider = new NumberFormatInfo();
            formatProvider.NumberGroupSeparator = "";
            formatProvider.NumberDecimalSeparator = ".";
            // Cash in is sent as "I;1;+" with the absolute amount, so the sign of suma is ignored.
            return this.SendToPrinter("I;1;+" + VFP.LEFT((Math.Abs(suma)).ToString("N2", formatProvider), 10) + ";");
        }

        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            NumberFormatInfo formatProvider = new NumberFormatInfo();
            formatProvider.NumberGroupSeparator = "";
            formatProvider.NumberDecimalSeparator = ".";
            // Cash out uses the same command as cash in, with a "-" sign.
            return this.SendToPrinter("I;1;-" + VFP.LEFT((Math.Abs(suma)).ToString("N2", formatProvider), 10) + ";");
        }

        TaskResult SendToPrinter(string comenzi)
        {
            try
            {
                // Commands are first written to a file in the application folder and then copied
                // to the driver's location as elka_bon.txt, overwriting any earlier copy.
                string fileBon = Application.StartupPath + @"/elkaprinter.txt";
                File.WriteAllText(fileBon, comenzi);

                string cale;
                // In resident mode Cale is a folder the driver watches. Otherwise Cale is the
                // driver executable, and the file goes into that executable's folder.
                if (RezidentMode)
                {
                    cale = Path.GetFullPath(Cale) + @"\";
                }
                else
                {
                    cale = Path.GetDirectoryName(Path.GetFullPath(Cale)) + @"\";
                }

                string fileBonDest = cale + @"elka_bon.txt";
                File.Copy(fileBon, fileBonDest, true);

                if (!RezidentMode)
                {
                    // Outside resident mode the driver is started with the file name as its
                    // argument and that folder as its working directory. The code does not wait
                    // for the process to exit.
                    ProcessStartInfo psi = new ProcessStartInfo(Path.GetFullPath(Cale), @"elka_bon.txt");
                    psi.UseShellExecute = false;
                    psi.WorkingDirectory = Path.GetFullPath(cale);
                    Process.Start(psi);
                }
            }
            catch (Exception e)
            {
                // Any failure, whether in the write, the copy or the process start, is returned as
                // a failed TaskResult carrying the full error message instead of being thrown.
                return new TaskResult(Functions.GetFullErrorMessage(e, true));
            }

            return new TaskResult(true);
        }
    }
}
