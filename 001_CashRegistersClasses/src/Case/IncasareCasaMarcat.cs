namespace CashRegisters.Classes.Case
{
    /// <summary>
    /// A payment on the receipt: the payment method and the amount paid with it.
    /// </summary>
    public class IncasareCasaMarcat
    {
        public ModalitatePlata MetodaIncasare { get; set; }

        public decimal Suma { get; set; }
    }
}
