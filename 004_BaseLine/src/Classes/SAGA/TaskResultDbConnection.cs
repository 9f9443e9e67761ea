/*
 * Adds a settable DbConnection property to the inherited TaskResult type.
 */
using System.Data.Common;

namespace BaseLine.Classes.SAGA
{
    public class TaskResultDbConnection : ControlLibrary2015.TaskResult
    {
        public DbConnection DbConnection { get; set; }
    }
}
