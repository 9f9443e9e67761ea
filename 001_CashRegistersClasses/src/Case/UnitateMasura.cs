/*
 * Holds a unit of measure as a name paired with an index string.
 */
namespace CashRegisters.Classes.Case
{
    public class UnitateMasura
    {
        public UnitateMasura(string denumire, string indice)
        {
            Denumire = denumire;
            Indice = indice;
        }

        public string Denumire { get; set; }

        public string Indice { get; set; }
    }
}
