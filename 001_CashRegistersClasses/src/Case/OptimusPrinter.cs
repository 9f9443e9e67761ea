/*
 * Prints receipts on OPTIMUS / NOVITUS printers by writing a "q;" command file and launching the
 * driver program named in Cale on it. TiparesteBonInternal builds item lines, the optional client
 * and footer text, a discount line and a closing line with the total plus cash, card and voucher
 * amounts. It then copies the file to data_in.txt next to the driver and starts the driver with
 * that path as argument. VAT rates map to letter indices and payment methods to numeric ones.
 */
using System;
using System.Text;
using ControlLibrary2015;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace CashRegisters.Classes.Case
{
    public class OptimusPrinter : BaseCashRegister
    {
        public OptimusPrinter()
        {
            ClassName = "OptimusPrinter";

            Nume = "OPTIMUS / NOVITUS";
            PoateAfisaRest = false;
            Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";

            _useText = true;

            DriverImplicit = "TDRV_RO";
        }

        public override void InitModalitatiPlata()
        {
            IndiciPlata = new System.Collections.Generic.List<string>();
            // Offers 21 payment indices, 0 to 20.
            for (int i = 0; i <= 20; i++)
                IndiciPlata.Add(i.ToString());

            BindingListModalitatiPlata = new System.ComponentModel.BindingList<ModalitatePlata>();

            BindingListModalitatiPlata.Add(new ModalitatePlata("NUMERAR", "1", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CARD", "3", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("BONURI", "2", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata("CEC", "4", true, "", ""));
            BindingListModalitatiPlata.Add(new ModalitatePlata(ModalitatiPlata.METODE_MODERNE, "5", true, "", ""));
        }

        public override void InitCoteTva()
        {
            base.InitCoteTva();

            IndiciTVA = new System.Collections.Generic.List<string>();
            // Z is offered as an index but no rate is mapped to it; an unmapped rate is sent as
            // "0".
            IndiciTVA.AddRange(new string[] { "A", "B", "C", "D", "Z" });

            BindingListCoteTVA = new System.ComponentModel.BindingList<CotaTVA>();
            // Rates map to letters: 0% to C, 5% to D, 9% to B and TvaMare to A.
            BindingListCoteTVA.Add(new CotaTVA(0, "C"));
            BindingListCoteTVA.Add(new CotaTVA(5, "D"));
            BindingListCoteTVA.Add(new CotaTVA(9, "B"));
            BindingListCoteTVA.Add(new CotaTVA(TvaMare, "A"));
        }

        protected override TaskResult TiparesteBonInternal()
        {
            NumberFormatInfo numberFormat = new NumberFormatInfo();
            // Only the group separator is cleared; every amount is formatted with N0, so no
            // decimal separator appears.
            numberFormat.NumberGroupSeparator = "";

            // Operatiuni
            StringBuilder stringOperatiuni = new StringBuilder();
            foreach (Articol art in Articole)
            {
                string denumire = art.Denumire.ToString().Trim();
                if (denumire != "ADAOS" && !denumire.StartsWith("DISCOUNT") && art.Cantitate >= 0)
                {
                    // Price and line total are scaled by 10^NumarZecimale, so with 2 decimals
                    // 12.34 becomes "1234". The quantity is in thousandths, so 1.5 becomes "1500".
                    string pretTVA = Math.Round((art.PretTVA * (decimal)Math.Pow(10, NumarZecimale)), NumarZecimale).ToString("N0", numberFormat);

                    string cantitate = (art.Cantitate * 1000).ToString("N0", numberFormat);

                    string tva = BindingListCoteTVA.Where(a => a.TVA == art.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;

                    string valori = Math.Round((art.Total * (decimal)Math.Pow(10, NumarZecimale)), NumarZecimale).ToString("N0", numberFormat);

                    // Each item line holds the name padded to 22, VAT index, price, quantity and
                    // line total, then an empty field.
                    stringOperatiuni.Append("q;1;");
                    stringOperatiuni.Append(VFP.PADR(denumire, 22, ' ') + ";");
                    stringOperatiuni.Append((tva) + ";");
                    stringOperatiuni.Append(VFP.LEFT(pretTVA, 8) + ";");
                    stringOperatiuni.Append(VFP.LEFT(cantitate, 14) + ";");
                    stringOperatiuni.Append(VFP.LEFT(valori, 8) + ";");
                    stringOperatiuni.Append(";");
                    stringOperatiuni.AppendLine();
                }
            }
            // Client, operator, order and free-text lines print only when UseText is on; the
            // client name is sent uncut, while the other lines are cut to 22.
            if (UseText)
            {
                if (Client != null && Functions.IsCFValid(Client.CodFiscal))
                {
                    stringOperatiuni.AppendLine("q;E;" + VFP.LEFT("*************************************************************", 22) + ";;");
                    if (Client.Denumire.Trim() != string.Empty)
                    {
                        stringOperatiuni.AppendLine("q;E;" + (Client.Denumire.Trim().ToUpper()) + ";;");
                    }
                    stringOperatiuni.AppendLine("q;E;CUI: " + Client.CodFiscal.Trim().ToUpper() + ";;");
                    stringOperatiuni.AppendLine("q;E;" + VFP.LEFT("*************************************************************", 22) + ";;");
                }
                if (AfiseazaOperatorPeBon)
                {
                    stringOperatiuni.AppendLine("q;E;" + VFP.LEFT("Operator:" + Operator, 22) + ";;");
                }
                if (AfiseazaComandaPeBon)
                {
                    stringOperatiuni.AppendLine("q;E;" + VFP.LEFT("Comanda:" + Comanda, 22) + ";;");
                }
                if (Text != string.Empty)
                {
                    stringOperatiuni.AppendLine("q;E;" + VFP.LEFT(Text, 22) + ";;");
                }
            }
            // Discount 
            if (TotalDiscountIncludingStorno != 0)
            {
                // The discount is sent as rounded absolute hundredths, e.g. -3.50 becomes "350",
                // regardless of NumarZecimale.
                stringOperatiuni.AppendLine("q;8;" + VFP.LEFT(Math.Round(Math.Abs(TotalDiscountIncludingStorno) * 100).ToString("N0", numberFormat), 8) + ";;");
            }

            // Total
            decimal ValBonuri = 0;
            decimal ValCard = 0;
            decimal ValCash = 0;

            // Only BONURI, CARD and NUMERAR are read, and each assignment replaces the previous
            // one. With two payments of the same name, only the last in sort order is sent; other
            // methods such as CEC are not sent.
            foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => (b.MetodaIncasare.Denumire == "NUMERAR") ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                switch (incasare.MetodaIncasare.Denumire)
                {
                    case "BONURI":
                        ValBonuri = incasare.Suma;
                        break;
                    case "CARD":
                        ValCard = incasare.Suma;
                        break;
                    case "NUMERAR":
                        ValCash = incasare.Suma;
                        break;
                }
            }

            string total = (TotalBon * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", numberFormat);
            string totalChitanta = (ValBonuri * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", numberFormat);
            string totalCard = (ValCard * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", numberFormat);
            string totalCash = (ValCash * (decimal)Math.Pow(10, NumarZecimale)).ToString("N0", numberFormat);

            // The closing line holds total, cash, an empty field, card and voucher amounts.
            stringOperatiuni.AppendLine("q;4;" + VFP.LEFT(total, 8) + ";" + VFP.LEFT(totalCash, 8) + ";;" + VFP.LEFT(totalCard, 8) + ";" + VFP.LEFT(totalChitanta, 8) + ";;");
            // Comenzi
            try
            {
                string tempFilePath = Application.StartupPath + "\\optimus.txt";
                File.WriteAllText(tempFilePath, stringOperatiuni.ToString());
                // Cale is the driver executable, and data_in.txt in its folder is overwritten each
                // time.
                string folder = Path.GetDirectoryName(Path.GetFullPath(Cale)) + "\\";
                string arguments = "CP=1 RT=0 " + Path.GetFullPath(folder + "data_in.txt");
                File.Copy(tempFilePath, folder + "data_in.txt", true);
                ProcessStartInfo proc = new ProcessStartInfo(Path.GetFullPath(Cale), arguments);
                proc.WorkingDirectory = Path.GetFullPath(folder);
                // Process.Start does not wait for the driver, so a success result only means the
                // launch did not throw.
                Process.Start(proc);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }
    }
}
