using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.Data;

namespace BaseLine.Classes.SAGA
{
    /// <summary>An invoice (output document) to be generated in SAGA from sales.</summary>
    public class FacturaSAGA
    {
        public enum TipFactura
        {
            Magazin,
            Restaurant,
            Hotel
        }

        public List<ArticolFacturaSAGA> Articole { get; set; } = new List<ArticolFacturaSAGA>();
        public List<DataRow> Comenzi { get; set; } = new List<DataRow>();
        public List<int> IdComenzi { get; set; } = new List<int>();
        public List<int> IDCazari { get; set; } = new List<int>();
        public List<DataRow> Rezervari { get; } = new List<DataRow>();
        public List<Incasare> Incasari { get; set; } = new List<Incasare>();
        public bool Use { get; set; }
        public int ID { get; set; }
        public bool IsProtocol { get; set; }
        public bool IsConsum { get; set; }
        public bool IsAlteModalitatiIncasare { get; set; }
        public bool IsBonFiscalTiparit { get; set; }
        public string NrIesire { get; set; } = "";
        public InfoTransfer InfoTransfer { get; set; }
        public DateTime Data { get; set; }
        public DateTime Scadent { get; set; }
        public TipFactura ProvenientaFactura { get; set; }
        public string SerieFactura { get; set; } = "";
        public decimal Valoare { get; set; }
        public decimal Valoare_Tva { get; set; }
        public decimal Total { get; set; }
        public string Tip { get; set; } = "";
        public string CodClient { get; set; } = "";
        public string DenumireClient { get; set; } = "";
        public string ContClient { get; set; } = "";
        public int NrBonuri { get; set; }
        public bool IsValidForTransfer { get; set; }
        public string Status { get; set; } = "";
        public string TipOperatie { get; set; } = "";

        /// <summary>Writes the invoice into the company's database in SAGA.</summary>
        public TaskResult GenereazaFactura(FirmaSaga firma)
        {
            return new TaskResult("Generarea facturilor in SAGA nu este inca disponibila.");
        }
    }

    /// <summary>A line of an invoice for SAGA: an article grouped from the sales' lines.</summary>
    public class ArticolFacturaSAGA
    {
        public int IdIesire { get; set; }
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
        public string ContProtocol { get; set; } = "";
        public bool Consumabil { get; set; }
        public bool Nestocat { get; set; }
        public FacturaSAGA Factura { get; set; }
        public string Categorie { get; set; } = "";
        public int ID_Intern { get; set; }
        public int ID_SGR_Intern { get; set; }
        public string TextSuplimentar { get; set; } = "";
    }

    /// <summary>The payments of an invoice by one method on one day.</summary>
    public class Incasare
    {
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
