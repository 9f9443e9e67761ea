namespace CashRegisters.Classes.Case
{
    /// <summary>
    /// A VAT rate (whole percent) and the index the cash register uses for it.
    /// </summary>
    public class CotaTVA
    {
        public CotaTVA(decimal tva, string indice)
        {
            TVA = (int)tva;
            Indice = indice;
        }

        public int TVA { get; set; }

        public string Indice { get; set; }
    }
}
