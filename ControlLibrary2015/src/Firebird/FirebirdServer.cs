using System.Data.Common;

namespace ControlLibrary2015.Firebird
{
    /// <summary>
    /// Where a Firebird server and a database on it are, and how to log in: gives the connection string.
    /// </summary>
    public class FirebirdServer
    {
        public FirebirdServer(string dataSource, int port, string database, string user, string password)
        {
            DataSource = dataSource;
            Port = port;
            Database = database;
            User = user;
            Password = password;
        }

        public string DataSource { get; }
        public int Port { get; }
        public string Database { get; }
        public string User { get; }
        public string Password { get; }

        /// <summary>The connection string to the server's database, or to another database given by its path.</summary>
        public string GetConnectionString(bool noPooling = false, string database = null)
        {
            return new DbConnectionStringBuilder
            {
                ["DataSource"] = DataSource,
                ["Port"] = Port,
                ["Database"] = database ?? Database,
                ["User"] = User,
                ["Password"] = Password,
                ["Charset"] = "UTF8",
                ["Pooling"] = !noPooling
            }.ConnectionString;
        }
    }
}
