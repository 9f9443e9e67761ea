/*
 * Builds an output invoice from sales receipts or reservations and writes it into a SAGA company's
 * Firebird database. The receipt constructor fills the header from a comenzi row and adds one
 * article for each line not marked anulat; other callers fill the lists themselves.
 * GenereazaFactura gets the SAGA connection from FirmaSaga.GetConnection and opens one to the
 * product's database. It inserts the header, lines and payments in SAGA, stamps the invoice number
 * on the receipts and reservations, and commits SAGA first, then the product's database. Comanda
 * binds values by position as @p0, @p1 and so on.
 */
using BaseLine.Datasets;
using ControlLibrary2015;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace BaseLine.Classes.SAGA
{
    /// <summary>An invoice (output document) to be generated in SAGA from sales.</summary>
    public class FacturaSAGA
    {
        /// <summary>
        /// Where the invoice comes from, kept in ProvenientaFactura; GenereazaFactura does not read
        /// it.
        /// </summary>
        public enum TipFactura
        {
            Magazin,
            Restaurant,
            Hotel,
            IesireComanda,
            ComandaSelfService
        }

        /// <summary>
        /// An empty invoice for callers that fill the header, lists and totals themselves; Use
        /// stays false and Data stays DateTime.MinValue until set.
        /// </summary>
        public FacturaSAGA()
        { }

        /// <summary>The invoice of one receipt, as the sales screens generate it: the receipt's client and its lines not cancelled.</summary>
        public FacturaSAGA(DataRow comanda, DS_Data.COMENZI_DETALIIDataTable detalii)
        {
            // The row itself is kept so that GenereazaFactura can write the invoice number back
            // into it after both commits.
            Comenzi.Add(comanda);
            IdComenzi.Add(Convert.ToInt32(comanda["id"]));
            Use = true;
            CodClient = comanda["cod_client"].ToString().Trim();
            DenumireClient = comanda["denumire_client"].ToString().Trim();
            ContClient = comanda["cont_client"].ToString().Trim();
            // Both dates are today, so the invoice is due on the day it is issued unless a caller
            // changes Scadent before generating.
            Data = Scadent = DateTime.Today;
            // The totals come from the receipt header, not from summing the lines kept below.
            Valoare = Convert.ToDecimal(comanda["valoare"]);
            Valoare_Tva = Convert.ToDecimal(comanda["valoare_tva"]);
            Total = Convert.ToDecimal(comanda["total"]);
            // Each line becomes its own article, with exactly one source row in ListaArticoleGrup;
            // equal articles are not merged here. Every article gets the configured protocol
            // account, which is used only when IsProtocol is set.
            foreach (DS_Data.COMENZI_DETALIIRow rand in detalii)
                if (!rand["anulat"].ParseBoolObject())
                    Articole.Add(new ArticolFacturaSAGA { Factura = this, ListaArticoleGrup = { rand }, CodGestiune = rand["cod_gestiune"].ToString().Trim(), DenumireGestiune = rand["denumire_gestiune"].ToString().Trim(), CodArticol = rand["cod_articol"].ToString().Trim(), DenumireArticol = rand["denumire_articol"].ToString().Trim(), DenumireTip = rand["denumire_tip"].ToString().Trim(), Um = rand["um"].ToString().Trim(), Tva = Convert.ToInt32(rand["tva"]), Cantitate = Convert.ToDecimal(rand["cantitate"]), Pret = Convert.ToDecimal(rand["pret"]), Valoare = Convert.ToDecimal(rand["valoare"]), Valoare_Tva = Convert.ToDecimal(rand["valoare_tva"]), Total = Convert.ToDecimal(rand["total"]), ContVenituri = rand["cont_ven"].ToString().Trim(), ContCheltuieli = rand["cont_che"].ToString().Trim(), ContProtocol = ConfigGlobal.cont_protocol });
        }

        public List<ArticolFacturaSAGA> Articole { get; set; } = new List<ArticolFacturaSAGA>();
        /// <summary>
        /// Receipt rows the invoice covers; each is updated in comenzi by its id column and then
        /// gets nr_factura in memory.
        /// </summary>
        public List<DataRow> Comenzi { get; set; } = new List<DataRow>();
        public List<int> IdComenzi { get; set; } = new List<int>();
        /// <summary>
        /// Reservation ids in camere_rezervari that receive the invoice number.
        /// </summary>
        public List<int> IDCazari { get; set; } = new List<int>();
        public List<DataRow> Rezervari { get; } = new List<DataRow>();
        /// <summary>
        /// Each entry becomes one row of SAGA's incasari, linked to the new invoice id.
        /// </summary>
        public List<Incasare> Incasari { get; set; } = new List<Incasare>();
        public bool Use { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// When set, articles that have a protocol account are written with it in place of their
        /// revenue account.
        /// </summary>
        public bool IsProtocol { get; set; }
        public bool IsConsum { get; set; }
        public bool IsAlteModalitatiIncasare { get; set; }
        public bool IsBonFiscalTiparit { get; set; }
        /// <summary>
        /// Holds the number SAGA assigned, set only after both transactions commit.
        /// </summary>
        public string NrIesire { get; set; } = "";
        public InfoTransfer InfoTransfer { get; set; }
        public DateTime Data { get; set; }
        public DateTime Scadent { get; set; }
        public TipFactura ProvenientaFactura { get; set; }
        /// <summary>
        /// Numbers count separately in each series.
        /// </summary>
        public string SerieFactura { get; set; } = "";
        public decimal Valoare { get; set; }
        public decimal Valoare_Tva { get; set; }
        public decimal Total { get; set; }
        public string Tip { get; set; } = "";
        public string CodClient { get; set; } = "";
        public string DenumireClient { get; set; } = "";
        public string ContClient { get; set; } = "";
        public int NrBonuri { get; set; }
        public bool IsValidForTransfer { get; set; } = true;
        public string Status { get; set; } = "";
        public string TipOperatie { get; set; } = "";

        /// <summary>
        /// Writes the invoice (an output document numbered in its series), its lines and its payments into the company's
        /// database in SAGA, and marks the receipts (comenzi.nr_factura) or the reservations it holds as invoiced.
        /// </summary>
        public TaskResultFactura GenereazaFactura(FirmaSaga firma)
        {
            var result = new TaskResultFactura();
            var conexiune = firma.GetConnection();
            if (!conexiune.Success)
            {
                result.Message = conexiune.Message;
                return result;
            }
            try
            {
                using (var saga = (FbConnection)conexiune.DbConnection)
                using (var tranzactieSaga = saga.BeginTransaction())
                using (var date = globalShare.GetDataConnectionServer())
                using (var tranzactie = date.BeginTransaction())
                {
                    // An empty client code skips this check. A code that is missing from SAGA's
                    // clienti ends the method with a message before any insert.
                    if (CodClient != "" && Convert.ToInt32(Comanda(tranzactieSaga, "SELECT COUNT(*) FROM clienti WHERE cod=@p0", CodClient.Trim()).ExecuteScalar()) == 0)
                    {
                        result.Message = "Clientul " + DenumireClient + " (" + CodClient + ") nu exista in firma din SAGA.";
                        return result;
                    }
                    // The new id is one more than the largest in iesiri, and 1 on an empty table;
                    // it is read inside the SAGA transaction.
                    int id = Convert.ToInt32(Comanda(tranzactieSaga, "SELECT COALESCE(MAX(id),0)+1 FROM iesiri").ExecuteScalar());
                    // The number counts within the series: if series X holds numbers 1 to 41, the
                    // next is 42. It is kept as a string because it is written as text to iesiri
                    // and to nr_factura.
                    string nr = Comanda(tranzactieSaga, "SELECT COALESCE(MAX(nr),0)+1 FROM iesiri WHERE serie=@p0", SerieFactura).ExecuteScalar().ToString();
                    Comanda(tranzactieSaga, "INSERT INTO iesiri (id, serie, nr, data, scadent, tip, cod_client, denumire_client, analitic, valoare, tva, total, nr_bonuri) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                        id, SerieFactura, nr, Data, Scadent, Tip, CodClient, DenumireClient, ContClient, Valoare, Valoare_Tva, Total, NrBonuri).ExecuteNonQuery();
                    // Every detail row carries the header's id. The revenue account is swapped for
                    // ContProtocol only when IsProtocol is set and that account is not empty.
                    foreach (var articol in Articole)
                        Comanda(tranzactieSaga, "INSERT INTO iesiri_detalii (id_iesire, gestiune, den_gest, cod_articol, denumire, tip, um, tva, cantitate, pret, valoare, val_tva, total, cont_ven, cont_che, text_supl) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                            id, articol.CodGestiune, articol.DenumireGestiune, articol.CodArticol, articol.DenumireArticol, articol.DenumireTip, articol.Um, articol.Tva, articol.Cantitate, articol.Pret, articol.Valoare, articol.Valoare_Tva, articol.Total,
                            IsProtocol && articol.ContProtocol != "" ? articol.ContProtocol : articol.ContVenituri, articol.ContCheltuieli, articol.TextSuplimentar).ExecuteNonQuery();
                    foreach (var incasare in Incasari)
                        Comanda(tranzactieSaga, "INSERT INTO incasari (id_iesire, data, mod_plata, valoare) VALUES (@p0, @p1, @p2, @p3)", id, incasare.Data, incasare.ModalitatePlata, incasare.Valoare).ExecuteNonQuery();
                    // Each receipt gets the invoice number and date, and its client fields are
                    // rewritten from its own row. tip_doc becomes NULL when the row holds 'NA'.
                    foreach (DataRow comanda in Comenzi)
                        Comanda(tranzactie, "UPDATE comenzi SET nr_factura=@p0, data_factura=@p1, cod_client=@p2, denumire_client=@p3, cont_client=@p4, tip_doc=NULLIF(CAST(@p5 AS VARCHAR(10)),'NA') WHERE id=@p6",
                            nr, Data, comanda["cod_client"], comanda["denumire_client"], comanda["cont_client"], comanda["tip_doc"], comanda["id"]).ExecuteNonQuery();
                    foreach (int idCazare in IDCazari)
                        Comanda(tranzactie, "UPDATE camere_rezervari SET nr_factura=@p0 WHERE id=@p1", nr, idCazare).ExecuteNonQuery();
                    // SAGA is committed first, then the product's database.
                    tranzactieSaga.Commit();
                    tranzactie.Commit();
                    // NrIesire and the in-memory rows change only after both commits succeed.
                    NrIesire = nr;
                    foreach (DataRow comanda in Comenzi)
                        comanda["nr_factura"] = nr;
                }
                result.Success = true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a commit, becomes the message, and Success
                // stays false.
                result.Message = "Eroare la generarea facturii in SAGA: " + Functions.GetFullErrorMessage(ex, true);
            }
            return result;
        }

        static FbCommand Comanda(FbTransaction tranzactie, string sql, params object[] valori)
        {
            var cmd = new FbCommand(sql, tranzactie.Connection, tranzactie);
            for (int i = 0; i < valori.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            return cmd;
        }
    }

    /// <summary>The result of generating an invoice, read as a TaskResult or, by the sales screens, as a bool.</summary>
    public class TaskResultFactura : TaskResult
    {
        /// <summary>
        /// Lets a caller write if (factura.GenereazaFactura(firma)) to test Success.
        /// </summary>
        public static implicit operator bool(TaskResultFactura result) => result.Success;
    }

    /// <summary>A line of an invoice for SAGA: an article grouped from the sales' lines.</summary>
    public class ArticolFacturaSAGA
    {
        public int IdIesire { get; set; }
        /// <summary>
        /// Sales rows gathered into this line; the receipt constructor puts exactly one.
        /// </summary>
        public List<DataRow> ListaArticoleGrup { get; set; } = new List<DataRow>();
        public List<DataRow> ArticoleReteta { get; set; } = new List<DataRow>();
        public string CodGestiune { get; set; } = "";
        public string DenumireGestiune { get; set; } = "";
        public string CodArticol { get; set; } = "";
        public string DenumireArticol { get; set; } = "";
        public string DenumireTip { get; set; } = "";
        public string Um { get; set; } = "";
        public int Tva { get; set; }
        public decimal Cantitate { get; set; }
        public decimal Pret { get; set; }
        public decimal Valoare { get; set; }
        public decimal Valoare_Tva { get; set; }
        public decimal Total { get; set; }
        public string ContVenituri { get; set; } = "";
        public string ContCheltuieli { get; set; } = "";
        /// <summary>
        /// Replaces ContVenituri in SAGA when the invoice has IsProtocol set and this account is
        /// not empty.
        /// </summary>
        public string ContProtocol { get; set; } = "";
        public bool Consumabil { get; set; }
        public bool Nestocat { get; set; }
        /// <summary>
        /// The invoice holding the line, set by the receipt constructor.
        /// </summary>
        public FacturaSAGA Factura { get; set; }
        public string Categorie { get; set; } = "";
        public int ID_Intern { get; set; }
        public int ID_SGR_Intern { get; set; }
        /// <summary>
        /// Written to text_supl of the detail row.
        /// </summary>
        public string TextSuplimentar { get; set; } = "";
    }

    /// <summary>The payments of an invoice by one method on one day.</summary>
    public class Incasare
    {
        /// <summary>
        /// The payment rows gathered into this entry; only the method, value and date are written
        /// to SAGA.
        /// </summary>
        public List<DataRow> Incasari { get; set; } = new List<DataRow>();
        public string ModalitatePlata { get; set; } = "";
        public decimal Valoare { get; set; }
        public DateTime Data { get; set; }
    }

    /// <summary>A client in SAGA's client list.</summary>
    public class ClientTransfer
    {
        public string Cod { get; set; } = "";
        public string Denumire { get; set; } = "";
        public string Analitic { get; set; } = "";
    }

    /// <summary>How a sale goes to SAGA: the document type, the client, or why it cannot go.</summary>
    public class InfoTransfer
    {
        public string TipDocumentTransfer { get; set; } = "";
        public ClientTransfer ClientTransfer { get; } = new ClientTransfer();
        public string ErrorMessage { get; set; } = "";
    }
}
