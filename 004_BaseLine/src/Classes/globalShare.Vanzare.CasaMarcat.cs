using CashRegisters.Classes.Case;
using System.Data;

namespace BaseLine.Classes
{
    public static partial class globalShare
    {
        /// <summary>The standard VAT rate: the cash register's.</summary>
        public static int tvaMare => CasaMarcat.TvaMare;

        /// <summary>Hands the lines of the receipt to the cash register.</summary>
        public static void LoadArticole(BaseCashRegister casaMarcat, DataTable articole)
        {
            casaMarcat.LoadArticole(articole);
        }
    }
}
