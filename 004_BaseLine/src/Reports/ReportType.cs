namespace BaseLine.Classes
{
    /// <summary>
    /// The program's reports, the keys of globalShare.RapoarteSetari. The screens name each report in their own words,
    /// so several names stand for one report.
    /// </summary>
    public enum ReportType
    {
        /// <summary>The invoice printed through the report engine (Raport_Factura).</summary>
        Factura,
        FacturaComanda = Factura,
        FacturaNoua = Factura,
        FacturaFiscalaCrystal = Factura,
        /// <summary>The invoice the program draws itself (CustomReportFactura).</summary>
        FacturaCustom,
        FacturaPersonalizata = FacturaCustom,
        FacturaNouaCustom = FacturaCustom,
        /// <summary>The order / bill ticket (CustomReport).</summary>
        NotaPlata,
        NotaComanda = NotaPlata,
        BonComanda = NotaPlata,
    }
}
