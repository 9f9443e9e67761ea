/*
 * Payment method names that the receipt builders compare with a payment's Denumire.
 */
namespace CashRegisters.Classes.Case
{
    public class ModalitatiPlata
    {
        public const string NUMERAR = "NUMERAR";
        public const string CARD = "CARD";
        public const string CEC = "CEC";
        public const string BONURI = "BONURI";

        public const string ALTE_MODALITATI = "ALTE_MODALITATI";

        public const string PROTOCOL = "PROTOCOL";

        public const string SERVICII_INCLUSE = "SERVICII_INCLUSE";

        /// <summary>
        /// Static readonly rather than const, so it cannot serve as a case label, and its value
        /// contains a space.
        /// </summary>
        public static readonly string METODE_MODERNE = "METODE MODERNE";
    }
}
