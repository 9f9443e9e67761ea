/*
 * Reads a date range of sales from a Firebird database into typed datasets and turns them into
 * FacturaSAGA invoice objects for a transfer screen. The sales are orders with their lines and
 * payments, plus hotel reservations when that module is enabled. CitesteVanzariComenzi and
 * CitesteVanzariHotel must first fill the same DS_Data and DS_Hotel, because
 * GetFacturiDeTransferat and GetInfoTransfer work only on what those loads left in memory,
 * including the CLIENTI table. TransferaVanzariFromFile runs the whole path from a JSON request
 * file: it checks the user and open receipts, loads, builds invoices and calls TransferaVanzari,
 * which validates the configuration and shows the form. Account codes, series and the default
 * client come from the shared ConfigGlobal and globalShare state.
 */
using BaseLine.Classes.SAGA;
using BaseLine.Datasets;
using ControlLibrary2015;
using ControlLibrary2015.Collections;
using ControlLibrary2015.Forms;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Classes
{
    /// <summary>
    /// Has no fields, so every call works only on the datasets passed in and on the shared
    /// configuration objects.
    /// </summary>
    public static class SituatieVanzari
    {
        /// <summary>
        /// Fills the three order tables for orders paid within the range, or for unpaid orders
        /// placed within it. The optional user, state and client filters are added only when their
        /// argument is non-empty. A single condition string feeds all three queries, so the lines
        /// and payments loaded match the loaded order headers. It also reloads the full client list
        /// and returns the same dsData instance it was given.
        /// </summary>
        public static DS_Data CitesteVanzariComenzi(DS_Data dsData, DateTime dataInceput, DateTime dataSfarsit, string codUtilizator = "", string stareComanda = "", string codClient = "")
        {
            // Clearing first makes repeated calls replace rows; otherwise LoadOption.Upsert would
            // merge the new rows into the ones left from an earlier range.
            dsData.COMENZI.Clear();
            dsData.COMENZI_DETALII.Clear();
            dsData.COMENZI_INCASARI.Clear();
            dsData.AcceptChanges();

            DateTime dataSQLInceput = dataInceput, dataSQLSfarsit = dataSfarsit;
            string conditia = "";
            string conditiaCOMENZI = "c.DATA_COMANDA between'" + dataSQLInceput.ToString("dd.MM.yyyy HH:mm:ss") + "' AND '" + dataSQLSfarsit.ToString("dd.MM.yyyy HH:mm:ss") + "'";
            string conditiaCOMENZI_INCASARI = "ci.data_incasare between '" + dataSQLInceput.ToString("dd.MM.yyyy HH:mm:ss") + "' AND '" + dataSQLSfarsit.ToString("dd.MM.yyyy HH:mm:ss") + "'";
            // ci.data_incasare is the latest payment date of an order. An order placed before the
            // range but paid inside it is included by its payment date. An order placed inside the
            // range but paid after it is excluded, because only unpaid orders fall back to
            // DATA_COMANDA.
            conditia = "((" + conditiaCOMENZI_INCASARI + ") or (ci.data_incasare is null and " + conditiaCOMENZI + "))";

            // One command is reused for all three queries, so the named parameters added here stay
            // attached and the filter text can refer to them in each query.
            FbCommand _cmd = new FbCommand("", globalShare.GetDataConnectionServer());
            if (!codUtilizator.IsNullOrEmpty())
            {
                conditia += " AND c.cod_ospatar=@cod_ospatar";
                _cmd.Parameters.AddWithValue("@cod_ospatar", codUtilizator);
            }
            if (!stareComanda.IsNullOrEmpty())
            {
                conditia += " AND c.stare_comanda=@stare_comanda";
                _cmd.Parameters.AddWithValue("@stare_comanda", stareComanda);
            }
            if (!codClient.IsNullOrEmpty())
            {
                conditia += " AND c.cod_client=@cod_client";
                _cmd.Parameters.AddWithValue("@cod_client", codClient);
            }

            // The subquery gives one row per order: its latest payment date and LIST of payment
            // methods. For unpaid orders mod_plata is coalesced to an empty string. A null TIP_DOC
            // becomes 'NA', which GetInfoTransfer treats as having no document type. A null
            // B_TIPARIT becomes 0.
            _cmd.CommandText =
@"SELECT 
                  c.ID
                , c.NR_COMANDA
                , coalesce(c.TIP_DOC,'NA') as TIP_DOC
                , c.NR_FACTURA
                , c.DATA_COMANDA
                , c.valoare
                , c.valoare_tva
                , c.total
                , c.STARE_COMANDA
                , c.COD_OSPATAR
                , c.COD_MASA
                , c.COD_CLIENT
                , c.DENUMIRE_CLIENT
                , c.CONT_CLIENT
                , coalesce(c.B_TIPARIT,0) as b_tiparit
                , c.COD_LOCATIE
                , c.DENUMIRE_LOCATIE
                , c.COD_AGENT
                , c.DENUMIRE_AGENT
                , c.PRELUATA
                , c.DATA_PRELUARE
                , c.ADRESA
                , c.tvai
                , ci.data_incasare
                , coalesce(ci.mod_plata,'') as mod_plata
                 from comenzi c LEFT JOIN (SELECT ci1.id_comanda, max(ci1.data) as data_incasare, list(ci1.mod_plata) as mod_plata from comenzi_incasari ci1 GROUP BY ci1.ID_COMANDA) ci ON ci.ID_COMANDA=c.ID
                WHERE" + conditia +
                " order by id";
            ControlLibrary2015.Functions.LoadUsingDataAdapter(dsData.COMENZI, _cmd, LoadOption.Upsert);
            dsData.COMENZI.AcceptChanges();

            // The detail query joins the same payment subquery, without the method list, so that
            // conditia can still refer to ci.data_incasare and the c. columns. consumabil and
            // nestocat are taken from articole with MIN, giving one value per article code, and
            // they default to 0 when no article matches.
            _cmd.CommandText = "SELECT cd.*,coalesce((select MIN(consumabil) FROM articole a WHERE a.cod=cd.cod_articol),0) as consumabil,coalesce((select MIN(nestocat) FROM articole a WHERE a.cod=cd.cod_articol),0) as nestocat FROM comenzi_detalii cd INNER JOIN comenzi c ON cd.id_comanda=c.id left join (select ci1.id_comanda,max(ci1.data) as data_incasare from comenzi_incasari ci1 group by ci1.ID_COMANDA) ci on ci.ID_COMANDA=c.ID WHERE " + conditia + " ORDER BY cd.id";

            _cmd.OpenConnection();
            ControlLibrary2015.Functions.LoadUsingDataAdapter(dsData.COMENZI_DETALII, _cmd, LoadOption.Upsert);
            _cmd.CloseConnection();

            // In this query the alias ci is the raw payments table, whose date column is data, so
            // the condition is rewritten. Each payment is therefore selected by its own date. The
            // filters on c. columns still apply through the join.
            conditia = conditia.Replace("ci.data_incasare", "ci.data");
            _cmd.CommandText = "SELECT ci.* from comenzi_incasari ci left join comenzi c on c.id=ci.id_comanda WHERE " + conditia;

            _cmd.OpenConnection();
            dsData.COMENZI_INCASARI.Load(_cmd.ExecuteReader());
            _cmd.CloseConnection();
            dsData.CLIENTI.Clear();
            // The client list is loaded unfiltered so GetInfoTransfer can look up any client code.
            // CommandBehavior.CloseConnection closes the connection when the reader is closed.
            dsData.CLIENTI.Load(new FbCommand("SELECT cod, denumire, cod_fiscal, analitic FROM clienti", globalShare.GetDataConnectionServer()).ExecuteReader(CommandBehavior.CloseConnection));
            return dsData;
        }

        /// <summary>
        /// Clears the reservation tables before checking the module setting, so a disabled module
        /// leaves them empty and GetFacturiDeTransferat builds no hotel invoices. Only reservations
        /// that have a payment date inside the range are loaded; a reservation with no payment has
        /// a null date and fails the between test.
        /// </summary>
        public static DS_Data CitesteVanzariHotel(DS_Data dsData, DS_Hotel dsHotel, DateTime dataInceput, DateTime dataSfarsit, string codUtilizator = "", string codClient = "")
        {
            dsHotel.CAMERE_REZERVARI.Clear();
            dsHotel.CAMERE_REZERVARI_DETALII.Clear();
            dsData.REZERVARI_INCASARI.Clear();

            if (!Properties.Settings.Default.EnableHotelModule)
                return dsData;

            DateTime dataSQLInceput = dataInceput, dataSQLSfarsit = dataSfarsit;
            FbCommand _cmd = new FbCommand("", globalShare.GetDataConnectionServer());

            // Unlike orders, there is no fallback on the booking or arrival date. The user and
            // client filters are parameters on the shared command, the same way as in
            // CitesteVanzariComenzi.
            string conditiaCAMERE_REZERVARI_INCASARI = "ri.data_incasare between '" + dataSQLInceput.ToString("dd.MM.yyyy HH:mm:ss") + "' AND '" + dataSQLSfarsit.ToString("dd.MM.yyyy HH:mm:ss") + "'";

            if (!codUtilizator.IsNullOrEmpty())
            {
                conditiaCAMERE_REZERVARI_INCASARI += " AND cr.cod_ospatar=@cod_ospatar";
                _cmd.Parameters.AddWithValue("@cod_ospatar", codUtilizator);
            }
            if (!codClient.IsNullOrEmpty())
            {
                conditiaCAMERE_REZERVARI_INCASARI += " AND cr.cod_client=@cod_client";
                _cmd.Parameters.AddWithValue("@cod_client", codClient);
            }

            // total_neachitat is the reservation total, minus all its payments, plus the totals of
            // orders in state 'D' linked to it. For example, 500 total, 300 paid and 100 in linked
            // orders give 300. The payment join uses the group id when one is set, so a room in a
            // group takes its group's first (MIN) payment date.
            _cmd.CommandText =
@"SELECT   cr.ID, coalesce(cr.ID_GRUP,0) as ID_GRUP, cr.COD_CAMERA, cr.DENUMIRE_CAMERA, cr.COD_OSPATAR, cr.DATA_REZERVARE, cr.DATA_SOSIRE, cr.DATA_PLECARE, cr.COD_CLIENT, cr.DENUMIRE_CLIENT, cr.CONT_CLIENT, cr.valoare, cr.valoare_tva, cr.total, cr.inf_supl, cr.anulat, cr.data_anulat, cr.checked_in, cr.checked_out, cr.b_tiparit, cr.nr_factura,cr.total-(SELECT coalesce(sum(valoare),0) from rezervari_incasari cri WHERE cri.ID_REZERVARE=cr.id)+(SELECT coalesce(sum(total),0) as total FROM comenzi c where c.id_rezervare=cr.id and stare_comanda='D') as total_neachitat,ri.data_incasare as data_incasare from camere_rezervari cr left join (select ri1.id_rezervare,min(ri1.data) as data_incasare from rezervari_incasari ri1 group by ri1.id_rezervare) ri on ri.id_rezervare=IIF(coalesce(cr.id_grup,0)=0,cr.id,cr.id_grup) where " + conditiaCAMERE_REZERVARI_INCASARI + " order by cr.id";
            _cmd.OpenConnection();
            dsHotel.CAMERE_REZERVARI.Load(_cmd.ExecuteReader());
            _cmd.CloseConnection();

            // Loads the lines of the filtered reservations, leaving out lines of type 'P' and 'S'.
            _cmd.CommandText = "SELECT crd.* from camere_rezervari_detalii crd inner join camere_rezervari cr on crd.id_rezervare=cr.id left join (select ri1.id_rezervare,max(ri1.data) as data_incasare from rezervari_incasari ri1 group by ri1.id_rezervare) ri on ri.id_rezervare=cr.id WHERE " + conditiaCAMERE_REZERVARI_INCASARI + " AND crd.tip!='P' AND crd.tip!='S' order by crd.id";
            _cmd.OpenConnection();
            dsHotel.CAMERE_REZERVARI_DETALII.Load(_cmd.ExecuteReader());
            _cmd.CloseConnection();

            // The same alias rewrite as for orders: the raw payments table names its date column
            // data. Each reservation payment is filtered by its own date.
            conditiaCAMERE_REZERVARI_INCASARI = conditiaCAMERE_REZERVARI_INCASARI.Replace("ri.data_incasare", "ri.data");
            _cmd.CommandText = "SELECT ri.* from rezervari_incasari ri left join camere_rezervari cr on cr.id=ri.id_rezervare WHERE " + conditiaCAMERE_REZERVARI_INCASARI;
            _cmd.OpenConnection();
            dsData.REZERVARI_INCASARI.Load(_cmd.ExecuteReader());
            _cmd.CloseConnection();
            return dsData;
        }

        /// <summary>
        /// Builds invoices in four steps. First, one candidate per closed order that has no invoice
        /// number and a non-zero total. Second, these are merged by date, document type, client and
        /// sign. Third, grouped article lines are attached to each merged invoice. Fourth, one
        /// invoice is added per fully paid, checked-in reservation, and payments are attached to
        /// every invoice. The code relies on the data_incasare and mod_plata columns that
        /// CitesteVanzariComenzi adds to COMENZI.
        /// </summary>
        public static SortableBindingList<FacturaSAGA> GetFacturiDeTransferat(DS_Data dsData, DS_Hotel dsHotel)
        {
            FacturaSAGA.TipFactura provenientaFactura = globalShare.ProductName == "PubLine" ? FacturaSAGA.TipFactura.Magazin : FacturaSAGA.TipFactura.Restaurant;

            // Order lines with no warehouse take the configured default, except lines of type
            // Nedefinit. AcceptChanges then commits these edits in memory, so the rows no longer
            // show as modified.
            if (ConfigGlobal.cod_gestiune_implicita != string.Empty)
            {
                foreach (DS_Data.COMENZI_DETALIIRow row in dsData.COMENZI_DETALII)
                    if (row["COD_GESTIUNE"].ToString().Trim() == string.Empty && row["denumire_tip"].ToString() != "Nedefinit")
                    {
                        row.COD_GESTIUNE = ConfigGlobal.cod_gestiune_implicita;
                        row.DENUMIRE_GESTIUNE = ConfigGlobal.denumire_gestiune_implicita;
                        row.EndEdit();
                    }
            }
            dsData.COMENZI_DETALII.AcceptChanges();
            string codClientImplicit = ConfigGlobal.clientiModalitatiPlata["implicit"].Cod.Trim();
            string denumireClient = ConfigGlobal.clientiModalitatiPlata["implicit"].Denumire.Trim();
            string analiticClient = ConfigGlobal.clientiModalitatiPlata["implicit"].Analitic.Trim();
            // This counter is captured by the lambdas below and advances only when ToList runs the
            // query. Candidates are therefore numbered 0, 1, 2 in order of the rows.
            int id = 0;
            SortableBindingList<FacturaSAGA> facturi = null;
            // Data is the date of the latest payment, or the order date when unpaid. InfoTransfer
            // chooses the document type and target client for each order, and an error text when
            // the order's client is missing.
            facturi = new SortableBindingList<FacturaSAGA>(dsData.COMENZI.Where(drComanda => drComanda.NR_FACTURA == string.Empty && drComanda.TOTAL != 0 && drComanda.STARE_COMANDA != StareComanda.Anulata.Litera() && drComanda.STARE_COMANDA != StareComanda.Deschisa.Litera())
                    .Select(drComanda => new FacturaSAGA
                    {
                        Articole = new List<ArticolFacturaSAGA>(),
                        Comenzi = new List<DataRow>() { drComanda },
                        Use = true,
                        ID = id++,
                        IsProtocol = drComanda.STARE_COMANDA == "P",
                        IsConsum = drComanda.STARE_COMANDA == "C",
                        IsAlteModalitatiIncasare = drComanda.STARE_COMANDA == "M",
                        IsBonFiscalTiparit = drComanda.B_TIPARIT.ParseBoolObject(),
                        NrIesire = string.Empty,
                        InfoTransfer = GetInfoTransfer(dsData, drComanda.STARE_COMANDA, drComanda["mod_plata"].ToString(), drComanda.COD_CLIENT, drComanda["denumire_client"].ToString(), drComanda.TIP_DOC, drComanda.B_TIPARIT.ParseBoolObject()),
                        Data = drComanda["data_incasare"] != DBNull.Value ? DateTime.Parse(drComanda["data_incasare"].ToString()).Date : drComanda.DATA_COMANDA.Date,
                        ProvenientaFactura = provenientaFactura,
                        SerieFactura = ConfigGlobal.serieFacturi,
                        Valoare = drComanda.VALOARE,
                        Valoare_Tva = drComanda.VALOARE_TVA,
                        Total = drComanda.TOTAL
                    })
                    .ToList());

            // The counter is reset, so merged invoices are numbered again from 0. The key includes
            // ErrorMessage, so orders with an unknown client never merge with valid ones and their
            // group is marked not valid. returFactura keeps refunds apart. For example, three
            // orders on one day with type B, the same client, and totals 50, 30 and -20 give two
            // invoices: 80 with NrBonuri 2, and -20 with NrBonuri 1. IsProtocol and the other
            // flags are taken from the first order in each group.
            id = 0;
            facturi = new SortableBindingList<FacturaSAGA>(facturi.GroupBy(factura => new { factura.Data, factura.InfoTransfer.TipDocumentTransfer, factura.InfoTransfer.ClientTransfer.Cod, factura.InfoTransfer.ClientTransfer.Denumire, factura.InfoTransfer.ClientTransfer.Analitic, factura.InfoTransfer.ErrorMessage, returFactura = factura.Total < 0 }).Select(
                g => new FacturaSAGA
                {
                    Tip = g.Key.TipDocumentTransfer,
                    Articole = new List<ArticolFacturaSAGA>(),
                    Comenzi = g.SelectMany(f => f.Comenzi).ToList(),
                    IdComenzi = g.SelectMany(f => f.Comenzi).ToList().Select(x => int.Parse(x["id"].ToString())).ToList(),
                    Incasari = new List<Incasare>(),
                    Use = true,
                    ID = id++,
                    IsProtocol = g.First().IsProtocol,
                    IsConsum = g.First().IsConsum,
                    IsAlteModalitatiIncasare = g.First().IsAlteModalitatiIncasare,
                    NrIesire = string.Empty,
                    CodClient = g.Key.Cod,
                    DenumireClient = g.Key.Denumire,
                    ContClient = g.Key.Analitic,
                    Data = g.Key.Data,
                    Scadent = g.Key.Data,
                    Valoare = g.Sum(f => f.Valoare),
                    Valoare_Tva = g.Sum(f => f.Valoare_Tva),
                    Total = g.Sum(f => f.Total),
                    ProvenientaFactura = provenientaFactura,
                    SerieFactura = ConfigGlobal.serieFacturi,
                    NrBonuri = g.Key.TipDocumentTransfer =="B" ? g.SelectMany(f => f.Comenzi).Count() : 0,
                    IsValidForTransfer = g.Key.ErrorMessage.IsNullOrEmpty(),
                    Status=g.Key.ErrorMessage
                })
                .ToList());

            // An empty type uses the invoice series; any other type (B, C, P, f, or a TIP_DOC
            // value) uses the receipt series.
            foreach (var factura in facturi)
            {
                factura.SerieFactura = factura.Tip == "" ? ConfigGlobal.serieFacturi : ConfigGlobal.serieBonuri;
                // The group's orders are joined back to COMENZI by trimmed id text. Their lines
                // are then group-joined on ID and an empty NR_FACTURA, and cancelled lines are
                // dropped. Equal articles merge by date, client, accounts, VAT, warehouse, flags
                // and sign. groupKey adds the code of the line whose id_sgr points to this line,
                // so a line with a linked line does not merge with a plain one. Recipe ingredients
                // are attached only when the summed quantity is non-zero.
                factura.Articole = dsData.COMENZI
                            .Join(factura.Comenzi,
                                comanda => comanda.ID.ToString().Trim(),
                                comandaFactura => comandaFactura["id"].ToString().Trim(),
                                (comanda, comandaFactura) => new { comanda, comandaFactura }
                            )
                            .GroupJoin(dsData.COMENZI_DETALII, a => new { a.comanda.ID, a.comanda.NR_FACTURA }, comandaDetalii => new { ID = comandaDetalii.ID_COMANDA, NR_FACTURA = string.Empty }, (a, firstJoin) => new { a, firstJoin })
                            .SelectMany(a => a.firstJoin, (a, res) => new { a, res })
                            .Where(a => a.res.ANULAT == 0)
                            .GroupBy(a => new
                            {
                                data = a.res.COMENZIRow["data_incasare"] != DBNull.Value ? DateTime.Parse(a.res.COMENZIRow["data_incasare"].ToString()).Date : a.res.COMENZIRow.DATA_COMANDA.Date,
                                cod_client = a.res.COMENZIRow.COD_CLIENT.Trim(),
                                tip_articol = a.res.DENUMIRE_TIP.Trim(),
                                cod_articol = a.res.COD_ARTICOL.Trim(),
                                denumire_articol = a.res.DENUMIRE_ARTICOL.Trim(),
                                cont_venituri = a.res.CONT_VEN.Trim(),
                                cont_cheltuieli = a.res.CONT_CHE.Trim(),
                                cont_protocol = ConfigGlobal.cont_protocol.Trim(),
                                um = a.res.UM.Trim(),
                                tva = a.res.TVA,
                                cod_gestiune = a.res.COD_GESTIUNE.Trim(),
                                denumire_gestiune = a.res.DENUMIRE_GESTIUNE.Trim(),
                                consumabil = a.res.consumabil,
                                nestocat = a.res.nestocat,
                                categorie = a.res.CATEGORIE.Trim(),
                                returArticol = a.res.CANTITATE < 0,
                                groupKey = a.res.COD_ARTICOL + dsData.COMENZI_DETALII.FirstOrDefault(cd => cd.id_sgr == a.res.ID)?.COD_ARTICOL
                            }, a => a.res)
                            .Select(groupResult =>
                                new ArticolFacturaSAGA
                                {
                                    IdIesire = factura.ID,
                                    ListaArticoleGrup = groupResult.Select(g => (DataRow)g).ToList(),
                                    ArticoleReteta = dsData.ARTICOLE_RETETE
                                                    .Where(ingredient => ingredient.COD_ARTICOL.Trim() == groupResult.Key.cod_articol && groupResult.Sum(t => t.CANTITATE) != 0)
                                                    .Select(ingredient => (DataRow)ingredient).ToList(),
                                    CodGestiune = groupResult.Key.cod_gestiune,
                                    DenumireGestiune = groupResult.Key.denumire_gestiune,
                                    CodArticol = groupResult.Key.cod_articol,
                                    DenumireArticol = groupResult.Key.denumire_articol,
                                    DenumireTip = groupResult.Key.tip_articol,
                                    Um = groupResult.Key.um,
                                    Tva = groupResult.Key.tva,
                                    Cantitate = groupResult.Sum(t => t.CANTITATE),
                                    Pret = GetPret(groupResult.Sum(t => t.VALOARE),
                                                    groupResult.Sum(t => t.CANTITATE),
                                                    groupResult.First().PRET),
                                    Valoare = groupResult.Sum(t => t.VALOARE),
                                    Valoare_Tva = groupResult.Sum(t => t.VALOARE_TVA),
                                    Total = groupResult.Sum(t => t.TOTAL),
                                    ContVenituri = groupResult.Key.cont_venituri,
                                    ContCheltuieli = groupResult.Key.cont_cheltuieli,
                                    ContProtocol = groupResult.Key.cont_protocol,
                                    Consumabil = groupResult.Key.consumabil.ParseBoolObject(),
                                    Nestocat = groupResult.Key.nestocat.ParseBoolObject(),
                                    Factura = factura,
                                    Categorie = groupResult.Key.categorie,
                                    ID_Intern = groupResult.Min(g => g.ID),
                                    ID_SGR_Intern = groupResult.Min(g => g.id_sgr)
                                }
                            ).ToList();
            }

            // Hotel invoices continue the id counter after the order invoices, so their IDs follow
            // the last merged order invoice.
            foreach (System.Data.DataRow row in dsHotel.CAMERE_REZERVARI)
            {
                if (row["nr_factura"].ToString() != string.Empty) continue; // inseamna ca este deja facturat
                if (!ControlLibrary2015.Functions.ParseBoolObject(row["checked_in"])) continue; // inseamna ca nu se poate emite factura, clientul nu a fost cazat
                if (row["total_neachitat"].ToString() != "0") continue; // inseamna ca mai sunt sume neincasate pentru aceasta rezervare
                if (row["id_grup"].ToString() != "0") continue; // inseamna ca e camera care apartine unei rezervari grup, nu una singulara sau rezervarea grup principala
                if (row["total"].ToString() == "0") continue; // valoare 0, nu avem cu ce factura

                // data_incasare here is the first payment date of the reservation or its group. It
                // is present for every row, because the load filter required it to fall inside the
                // range.
                DateTime dataEmitere = DateTime.Parse(row["data_incasare"].ToString()).Date;
                DateTime dataSosire = DateTime.Parse(row["data_sosire"].ToString()).Date;
                DateTime dataPlecare = DateTime.Parse(row["data_plecare"].ToString()).Date;
                int nrZile = (dataPlecare - dataSosire).Days;

                FacturaSAGA factura = new FacturaSAGA { Articole = new List<ArticolFacturaSAGA>(), IDCazari = new List<int>(), Incasari = new List<Incasare>(), Use = true, ID = id++, IsProtocol = false, NrIesire = string.Empty, CodClient = row["cod_client"].ToString(), DenumireClient = row["denumire_client"].ToString(), ContClient = row["cont_client"].ToString(), Data = dataEmitere, Scadent = dataEmitere, Valoare = decimal.Parse(row["valoare"].ToString()), Valoare_Tva = decimal.Parse(row["valoare_tva"].ToString()), Total = decimal.Parse(row["total"].ToString()), ProvenientaFactura = FacturaSAGA.TipFactura.Hotel, SerieFactura = ConfigCazare.SerieFacturi };
                factura.Rezervari.Add(row);
                factura.IDCazari.Add(int.Parse(row["id"].ToString()));
                DataTable dtTemp = new DataTable();
                // Merge copies the schema and rows of the returned table into an empty one. Lines
                // with zero quantity are skipped below, and a reservation left with no lines gets
                // no invoice.
                dtTemp.Merge(globalShare.GetArticoleRezervareFactura(Convert.ToInt32(row["id"]), Convert.ToInt32(row["id_grup"])));
                foreach (DataRow dr in dtTemp.AsEnumerable())
                {
                    if (decimal.Parse(dr["cantitate"].ToString()) == 0)
                        continue;
                    ArticolFacturaSAGA articol = new ArticolFacturaSAGA();
                    articol.Factura = factura;
                    articol.CodGestiune = dr["cod_gestiune"].ToString();
                    articol.DenumireGestiune = dr["denumire_gestiune"].ToString();
                    articol.CodArticol = dr["cod_articol"].ToString();
                    articol.DenumireArticol = dr["denumire_articol"].ToString();
                    articol.DenumireTip = dr["denumire_tip"].ToString();
                    articol.Um = dr["um"].ToString();
                    articol.Tva = int.Parse(dr["tva"].ToString());
                    articol.Cantitate = decimal.Parse(dr["cantitate"].ToString());
                    articol.Pret = decimal.Parse(dr["pret_unitar"].ToString());
                    articol.Valoare = decimal.Parse(dr["valoare"].ToString());
                    articol.Valoare_Tva = decimal.Parse(dr["valoare_tva"].ToString());
                    articol.Total = decimal.Parse(dr["total"].ToString());
                    articol.ContVenituri = dr["cont_ven"].ToString();
                    articol.TextSuplimentar = dr["text_supl"].ToString();
                    factura.Articole.Add(articol);
                }
                if (factura.Articole.Count == 0)
                    continue;

                facturi.Add(factura);
            }
            // Order invoices take COMENZI_INCASARI rows whose order id is in IdComenzi; hotel
            // invoices take REZERVARI_INCASARI rows by IDCazari. Payments are summed by method and
            // calendar day. For example, cash payments of 20 and 30 on one day plus a card payment
            // of 50 give two entries of 50 each. Only payments loaded by the read methods, which
            // fall within the range, can appear.
            foreach (var factura in facturi)
            {
                if (factura.ProvenientaFactura == FacturaSAGA.TipFactura.Magazin || factura.ProvenientaFactura == FacturaSAGA.TipFactura.Restaurant)
                {
                    factura.Incasari = dsData.COMENZI_INCASARI
                        .Where(incasare => factura.IdComenzi.Contains(int.Parse(incasare.ID_COMANDA.ToString())))
                        .GroupBy(incasare => new { ModalitatePlata = incasare.MOD_PLATA, Data = incasare.DATA.Date })
                        .Select(g => new Incasare()
                        {
                            Incasari = g.Select(a => (DataRow)a).ToList(),
                            ModalitatePlata = g.Key.ModalitatePlata,
                            Valoare = g.Sum(x => x.VALOARE),
                            Data = g.Key.Data
                        }).ToList();
                }
                else
                {
                    factura.Incasari = dsData.REZERVARI_INCASARI
                        .Where(incasare => factura.IDCazari.Contains(int.Parse(incasare.ID_REZERVARE.ToString())))
                        .GroupBy(incasare => new { ModalitatePlata = incasare.MOD_PLATA, Data = incasare.DATA.Date })
                        .Select(g => new Incasare()
                        {
                            Incasari = g.Select(a => (DataRow)a).ToList(),
                            ModalitatePlata = g.Key.ModalitatePlata,
                            Valoare = g.Sum(x => x.VALOARE),
                            Data = g.Key.Data
                        }).ToList();
                }
            }

            return facturi;
        }

        /// <summary>
        /// Orders in state P or C get a fixed pseudo-client with an empty code, and the function
        /// returns at once. Otherwise the order's client is looked up in CLIENTI by trimmed code.
        /// With no document type ('NA'), a client with a valid fiscal code gives type C with that
        /// client; without one, the type becomes B. With a set type, a found client is used
        /// directly. Every remaining case falls through to the payment-method mapping, then to the
        /// implicit entry.
        /// </summary>
        static InfoTransfer GetInfoTransfer(DS_Data ds_data, string stareComanda, string modalitatePlata, string codClientFactura, string denumireClient, string tipDocument, bool isBonFiscalTiparit)
        {
            InfoTransfer infoClient = new InfoTransfer();
            infoClient.TipDocumentTransfer = tipDocument.Trim();
            switch (stareComanda)
            {
                case "P":
                    infoClient.ClientTransfer.Cod = "";
                    infoClient.ClientTransfer.Denumire = "Protocol";
                    infoClient.ClientTransfer.Analitic = "";
                    infoClient.TipDocumentTransfer = "P";
                    return infoClient;
                case "C":
                    infoClient.ClientTransfer.Cod = "";
                    infoClient.ClientTransfer.Denumire = "Consumuri";
                    infoClient.ClientTransfer.Analitic = "";
                    infoClient.TipDocumentTransfer = "C";
                    return infoClient;
            }

            DS_Data.CLIENTIRow clientFactura = null;
            if (!codClientFactura.IsNullOrEmpty())
                clientFactura = ds_data.CLIENTI.Where(cl => cl.COD.Trim() == codClientFactura.Trim()).FirstOrDefault();
            if (infoClient.TipDocumentTransfer == "NA")
            {
                if (!clientFactura.IsNullOrEmpty() && clientFactura.COD_FISCAL.IsCFValid())
                {
                    infoClient.ClientTransfer.Cod = clientFactura.COD;
                    infoClient.ClientTransfer.Denumire = clientFactura.DENUMIRE;
                    infoClient.ClientTransfer.Analitic = clientFactura.ANALITIC;
                    infoClient.TipDocumentTransfer = "C";
                    return infoClient;
                }
                infoClient.TipDocumentTransfer = "B";
            }
            else
            {
                if (!clientFactura.IsNullOrEmpty())
                {
                    infoClient.ClientTransfer.Cod = clientFactura.COD;
                    infoClient.ClientTransfer.Denumire = clientFactura.DENUMIRE;
                    infoClient.ClientTransfer.Analitic = clientFactura.ANALITIC;
                    // An order with an empty document type and a printed fiscal receipt gets type
                    // "f", which keeps it in its own group and selects the receipt series.
                    if (infoClient.TipDocumentTransfer == "" && isBonFiscalTiparit)
                        infoClient.TipDocumentTransfer = "f";
                    return infoClient;
                }
                // A client code that is missing from CLIENTI is an error only for non-B types. A B
                // receipt with an unknown client falls through to the payment-method mapping
                // instead.
                if (infoClient.TipDocumentTransfer != "B" && !codClientFactura.IsNullOrEmpty())
                {
                    infoClient.ClientTransfer.Cod = codClientFactura;
                    infoClient.ClientTransfer.Denumire = denumireClient;
                    infoClient.ClientTransfer.Analitic = "";

                    infoClient.ErrorMessage = "Clientul peste aceste vanzari nu mai exista in nomenclator. Adaugati clientul in Saga sau alegeti un alt client.";
                    return infoClient;
                }
            }

            //modalitati de plata
            if (ConfigGlobal.clientiModalitatiPlata.ContainsKey(modalitatePlata))
            {
                infoClient.ClientTransfer.Cod = ConfigGlobal.clientiModalitatiPlata[modalitatePlata].Cod;
                infoClient.ClientTransfer.Denumire = ConfigGlobal.clientiModalitatiPlata[modalitatePlata].Denumire;
                infoClient.ClientTransfer.Analitic = ConfigGlobal.clientiModalitatiPlata[modalitatePlata].Analitic;
            }

            // When no mapping applied, or the mapped client has an empty code, the implicit entry
            // supplies the client.
            if (infoClient.ClientTransfer.Cod.IsNullOrEmpty())
            {
                infoClient.ClientTransfer.Cod = ConfigGlobal.clientiModalitatiPlata["implicit"].Cod;
                infoClient.ClientTransfer.Denumire = ConfigGlobal.clientiModalitatiPlata["implicit"].Denumire;
                infoClient.ClientTransfer.Analitic = ConfigGlobal.clientiModalitatiPlata["implicit"].Analitic;
            }
            return infoClient;
        }

        /// <summary>
        /// For example, a value of 100 for quantity 3 gives 33.3333, rounded to four decimals with
        /// midpoints away from zero. If either value or quantity is zero, the first line's unit
        /// price is returned, which also avoids dividing by zero.
        /// </summary>
        static decimal GetPret(decimal valoare, decimal cantitate, decimal pretImplicit)
        {
            if (valoare == 0 || cantitate == 0)
                return pretImplicit;
            else return Math.Round(valoare / cantitate, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Collects each missing setting into one message and sets Success to false for each. The
        /// protocol account is required only when ProductName matches the literal checked and some
        /// invoice has type P. The default client is required only when some invoice has an empty
        /// client code, as P and C pseudo-clients do.
        /// </summary>
        public static TaskResult ConfigIsValidForTransfer(SortableBindingList<FacturaSAGA> facturi)
        {
            TaskResult result = new TaskResult();
            result.Success = true;

            List<string> data = new List<string>();

            if (ConfigGlobal.cont_protocol == string.Empty && globalShare.ProductName == "PubLine")
            {
                bool anyContProtocol = facturi.Where(f => f.Tip == "P").Any();
                if (anyContProtocol)
                {
                    result.Success = false;
                    data.Add("contul de protocol");
                }
            }

            if (facturi.Where(drFactura => drFactura.CodClient.IsNullOrEmpty()).Any() && ConfigGlobal.clientiModalitatiPlata["implicit"].Cod == string.Empty)
            {
                result.Success = false;
                data.Add("clientul implicit pentru facturare");
            }

            if (data.Count > 0)
            {
                // Multiple missing items are joined with " si " into a single sentence that points
                // to the configuration screen.
                result.Message = "Alegeti " + String.Join(" si ", data) + " din ecranul Administrare/Configurare program, pagina \"Transfer date\".";
            }

            return result;
        }

        /// <summary>
        /// Each run writes to a new log file next to the input file, named with a timestamp down to
        /// the second. The success message is logged as well, but a warning box appears only on
        /// failure.
        /// </summary>
        public static void TransferaVanzariFromFile(string inputFile)
        {
            TaskResult result = TransferaVanzariFromFileInternal(inputFile);
            string logFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(inputFile), "transferlog_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss") + ".txt");
            SaveTransferLog(logFile,result.Message);
            string message = result.Message;
            if (!result.Success)
                Form_MessageBox.Show(message, "Transfer date", ESVGImage.Warning);
        }

        /// <summary>
        /// The checks run in this order: parse the JSON, accepting dates with or without a time;
        /// load the configuration; find the user by lowercase name; compare passwords; check the
        /// invoice right; refuse if any receipts are open. Only then does it load, build and
        /// transfer. The first failing step returns its message and stops.
        /// </summary>
        static TaskResult TransferaVanzariFromFileInternal(string inputFile)
        {
            TaskResult result = new TaskResult();
            TransferDetails transferDetails;
            try
            {
                transferDetails = JsonConvert.DeserializeObject<TransferDetails>(System.IO.File.ReadAllText(inputFile), new JsonSerializerSettings { Converters = { new CustomDateFormatConverter(new[] { "dd.MM.yyyy", "dd.MM.yyyy HH:mm:ss" }) } });
            }
            catch(Exception ex)
            {
                result.Message = "Eroare la transferul datelor din fisier: "+ Functions.GetFullErrorMessage(ex, true);
                return result;
            }

            try
            {
                if (!ConfigGlobal.Load())
                {
                    result.Message = "Eroare la incarcarea fisierului de configurare.";
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.Message = "Eroare la incarcarea fisierului de configurare." + Environment.NewLine + Functions.GetFullErrorMessage(ex,true);
                return result;
            }

            var _cmd = globalShare.GetDataConnectionServer().CreateCommand();
            _cmd.CommandText = "SELECT * FROM ospatari WHERE LOWER(username)=@username";
            _cmd.Parameters.Add("@username", FbDbType.VarChar).Value = transferDetails.Utilizator.ToLower();
            DataTable dtUtilizator = new DataTable();
            ControlLibrary2015.Functions.LoadUsingDataAdapter(dtUtilizator, _cmd, LoadOption.Upsert);
            if (dtUtilizator.Rows.Count == 0)
            {
                result.Message = "Autentificare nereusita." + Environment.NewLine + "Utilizatorul " + transferDetails.Utilizator + " nu exista.";
                return result;
            }

            // The stored password is lowercased and encrypted with globalShare.passSecret, then
            // compared with the file's Parola. The file must therefore hold that same encrypted
            // text.
            if (EncryptionHelper.EncryptStringAES(dtUtilizator.Rows[0]["parola"].ToString().ToLower(), globalShare.passSecret) != transferDetails.Parola)
            {
                result.Message = "Autentificare nereusita." + Environment.NewLine + "Parola este gresita.";
                return result;
            }

            if (!dtUtilizator.Rows[0]["genereaza_factura"].ParseBoolObject())
            {
                result.Message = "Utilizatorul " + transferDetails.Utilizator + " nu are drept de transfer facturi.";
                return result;
            }

            decimal totalBonuriDeschise = globalShare.CitesteTotalBonuriDeschise(transferDetails.DataInceput, transferDetails.DataSfarsit);
            if (totalBonuriDeschise != 0)
            {
                result.Message = "Exista bonuri deschise in valoare de " + totalBonuriDeschise.ToString("N2") + " RON.";
                return result;
            }
            ConfigGlobal.Load();
            DS_Data dsData = new DS_Data();
            DS_Hotel dsHotel = new DS_Hotel();
            // Both read calls fill the same dsData, with no user, state or client filter, so every
            // sale in the range is considered.
            CitesteVanzariComenzi(dsData, transferDetails.DataInceput, transferDetails.DataSfarsit);
            CitesteVanzariHotel(dsData, dsHotel, transferDetails.DataInceput, transferDetails.DataSfarsit);
            SortableBindingList<FacturaSAGA> facturi = SituatieVanzari.GetFacturiDeTransferat(dsData, dsHotel);
            if (facturi.Count == 0)
            {
                result.Success = false;
                result.Message = "Nu exista facturi de transferat in perioada " + transferDetails.DataInceput.ToString("dd.MM.yyyy HH:mm:ss" + " - " + transferDetails.DataSfarsit.ToString("dd.MM.yyyy HH:mm:ss"));
                return result;
            }
            result = SituatieVanzari.TransferaVanzari(facturi);
            return result;
        }

        /// <summary>
        /// Transfers are refused in WorkStation access mode, and when ConfigIsValidForTransfer
        /// reports missing settings. The result depends only on the errors the form collected: any
        /// error text means failure, and none means success.
        /// </summary>
        public static TaskResult TransferaVanzari(SortableBindingList<FacturaSAGA> facturi)
        {
            TaskResult result = new TaskResult();
            if (globalShare.DataBaseAccesMode == DataBaseAccesModes.WorkStation)
            {
                result.Message = "Datele pot fi transferate numai de pe server.";
                return result;
            }

            TaskResult check = ConfigIsValidForTransfer(facturi);
            if (!check.Success)
            {
                result.Message = check.Message;
                return result;
            }

            try
            {
                // Writes a marker file, named after the product, with the current time in the
                // folder above the firm's folder. Any exception is ignored, so a failed write does
                // not stop the transfer.
                System.IO.File.WriteAllText(globalShare.firmaSaga.CaleFirmaSaga + @"\..\" + globalShare.ProductName + ".txt", DateTime.Now.ToString("dd.MM.yyyy hh.mm.ss"));
            }
            catch { }
            Forms.Form_TransferVanzari frm = new Forms.Form_TransferVanzari(facturi);
            DialogResult dialogResult = frm.ShowDialog(globalShare.MainForm);
            string resultErrors = string.Join(Environment.NewLine, frm.Errors);
            frm.Dispose();
            if (!resultErrors.IsNullOrEmpty())
            {
                result.Message = resultErrors;
                result.Success = false;
                return result;
            }
            result.Success = true;
            result.Message = "Date au fost transferate cu succes.";
            return result;
        }

        /// <summary>
        /// An empty message writes nothing. The text is appended without a line break, and write
        /// errors are ignored.
        /// </summary>
        public static void SaveTransferLog(string logFile, string logMessage)
        {
            if (logMessage.IsNullOrEmpty()) return;
            try
            {
                System.IO.File.AppendAllText(logFile, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss:fff") + " " + logMessage);
            }
            catch { }
        }
    }
}
