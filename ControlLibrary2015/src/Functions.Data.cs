using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace ControlLibrary2015
{
    public static partial class Functions
    {
        /// <summary>
        /// Fills the table with the rows the command selects, through its provider's data adapter.
        /// </summary>
        public static void LoadUsingDataAdapter(this DataTable table, DbCommand command, LoadOption loadOption = LoadOption.OverwriteChanges)
        {
            using (var adapter = DbProviderFactories.GetFactory(command.Connection).CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.FillLoadOption = loadOption;
                adapter.Fill(table);
            }
        }

        /// <summary>A table with the rows' columns and a copy of each row; an empty table when there are none.</summary>
        public static DataTable CopyToDataTable<T>(IEnumerable<T> rows) where T : DataRow
        {
            DataTable table = null;
            foreach (T row in rows)
            {
                table = table ?? row.Table.Clone();
                table.ImportRow(row);
            }
            return table ?? new DataTable();
        }

        /// <summary>Opens the connection unless it is open.</summary>
        public static void OpenConnection(this DbConnection connection)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }

        public static void CloseConnection(this DbConnection connection)
        {
            if (connection.State != ConnectionState.Closed)
                connection.Close();
        }

        /// <summary>Opens the command's connection unless it is open.</summary>
        public static void OpenConnection(this DbCommand command)
        {
            command.Connection.OpenConnection();
        }

        public static void CloseConnection(this DbCommand command)
        {
            command.Connection.CloseConnection();
        }
    }
}
