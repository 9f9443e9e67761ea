using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CashRegisters.Classes.Case;
using CashRegisters.Forms;
using ControlLibrary2015;

namespace CashRegisters.Classes.Drivere
{
    /// <summary>
    /// A driver writes its command files into the folder its vendor program watches (CasaMarcat.Cale);
    /// answers come back in the sibling folder Raspuns.
    /// </summary>
    public abstract class BaseCashRegisterDriver
    {
        protected NumberFormatInfo nfi = new NumberFormatInfo { NumberGroupSeparator = "", NumberDecimalSeparator = "." };

        public BaseCashRegister CasaMarcat { get; set; }

        public bool PoateExportaXmlANAF { get; protected set; }

        public bool PoateIntroduceSume { get; protected set; }

        public bool PoateScoateSume { get; protected set; }

        public bool PoateTipariRaportX { get; protected set; }

        public bool PoateTipariRaportZ { get; protected set; }

        public abstract TaskResult TiparesteBonFiscal();

        public virtual TaskResult TiparesteRaportX()
        {
            return new TaskResult("Functia de tiparire raport X nu a fost implementata.");
        }

        public virtual TaskResult TiparesteRaportZ()
        {
            return new TaskResult("Functia de tiparire raport Z nu a fost implementata.");
        }

        public virtual TaskResult IntroduSuma(decimal suma, string explicatie)
        {
            return new TaskResult("Functia de introducere numerar nu a fost implementata.");
        }

        public virtual TaskResult ScoateSuma(decimal suma, string explicatie)
        {
            return new TaskResult("Functia de scoatere numerar nu a fost implementata.");
        }

        public virtual TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
        {
            return new TaskResult("Functia de export in xml nu a fost implementata.");
        }

        internal virtual POSResponse TrimiteSumaCardLaPOSInternal(Form_TrimiteSumaLaCard form, decimal sumaCard, CancellationTokenSource cancellationToken)
        {
            return POSResponse.Failure;
        }

        /// <summary>
        /// Sends the card amount to the card terminal and waits for its answer in a progress window.
        /// Without a card amount nothing is sent (Undefined); a refusal, no answer or Renunta give Nok.
        /// </summary>
        public POSResponse TrimiteSumaCardLaPos(decimal sumaCard)
        {
            if (sumaCard <= 0)
            {
                return POSResponse.Undefined;
            }
            POSResponse raspuns = POSResponse.Undefined;
            using (CancellationTokenSource token = new CancellationTokenSource())
            using (Form_TrimiteSumaLaCard form = new Form_TrimiteSumaLaCard())
            {
                form.Shown += (sender, e) => Task.Run(() => TrimiteSumaCardLaPOSInternal(form, sumaCard, token)).ContinueWith(t =>
                {
                    raspuns = t.Result;
                    try
                    {
                        form.BeginInvoke(new Action(() => form.DialogResult = DialogResult.OK));
                    }
                    catch
                    {
                    }
                });
                if (form.ShowDialog() != DialogResult.OK)
                {
                    token.Cancel();
                }
            }
            return raspuns == POSResponse.Success ? POSResponse.Success : POSResponse.Nok;
        }

        /// <summary>
        /// Writes the commands to Cale\numeFisier.extensie; with AddTimeStampToFile the name gets the time,
        /// unless faraTimeStamp says the name already carries one.
        /// </summary>
        protected TaskResult SendToPrinter(string continut, string numeFisier, string extensie, bool faraTimeStamp = false)
        {
            try
            {
                if (CasaMarcat.AddTimeStampToFile && !faraTimeStamp)
                {
                    numeFisier += "_" + DateTime.Now.ToString("ddMMyyyy_HHmmss");
                }
                File.WriteAllText(Path.Combine(Path.GetFullPath(CasaMarcat.Cale), numeFisier + "." + extensie), continut);
            }
            catch (Exception ex)
            {
                return new TaskResult(Functions.GetFullErrorMessage(ex, true));
            }
            return new TaskResult(true);
        }
    }
}
