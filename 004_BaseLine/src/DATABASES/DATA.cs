/*
 * Reads the article groups and warehouses the logged-in operator may use. Both queries go through
 * Citeste, which binds the operator's code as @cod_ospatar and fills a table named after the
 * source table. currentUser must be set before either method is called.
 */
using BaseLine.Classes;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace BaseLine.DATABASES
{
    /// <summary>The article groups and warehouses the operator logged in may sell from (ospatari_grupe and ospatari_gestiuni exclude them).</summary>
    public static class DATA
    {
        public static DataTable GetGrupeUserCurent()
        {
            // The LEFT JOIN with IS NULL keeps a group only when no ospatari_grupe row ties it to
            // this operator. nr_articole counts the articles whose cod_grupa is the group's code,
            // and the groups with the highest prioritate come first.
            return Citeste("ARTICOLE_GRUPE", "SELECT g.cod,g.denumire,CAST((SELECT COUNT(*) FROM articole a WHERE a.cod_grupa=g.cod) AS INTEGER) AS nr_articole,g.imagine,g.buttoncolor,g.bordercolor,g.forecolor,g.prioritate,g.cod_gestiune,g.denumire_gestiune FROM articole_grupe g LEFT JOIN ospatari_grupe og ON og.cod_grupa=g.cod AND og.cod_ospatar=@cod_ospatar WHERE og.cod_grupa IS NULL ORDER BY g.prioritate DESC,g.denumire");
        }

        public static DataTable GetGestiuniUserCurent()
        {
            // The same exclusion as the groups, applied through ospatari_gestiuni.
            return Citeste("GESTIUNI_SETARI", "SELECT gs.cod_gestiune,gs.denumire_gestiune,gs.imprimanta,gs.categorie FROM gestiuni_setari gs LEFT JOIN ospatari_gestiuni og ON og.cod_gestiune=gs.cod_gestiune AND og.cod_ospatar=@cod_ospatar WHERE og.cod_gestiune IS NULL ORDER BY gs.denumire_gestiune");
        }

        static DataTable Citeste(string tabel, string sql)
        {
            DataTable dt = new DataTable(tabel);
            using (FbConnection connection = globalShare.GetDataConnectionServer())
            using (FbCommand cmd = new FbCommand(sql, connection))
            {
                // The operator's Cod must be numeric text, because int.Parse throws on anything
                // else.
                cmd.Parameters.AddWithValue("@cod_ospatar", int.Parse(globalShare.currentUser.Cod));
                new FbDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
