using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using static ControlLibrary2015.GeneralModule;

namespace CashRegisters.Classes.Drivere
{
    public enum POSResponse
    {
        Undefined = 0,
        Failure = 1,
        Success = 2
    }
}
