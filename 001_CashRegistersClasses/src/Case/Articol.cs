namespace CashRegisters.Classes.Case
{
    /// <summary>
    /// A receipt line. A negative quantity is a storno; DISCOUNT, ADAOS and BACSIS lines are named so.
    /// </summary>
    public class Articol
    {
        public string Cod { get; set; } = "";

        public string Denumire { get; set; } = "";

        public string UnitateMasura { get; set; } = "";

        public int TVA { get; set; }

        public decimal Cantitate { get; set; }

        public decimal PretUnitar { get; set; }

        public decimal PretTVA { get; set; }

        public decimal Total { get; set; }

        public decimal Discount { get; set; }

        public string InformatiiSuplimentare { get; set; } = "";
    }
}
