using CashRegisters.Classes.Case;
using System.Linq;

namespace BaseLine.Classes
{
    public static partial class globalShare
    {
        /// <summary>The cash register chosen in the settings; with none chosen, a register that can do nothing.</summary>
        public static BaseCashRegister CasaMarcat = new BaseCashRegister();

        static void ResetCasaMarcat()
        {
            CasaMarcat = BaseCashRegister.CashRegisters.FirstOrDefault(casa => casa.Nume == Properties.Settings.Default.CasaMarcat) ?? new BaseCashRegister();
        }
    }
}
