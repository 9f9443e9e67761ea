/*
 * Stands for one SAGA company, found by its folder, and reaches that company's database on the
 * product's Firebird server through globalShare.GetDataConnectionServer. The database path is the
 * folder combined with firma.fdb. CitesteDateFirma and GetClient each call GetConnection and
 * dispose the connection they get; FacturaSAGA.GenereazaFactura gets its SAGA connection the same
 * way. A failed attempt sets ConnectionError, which stays set until ResetConnection.
 */
using ControlLibrary2015;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.IO;

namespace BaseLine.Classes.SAGA
{
    /// <summary>
    /// The company in the accounting program SAGA: its folder, its database (firma.fdb in the folder, on the same
    /// Firebird server) and its data.
    /// </summary>
    public class FirmaSaga
    {
        /// <summary>
        /// Combined with CaleFirmaSaga: folder F gives F\firma.fdb.
        /// </summary>
        public const string FisierBazaDate = "firma.fdb";

        public FirmaSaga(string caleFirmaSaga)
        {
            CaleFirmaSaga = caleFirmaSaga;
        }

        public string CaleFirmaSaga { get; }
        /// <summary>
        /// The company data stays empty, or false and zero, until CitesteDateFirma has read it.
        /// </summary>
        public string Denumire { get; private set; } = "";
        public string CodFiscal { get; private set; } = "";
        public string RegistruComert { get; private set; } = "";
        public string CapitalSocial { get; private set; } = "";
        public string Adresa { get; private set; } = "";
        public string Banca { get; private set; } = "";
        public string IBAN { get; private set; } = "";
        public bool IsPlatitorTVA { get; private set; }
        public bool IsSagaPS { get; private set; }
        public int TipEvaluare { get; private set; }

        /// <summary>Set when the company's database could not be reached; ResetConnection clears it.</summary>
        public bool ConnectionError { get; private set; }

        /// <summary>
        /// Opens a connection to the company database with noPooling false; the caller owns it and
        /// must dispose it. Any exception becomes Message, with Success false.
        /// </summary>
        public TaskResultDbConnection GetConnection()
        {
            var result = new TaskResultDbConnection();
            try
            {
                result.DbConnection = globalShare.GetDataConnectionServer(false, Path.Combine(CaleFirmaSaga, FisierBazaDate));
                result.Success = true;
            }
            catch (Exception ex)
            {
                // A later successful call does not clear this flag.
                ConnectionError = true;
                result.Message = "Eroare de conexiune cu firma din SAGA: " + Functions.GetFullErrorMessage(ex, true);
            }
            return result;
        }

        public void ResetConnection()
        {
            ConnectionError = false;
        }

        /// <summary>Reads the company's data.</summary>
        public TaskResult CitesteDateFirma()
        {
            var conexiune = GetConnection();
            // The failed result is returned unchanged, carrying its message.
            if (!conexiune.Success)
                return conexiune;
            using (var connection = (FbConnection)conexiune.DbConnection)
            using (var reader = new FbCommand("SELECT FIRST 1 * FROM firma", connection).ExecuteReader())
            {
                // Only the first row of firma is read; an empty table gives a failure and leaves
                // every property as it was.
                if (!reader.Read())
                    return new TaskResult("Firma din SAGA nu are date.");
                Denumire = reader["denumire"].ToString().Trim();
                CodFiscal = reader["cod_fiscal"].ToString().Trim();
                RegistruComert = reader["reg_com"].ToString().Trim();
                CapitalSocial = reader["cap_soc"].ToString().Trim();
                Adresa = reader["adresa"].ToString().Trim();
                Banca = reader["banca"].ToString().Trim();
                IBAN = reader["iban"].ToString().Trim();
                IsPlatitorTVA = reader["platitor_tva"].ParseBoolObject();
                IsSagaPS = reader["saga_ps"].ParseBoolObject();
                TipEvaluare = Convert.ToInt32(reader["tip_evaluare"]);
            }
            return new TaskResult(true);
        }

        /// <summary>The client with this code in the company's client list, or null.</summary>
        public ClientTransfer GetClient(string cod)
        {
            // A connection failure and an unknown code both give null; only ConnectionError tells
            // them apart.
            var conexiune = GetConnection();
            if (!conexiune.Success)
                return null;
            using (var connection = (FbConnection)conexiune.DbConnection)
            {
                var cmd = new FbCommand("SELECT cod,denumire,analitic FROM clienti WHERE cod=@cod", connection);
                // cod must not be null; it is trimmed before matching.
                cmd.Parameters.AddWithValue("@cod", cod.Trim());
                using (var reader = cmd.ExecuteReader())
                    return reader.Read() ? new ClientTransfer { Cod = reader["cod"].ToString().Trim(), Denumire = reader["denumire"].ToString().Trim(), Analitic = reader["analitic"].ToString().Trim() } : null;
            }
        }
    }
}
