using CrystalDecisions.CrystalReports.Engine;

namespace BaseLine.CommonReports
{
    /// <summary>
    /// The invoice report. Its tables: facturi_grupuri, facturi, facturi_detalii, Image, CLIENTI, JUDETE; its parameters:
    /// the company (denumire_firma, cod_fiscal, reg_com, cap_soc, adresa_firma, banca, iban), nume_factura, A5,
    /// header_text, footer_text and the operator who hands it over (predator_nume, predator_bi, predator_cnp).
    /// </summary>
    public class Raport_Factura : ReportClass
    {
    }
}
