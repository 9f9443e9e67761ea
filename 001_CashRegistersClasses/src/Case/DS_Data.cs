using System.Data;

namespace CashRegisters.Classes.Case
{
    /// <summary>
    /// The old register settings table (case_setari in case.xml), read by LoadOldCashRegisters.
    /// </summary>
    internal class DS_Data
    {
        internal class CASE_SETARIDataTable : DataTable
        {
            public CASE_SETARIDataTable() : base("CASE_SETARI")
            {
            }
        }
    }
}
