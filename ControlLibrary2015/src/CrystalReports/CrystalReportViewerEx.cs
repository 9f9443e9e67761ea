using System;
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace ControlLibrary2015.CrystalReports
{
    /// <summary>Report viewer that, when loaded, points its report at the default printer unless told not to.</summary>
    public class CrystalReportViewerEx : CrystalReportViewer
    {
        public bool SetPrinterAtLoad { get; set; } = true;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (SetPrinterAtLoad && ReportSource is ReportDocument report)
                report.PrintOptions.PrinterName = new PrinterSettings().PrinterName;
        }
    }
}
