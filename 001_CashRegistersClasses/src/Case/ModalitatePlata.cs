/*
 * Describes one payment method: its name, the index sent to the register, whether it may take
 * change, a default client name and a transfer account.
 */
namespace CashRegisters.Classes.Case
{
    public class ModalitatePlata
    {
        public ModalitatePlata(string denumire, string indice, bool accepta_rest = true, string clientImplicit = "", string contTransfer = "")
        {
            Denumire = denumire;
            Indice = indice;
            AcceptaRest = accepta_rest;
            ClientImplicit = clientImplicit;
            ContTransfer = contTransfer;
        }

        public string Denumire { get; set; }

        public string Indice { get; set; }

        /// <summary>
        /// Every constructor call overwrites this value. The receipt builders sort payments on an
        /// AcceptaRest flag, with false first.
        /// </summary>
        public bool AcceptaRest { get; set; } = true;

        /// <summary>
        /// Nume client implicit
        /// </summary>
        public string ClientImplicit { get; set; } = "";

        /// <summary>
        /// Cont pentru transfer
        /// </summary>
        public string ContTransfer { get; set; } = "";

        /// <summary>
        /// The constructor does not set it, so it starts as true.
        /// </summary>
        public bool Use { get; set; } = true;

        /// <summary>
        /// Afiseaza denumirea si indicele modalitatii de plata.
        /// </summary>
        public override string ToString()
        {
            // Gives "name,index", for example "CARD,4".
            return
                Denumire.ToString() + "," +
                Indice;
        }
    }
}
