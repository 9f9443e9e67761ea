using BaseLine.Classes.SAGA;
using ControlLibrary2015;
using ControlLibrary2015.Firebird;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace BaseLine.Classes
{
    public enum DataBaseAccesModes
    {
        Server,
        WorkStation
    }

    public static partial class globalShare
    {
        const int isc_io_error = 335544344;

        /// <summary>The database server in use, read from the settings when first needed; set to null after a connection error.</summary>
        public static FirebirdServer FbServer { get; set; }

        /// <summary>Server when the database server is this machine, WorkStation when it is another one.</summary>
        public static DataBaseAccesModes DataBaseAccesMode
        {
            get
            {
                string server = Properties.Settings.Default.ServerName.Trim().ToLower();
                return server == "127.0.0.1" || server == "localhost" || server == Environment.MachineName.ToLower() ? DataBaseAccesModes.Server : DataBaseAccesModes.WorkStation;
            }
        }

        static FirebirdServer CurrentServer
        {
            get
            {
                if (FbServer == null)
                {
                    var setari = Properties.Settings.Default;
                    FbServer = new FirebirdServer(setari.ServerName, setari.ServerPort, setari.DatabasePath, setari.DatabaseUser, setari.DatabasePassword);
                }
                return FbServer;
            }
        }

        /// <summary>
        /// An open connection to the product's database, or to another database on the same server given by its path.
        /// </summary>
        public static FbConnection GetDataConnectionServer(bool noPooling = false, string database = null)
        {
            var connection = new FbConnection(CurrentServer.GetConnectionString(noPooling, database));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Creates the database with its tables and its administrator when the server does not have it yet.
        /// </summary>
        public static async Task UpdateDatabaseIfNeeded()
        {
            await Task.Run(() =>
            {
                try
                {
                    GetDataConnectionServer(true).Dispose();
                    return;
                }
                catch (FbException ex) when (ex.ErrorCode == isc_io_error)
                {
                }

                string connectionString = CurrentServer.GetConnectionString(true);
                FbConnection.CreateDatabase(connectionString, pageSize: 16384, forcedWrites: true, overwrite: false);
                var script = new FbScript(new StreamReader(typeof(globalShare).Assembly.GetManifestResourceStream("BaseLine.Database.marketline.sql")).ReadToEnd());
                script.Parse();
                using (var connection = new FbConnection(connectionString))
                {
                    var batch = new FbBatchExecution(connection);
                    batch.AppendSqlStatements(script);
                    batch.Execute();
                }
            });
        }

        /// <summary>
        /// Reads the server settings again and checks that the database answers; tells the user when it does not.
        /// </summary>
        public static void EnsureServerConnection()
        {
            FbServer = null;
            try
            {
                GetDataConnectionServer().Dispose();
            }
            catch (Exception ex)
            {
                FbServer = null;
                MessageBoxEx.Show("Nu se poate realiza conexiunea cu serverul de baze de date." + Environment.NewLine + ex.Message, SystemIcons.Error);
            }
        }

        /// <summary>
        /// The next value of an integer column: one more than the largest, among the rows the filter keeps; read in the
        /// transaction, or without one on a connection of its own.
        /// </summary>
        public static int GetNextValue(string field, string table, FbTransaction transaction)
        {
            return GetNextValue(field, table, "", transaction);
        }

        public static int GetNextValue(string field, string table, string filter, FbTransaction transaction)
        {
            using (var connection = transaction == null ? GetDataConnectionServer() : null)
            using (var cmd = new FbCommand("SELECT COALESCE(MAX(" + field + "),0)+1 FROM " + table + (filter == "" ? "" : " WHERE " + filter), connection ?? transaction.Connection, transaction))
                return Convert.ToInt32(cmd.ExecuteScalar());
        }

        public static DateTime GetCurrentTimeStampFirebirdServer()
        {
            using (var connection = GetDataConnectionServer())
            using (var cmd = new FbCommand("SELECT CURRENT_TIMESTAMP FROM RDB$DATABASE", connection))
                return (DateTime)cmd.ExecuteScalar();
        }

        public static void ChangeTriggerState(string trigger, bool active)
        {
            using (var connection = GetDataConnectionServer())
            using (var cmd = new FbCommand("ALTER TRIGGER " + trigger + (active ? " ACTIVE" : " INACTIVE"), connection))
                cmd.ExecuteNonQuery();
        }

        /// <summary>The total of the receipts still open (Deschisa) made in the period.</summary>
        public static decimal CitesteTotalBonuriDeschise(DateTime dataInceput, DateTime dataSfarsit)
        {
            using (var connection = GetDataConnectionServer())
            using (var cmd = new FbCommand("SELECT COALESCE(SUM(total),0) FROM comenzi WHERE stare_comanda=@stare_comanda AND data_comanda BETWEEN @data_inceput AND @data_sfarsit", connection))
            {
                cmd.Parameters.AddWithValue("@stare_comanda", StareComanda.Deschisa.Litera());
                cmd.Parameters.AddWithValue("@data_inceput", dataInceput);
                cmd.Parameters.AddWithValue("@data_sfarsit", dataSfarsit);
                return Convert.ToDecimal(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// The stock sold and not yet invoiced in SAGA (stoc_tmp) of each article in each warehouse, and the warehouses
        /// of the articles that are missing from gestiuni_setari.
        /// </summary>
        public static void ActualizareStocTemporarArticoleSiGestiuniLipsa()
        {
            using (var connection = GetDataConnectionServer())
            {
                var cmd = new FbCommand("UPDATE articole a SET stoc_tmp=COALESCE((SELECT SUM(cd.cantitate) FROM comenzi_detalii cd JOIN comenzi c ON c.id=cd.id_comanda WHERE cd.anulat=0 AND c.nr_factura='' AND c.stare_comanda<>@stare_comanda AND cd.cod_articol=a.cod AND cd.cod_gestiune=a.cod_gestiune),0)", connection);
                cmd.Parameters.AddWithValue("@stare_comanda", StareComanda.Anulata.Litera());
                cmd.ExecuteNonQuery();
                new FbCommand("INSERT INTO gestiuni_setari (cod_gestiune, denumire_gestiune) SELECT a.cod_gestiune, MIN(a.denumire_gestiune) FROM articole a WHERE a.cod_gestiune<>'' AND NOT EXISTS (SELECT 1 FROM gestiuni_setari gs WHERE gs.cod_gestiune=a.cod_gestiune) GROUP BY a.cod_gestiune", connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the warehouses, the articles with their stock and, unless told otherwise, the clients of the company in
        /// SAGA into the product's tables, then the stock not yet invoiced.
        /// </summary>
        public static TaskResult SincronizeazaDateSaga(bool afiseazaMesaj, bool sincronizeazaClienti = true)
        {
            var result = new TaskResult("Trebuie sa alegeti calea catre firma din SAGA inainte sa folositi acest modul.");
            try
            {
                if (firmaSaga != null || ConfigGlobal.Load())
                    result = firmaSaga.GetConnection();
                if (result.Success)
                {
                    using (var saga = (FbConnection)((TaskResultDbConnection)result).DbConnection)
                    using (var connection = GetDataConnectionServer())
                    using (var tranzactie = connection.BeginTransaction())
                    {
                        CopiazaDinSaga(saga, tranzactie, "SELECT cod AS cod_gestiune, denumire AS denumire_gestiune FROM gestiuni", "gestiuni_setari", "cod_gestiune");
                        CopiazaDinSaga(saga, tranzactie, "SELECT a.cod, a.gestiune AS cod_gestiune, g.denumire AS denumire_gestiune, a.denumire, a.um, a.tva, a.pret_vanz AS pret, a.pret_v_tva AS pret_tva, a.tip, a.den_tip, a.cont AS cont_ven, a.cod_bare, a.stoc FROM articole a JOIN gestiuni g ON g.cod=a.gestiune", "articole", "cod, cod_gestiune");
                        if (sincronizeazaClienti)
                            CopiazaDinSaga(saga, tranzactie, "SELECT cod, denumire, cod_fiscal, analitic FROM clienti", "clienti", "cod");
                        tranzactie.Commit();
                    }
                    ActualizareStocTemporarArticoleSiGestiuniLipsa();
                    result = new TaskResult(true) { Message = "Datele au fost sincronizate cu firma din SAGA." };
                }
            }
            catch (Exception ex)
            {
                result = new TaskResult("Eroare la sincronizarea datelor cu SAGA: " + ex.Message);
            }
            if (afiseazaMesaj)
                Form_MessageBox.Show(result.Message, "Sincronizare SAGA", result.Success ? ESVGImage.Information : ESVGImage.Warning);
            return result;
        }

        /// <summary>Writes the rows a query reads from SAGA into a table of the product, over the rows with the same key.</summary>
        static void CopiazaDinSaga(FbConnection saga, FbTransaction tranzactie, string select, string tabel, string chei)
        {
            var date = new DataTable();
            date.Load(new FbCommand(select, saga).ExecuteReader());
            var coloane = date.Columns.Cast<DataColumn>().Select(coloana => coloana.ColumnName.ToLower()).ToList();
            var cmd = new FbCommand("UPDATE OR INSERT INTO " + tabel + " (" + string.Join(", ", coloane) + ") VALUES (" + string.Join(", ", coloane.Select(coloana => "@" + coloana)) + ") MATCHING (" + chei + ")", tranzactie.Connection, tranzactie);
            foreach (DataRow rand in date.Rows)
            {
                cmd.Parameters.Clear();
                foreach (var coloana in coloane)
                    cmd.Parameters.AddWithValue("@" + coloana, rand[coloana]);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
