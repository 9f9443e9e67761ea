/*
 * Collects a report's parameters, data-source tables and detail rows, turns them into plain text
 * lines with GetText, and prints those lines through its PrintDocument. BeginPrint builds the
 * lines once per print job, and PrintPage draws as many as fit on each page. Hidden fields come
 * from DtSetari, a table keyed by field name. That table is read from and written to one XML file
 * per report type. FieldSettings exposes the rows of DtSetari one field at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;

namespace BaseLine.Classes.Rapoarte
{
    /// <summary>
    /// A report the program draws itself and prints through System.Drawing.Printing: its parameters, data sources and
    /// detail lines are laid out as lines of text. Its settings (the fields left out, the logo) are kept in a file
    /// per report in the folder Rapoarte beside the program.
    /// </summary>
    public class CustomReport
    {
        /// <summary>
        /// Public and static, so the folder can be changed for every report at once; LoadSettings
        /// and SaveSettings use it when passed no folder.
        /// </summary>
        public static string FolderSetari = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rapoarte");

        /// <summary>
        /// Filled by BeginPrint and consumed by PrintPage; liniaCurenta marks the first line not
        /// yet drawn, across pages.
        /// </summary>
        private string[] linii;
        private int liniaCurenta;

        public CustomReport(ReportType tip, string titlu)
        {
            Tip = tip;
            Titlu = titlu;
            // Starts with an empty settings table, so nothing is hidden until LoadSettings is
            // called.
            DtSetari = SetariGoale();
            FieldSettings = new FieldSettingsCollection(this);
            PrintDocument = new PrintDocument { DocumentName = titlu };
            PrintDocument.BeginPrint += PrintDocument_BeginPrint;
            PrintDocument.PrintPage += PrintDocument_PrintPage;
        }

        public ReportType Tip { get; }
        public string Titlu { get; }
        public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
        public Dictionary<string, DataTable> DataSources { get; } = new Dictionary<string, DataTable>();
        /// <summary>
        /// The rows may belong to different tables; Valoare checks each row's own columns.
        /// </summary>
        public List<DataRow> Details { get; set; } = new List<DataRow>();
        /// <summary>The settings, one row a field (camp): supress leaves it out, imagine holds a picture such as the logo.</summary>
        public DataTable DtSetari { get; set; }
        public FieldSettingsCollection FieldSettings { get; }
        public string PrinterName { get; set; }
        public PrintDocument PrintDocument { get; }

        /// <summary>
        /// The file name is the report type's name plus .xml; a null folder falls back to
        /// FolderSetari.
        /// </summary>
        private string FisierSetari(string folder) => Path.Combine(folder ?? FolderSetari, Tip + ".xml");

        /// <summary>Reads the settings saved in the folder (by default FolderSetari); none saved means every field shown.</summary>
        public void LoadSettings(string folder = null)
        {
            // A missing file leaves the fresh empty table in place, so every field is shown. The
            // table is replaced only after it has been read, so an exception leaves the old
            // settings in place.
            var setari = SetariGoale();
            if (File.Exists(FisierSetari(folder)))
                setari.ReadXml(FisierSetari(folder));
            DtSetari = setari;
        }

        public void SaveSettings(string folder = null)
        {
            Directory.CreateDirectory(folder ?? FolderSetari);
            DtSetari.WriteXml(FisierSetari(folder), XmlWriteMode.WriteSchema);
        }

        private static DataTable SetariGoale()
        {
            var setari = new DataTable("setari");
            setari.Columns.Add("camp", typeof(string));
            setari.Columns.Add("supress", typeof(bool)).DefaultValue = false;
            setari.Columns.Add("imagine", typeof(byte[]));
            // The key on camp lets Rows.Find look a field up, and makes a second row with the same
            // field name throw.
            setari.PrimaryKey = new[] { setari.Columns["camp"] };
            return setari;
        }

        internal DataRow GetSetare(string camp)
        {
            // Reading a field's setting adds a row with supress false when none exists;
            // SaveSettings then writes that row too.
            return DtSetari.Rows.Find(camp) ?? DtSetari.Rows.Add(camp, false);
        }

        /// <summary>A field is left out when its setting, or that of one of its parts (camp_text, camp_valoare), says so.</summary>
        private bool EsteAscuns(string camp)
        {
            // A field is hidden if a suppressed setting names it or starts with its name and an
            // underscore. For example, suppressing client_text hides the field client. Cells
            // holding DBNull are never "true", so they hide nothing.
            return DtSetari.Rows.Cast<DataRow>().Any(setare => setare["supress"] is true
                && (setare["camp"].ToString() == camp || setare["camp"].ToString().StartsWith(camp + "_")));
        }

        /// <summary>The report as it is printed, line by line.</summary>
        public string GetText()
        {
            var text = new StringBuilder();
            // The first line is the nume_factura parameter when present, otherwise the title; that
            // parameter is never repeated below.
            text.AppendLine(Parameters.TryGetValue("nume_factura", out var nume) ? Convert.ToString(nume) : Titlu);
            foreach (var parametru in Parameters.Where(p => p.Key != "nume_factura" && !EsteAscuns(p.Key)))
                text.AppendLine(parametru.Key + ": " + parametru.Value);
            foreach (var sursa in DataSources)
                foreach (DataRow row in sursa.Value.Rows)
                    foreach (DataColumn coloana in sursa.Value.Columns)
                        if (!(row[coloana] is byte[]) && row[coloana].ToString() != "" && !EsteAscuns(coloana.ColumnName))
                            text.AppendLine(sursa.Key + "." + coloana.ColumnName + ": " + row[coloana]);
            decimal total = 0;
            foreach (var row in Details)
            {
                text.AppendLine(Valoare(row, "denumire_articol") + "  " + Valoare(row, "cantitate") + " " + Valoare(row, "um")
                    + " x " + Valoare(row, "pret_tva") + " = " + Valoare(row, "total"));
                // Only values boxed as decimal add to the total. A missing column yields "" and
                // another numeric type adds 0. For example, totals of 12.50 and 7.50 print Total:
                // 20.00.
                total += Valoare(row, "total") is decimal valoare ? valoare : 0;
            }
            text.AppendLine("Total: " + total);
            return text.ToString();
        }

        private static object Valoare(DataRow row, string coloana) => row.Table.Columns.Contains(coloana) ? row[coloana] : "";

        private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            if (!string.IsNullOrEmpty(PrinterName))
                PrintDocument.PrinterSettings.PrinterName = PrinterName;
            // AppendLine uses Environment.NewLine, so this split matches it; the text's final
            // newline leaves one empty last line.
            linii = GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            liniaCurenta = 0;
        }

        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (var font = new Font(FontFamily.GenericMonospace, 9f))
            {
                // The font is created and disposed on each page; its height sets the line step.
                float y = e.MarginBounds.Top, inaltime = font.GetHeight(e.Graphics);
                // Only whole lines that fit inside the margins are drawn. With 900 units of height
                // and a 15-unit line, 60 lines fit, so 130 lines print as 60, 60 and 10.
                while (liniaCurenta < linii.Length && y + inaltime <= e.MarginBounds.Bottom)
                {
                    e.Graphics.DrawString(linii[liniaCurenta++], font, Brushes.Black, e.MarginBounds.Left, y);
                    y += inaltime;
                }
            }
            // Asks for another page while lines remain; the next call continues from liniaCurenta.
            e.HasMorePages = liniaCurenta < linii.Length;
        }
    }

    /// <summary>
    /// Gives access to the settings rows by field name; each lookup goes through GetSetare, so it
    /// creates a row when the field has none.
    /// </summary>
    public class FieldSettingsCollection
    {
        private readonly CustomReport raport;

        internal FieldSettingsCollection(CustomReport raport) => this.raport = raport;

        /// <summary>
        /// Each access wraps the row in a new FieldSetting; writes go straight into DtSetari.
        /// </summary>
        public FieldSetting this[string camp] => new FieldSetting(raport.GetSetare(camp));
    }

    public class FieldSetting
    {
        private readonly DataRow setare;

        internal FieldSetting(DataRow setare) => this.setare = setare;

        public bool Supress
        {
            // A DBNull or false cell reads as false.
            get => setare["supress"] is true;
            set => setare["supress"] = value;
        }
    }
}
