using FirebirdSql.Data.FirebirdClient;

namespace BaseLine.Classes
{
    /// <summary>How the program reaches its database: always through the Firebird server the settings name.</summary>
    public static class FirebirdServerBaseLine
    {
        public static FbServerType FirebirdConnectionMode => FbServerType.Default;
    }
}
