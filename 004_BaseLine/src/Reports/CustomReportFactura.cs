using System;
using System.Data;

namespace BaseLine.Classes.Rapoarte
{
    /// <summary>The invoice the program draws itself: the company and invoice fields are its parameters.</summary>
    public class CustomReportFactura : CustomReport
    {
        public CustomReportFactura() : base(ReportType.FacturaCustom, "Factura personalizata")
        {
        }

        /// <summary>The company logo printed on the invoice (an image file's bytes), kept with the report's settings.</summary>
        public byte[] Sigla
        {
            get => GetSetare("sigla")["imagine"] as byte[];
            set => GetSetare("sigla")["imagine"] = (object)value ?? DBNull.Value;
        }

        public string denumire_firma { set => Parameters["denumire_firma"] = value; }
        public string cod_fiscal { set => Parameters["cod_fiscal"] = value; }
        public string reg_com { set => Parameters["reg_com"] = value; }
        public string cap_soc { set => Parameters["cap_soc"] = value; }
        public string adresa_firma { set => Parameters["adresa_firma"] = value; }
        public string banca { set => Parameters["banca"] = value; }
        public string iban { set => Parameters["iban"] = value; }
        public string nume_factura { set => Parameters["nume_factura"] = value; }
        public string footer_text { set => Parameters["footer_text"] = value; }
        public string predator_nume { set => Parameters["predator_nume"] = value; }
        public string predator_bi { set => Parameters["predator_bi"] = value; }
        public string predator_cnp { set => Parameters["predator_cnp"] = value; }
        public bool A5 { set => Parameters["A5"] = value; }
    }
}
