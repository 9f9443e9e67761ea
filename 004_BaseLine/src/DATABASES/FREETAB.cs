/*
 * Reads the counties, code and name, sorted by name, into a table named JUDETE on a connection
 * that is disposed after the fill.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace BaseLine.DATABASES
{
    /// <summary>Reference lists that belong to no company: the counties (judete).</summary>
    public static class FREETAB
    {
        public static DataTable GetJudete()
        {
            DataTable dt = new DataTable("JUDETE");
            using (FbConnection connection = globalShare.GetDataConnectionServer())
                new FbDataAdapter("SELECT cod,denumire FROM judete ORDER BY denumire", connection).Fill(dt);
            return dt;
        }
    }
}
