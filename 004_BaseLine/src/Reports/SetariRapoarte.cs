using System.Collections.Generic;

namespace BaseLine.Classes.Rapoarte
{
    /// <summary>The settings of each of the program's reports (globalShare.RapoarteSetari).</summary>
    public class SetariRapoarte : Dictionary<ReportType, CustomReport>
    {
        public SetariRapoarte()
        {
            Add(ReportType.Factura, new CustomReport(ReportType.Factura, "Factura"));
            Add(ReportType.FacturaCustom, new CustomReportFactura());
            Add(ReportType.NotaPlata, new CustomReport(ReportType.NotaPlata, "Nota de plata"));
        }
    }
}
