using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CashRegisters.Classes.Drivere
{
    public enum POSResponse
    {
        Undefined = 0,
        Failure = 1,
        Success = 2,
        // The card amount was not paid: refused, no answer or given up (TrimiteSumaCardLaPos).
        Nok = 3
    }
}
