/*
 * Converts receipts, X/Z reports and cash in/out operations into pipe-separated command text for
 * the Tremol driver, passing each text to SendToPrinter with a name such as "bon", "X" or
 * "cashin". For a receipt it writes, in order, an optional client line, one "V" line per sold
 * item, a single "U" discount line when all items share one VAT rate, then "P" payment lines and
 * optional "T" text lines. When items span several VAT rates, the total discount is spread over
 * the items instead and written on their "V" lines.
 */
using ControlLibrary2015;
using System;
using System.Text;
using System.Linq;
using static ControlLibrary2015.Functions;
using static ControlLibrary2015.VFP;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Xml.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using CashRegisters.Classes.Case;

namespace CashRegisters.Classes.Drivere
{
    public class ServerTremol : BaseCashRegisterDriver
    {
        public ServerTremol()
        {
            PoateExportaXmlANAF = false;
            PoateIntroduceSume = true;
            PoateScoateSume = true;
            PoateTipariRaportX = true;
            PoateTipariRaportZ = true;
        }
        public override TaskResult TiparesteBonFiscal()
        {
            StringBuilder s = new StringBuilder();
            if (CasaMarcat.Client != null && IsCFValid(CasaMarcat.Client.CodFiscal))
            {
                s.AppendLine("C|" + LEFT(CasaMarcat.Client.CodFiscal, 15) + "|" + LEFT(CasaMarcat.Client.Denumire.Trim().Replace("|", ""), 30) + "|" + LEFT(CasaMarcat.Client.Adresa.Trim().Replace("|", ""), 30));
            }

            // True when items with positive quantity, not counting BACSIS, carry more than one
            // distinct VAT rate; this decides whether the discount goes per item or on a single
            // "U" line.
            Boolean 	ARticolePeMaiMulteTVA = (CasaMarcat.Articole.Where(articol => articol.Denumire != "BACSIS" && articol.Cantitate > 0).Select(articol => articol.TVA).Distinct().Count() > 1);
            decimal		TotalDiscount	=	Math.Abs(CasaMarcat.TotalDiscountIncludingStorno);
            string		IndexTVA;
            string		DenumireArticol;

            // Each eligible item gets a negative discount proportional to its total. The
            // multi-rate test guarantees at least two eligible items, so ArticolLastCalculation is
            // set before it is used.
            if (ARticolePeMaiMulteTVA && TotalDiscount > 0)
            {
                decimal	ProcentDiscount		=	CasaMarcat.ProcentDiscount();
                decimal	TotalDiscountCalculat = 	0;
                Articol	ArticolLastCalculation =	null;

                foreach (Articol articol in CasaMarcat.Articole.Where(a => a.Cantitate > 0 && a.Denumire != "BACSIS").ToList())
                {
                    articol.Discount			=	 - (articol.Total * ProcentDiscount) / 100;
                    TotalDiscountCalculat		+=	articol.Discount;
                    ArticolLastCalculation		=	articol;
                }

                //Distribuim eventuala diferenta de rotunjire
                ArticolLastCalculation.Discount		=	 -(TotalDiscount - Math.Abs(TotalDiscountCalculat - ArticolLastCalculation.Discount));
            }

            foreach (Articol articol in CasaMarcat.Articole)
            {
                // Lines whose price rounds to 0.00, ADAOS and DISCOUNT* lines, and lines with
                // negative quantity are not sent.
                if (Decimal.Round(articol.PretTVA, 2) != 0 && articol.Denumire != "ADAOS" && !articol.Denumire.StartsWith("DISCOUNT") && articol.Cantitate >= 0)
                {
                    // '|' is removed before cutting to 32 characters so it cannot break the field
                    // layout.
                    DenumireArticol				= articol.Denumire.Trim().Replace("|", "");
                    DenumireArticol				=	LEFT(DenumireArticol, 32);
                    IndexTVA					=	CasaMarcat.BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                    string	UM					= LEFT(articol.UnitateMasura, 3);

                    // A BACSIS item with no unit of measure is given "BUC".
                    if (IsNullOrEmpty(UM) && DenumireArticol == "BACSIS")
                    {
                        UM						= "BUC";
                    }

                    // Items with an unknown VAT rate use index "0"; prices go out with 2 decimals
                    // and quantities with 3, formatted with nfi.
                    s.Append("V|" + DenumireArticol + "~" + UM + "|" + IndexTVA + "|" + articol.PretTVA.ToString("N2", nfi) + "|" + articol.Cantitate.ToString("N3", nfi));

                    // Only items that received a share of the discount above carry it; all others
                    // end with "|0|0|0".
                    if (articol.Discount < 0)
                    {
                        s.AppendLine("|" + articol.Discount.ToString("N2", nfi) + "|1|0");
                    }
                    else
                    {
                        s.AppendLine("|0|0|0");
                    }
                }
            }

            if (!ARticolePeMaiMulteTVA && CasaMarcat.TotalDiscountIncludingStorno != 0)
            {
                // The single discount line uses the VAT index of the first item, which is enough
                // because this branch runs only when items do not span several rates.
                IndexTVA			=	CasaMarcat.BindingListCoteTVA.Where(a => a.TVA == CasaMarcat.Articole[0].TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
                s.AppendLine("U|0|-" + (Math.Abs(CasaMarcat.TotalDiscountIncludingStorno)).ToString("N2", nfi) + "|" + IndexTVA);
            }

            // Zero and negative payments are skipped; the order matches the ACLAS class (NUMERAR
            // last), but every remaining payment is sent, with no cut-off at the receipt total.
            foreach (IncasareCasaMarcat incasarecasamarcat in CasaMarcat.Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest).ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
            {
                s.AppendLine("P|" + incasarecasamarcat.MetodaIncasare.Indice + "|" + incasarecasamarcat.Suma.ToString("N2", nfi));
            }

            if (CasaMarcat.UseText)
            {
                //Adaug textul la sfarsit
                if (CasaMarcat.Text != string.Empty)
                {
                    // Free text is split into 35-character "T" lines, and the operator and order
                    // lines are cut to the same width.
                    foreach (string textChunk in CasaMarcat.GetChunks(CasaMarcat.Text, 35).ToList())
                    {
                        s.AppendLine("T|" + textChunk);
                    }
                }
                //Adaug operatorul si comanda
                if (CasaMarcat.AfiseazaOperatorPeBon)
                {
                    s.AppendLine("T|" + LEFT("Operator:" + CasaMarcat.Operator, 35));
                }
                //Adaug comanda pe bon
                if (CasaMarcat.AfiseazaComandaPeBon)
                {
                    s.AppendLine("T|" + LEFT("Comanda:" + CasaMarcat.Comanda, 35));
                }
            }

            return SendToPrinter(s.ToString(), "bon", "txt");
        }
        public override TaskResult TiparesteRaportX()
        {
            return SendToPrinter("X", "X", "txt");
        }
        public override TaskResult TiparesteRaportZ()
        {
            return SendToPrinter("Z", "Z", "txt");
        }
        public override TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            // Cash in and cash out both send the amount with 2 decimals and the explanation cut to
            // 30 characters, differing only in the "+" or "-" prefix and the "cashin"/"cashout"
            // name.
            return SendToPrinter("+|" + suma.ToString("N2", nfi) + "|" + LEFT(explicatie, 30), "cashin", "txt");
        }
        public override TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            return SendToPrinter("-|" + suma.ToString("N2", nfi) + "|" + LEFT(explicatie, 30), "cashout", "txt");
        }
    }

}
