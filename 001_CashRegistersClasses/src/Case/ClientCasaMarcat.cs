namespace CashRegisters.Classes.Case
{
    /// <summary>
    /// The client printed on the receipt.
    /// </summary>
    public class ClientCasaMarcat
    {
        public string CodFiscal { get; set; } = "";

        public string Denumire { get; set; } = "";

        public string Adresa { get; set; } = "";
    }
}
