// STAND-IN for the Crystal Reports for .NET runtime (CrystalDecisions.CrystalReports.Engine, .Shared,
// .Windows.Forms), a report renderer that no package registry serves. It is not the real engine: it holds only
// the types and members the program calls. A ReportDocument keeps the data sources and parameter values it is
// given; printing writes them out as plain text into the folder named by the appSettings key
// "CrystalPrintFolder" (default: a folder "Printed" beside the running program), and the viewer shows that text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

// The runtime version the reports are made for; an installed runtime of an older version is removed by the program's
// "uninstallCR" argument (globalShare.UninstallOldCrystalReports).
[assembly: System.Reflection.AssemblyVersion("13.0.0.0")]

namespace CrystalDecisions.Shared
{
    public struct PageMargins
    {
        public int leftMargin, topMargin, rightMargin, bottomMargin;

        public PageMargins(int leftMargin, int topMargin, int rightMargin, int bottomMargin)
        {
            this.leftMargin = leftMargin;
            this.topMargin = topMargin;
            this.rightMargin = rightMargin;
            this.bottomMargin = bottomMargin;
        }
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public Database Database { get; } = new Database();

        public PrintOptions PrintOptions { get; } = new PrintOptions();

        public void SetParameterValue(string name, object val)
        {
            int i = parameters.FindIndex(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
            if (i >= 0)
                parameters[i] = new KeyValuePair<string, object>(name, val);
            else
                parameters.Add(new KeyValuePair<string, object>(name, val));
        }

        /// <summary>Writes the report's text, once per copy, into a new file of the print folder.</summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            string folder = ConfigurationManager.AppSettings["CrystalPrintFolder"];
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printed");
            Directory.CreateDirectory(folder);
            string name = GetType().Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
            string file = Path.Combine(folder, name + ".txt");
            for (int n = 2; File.Exists(file); n++)
                file = Path.Combine(folder, name + "_" + n + ".txt");
            var text = new StringBuilder();
            text.AppendLine("Printer: " + PrintOptions.PrinterName);
            for (int copy = 0; copy < Math.Max(1, nCopies); copy++)
                text.Append(GetText());
            File.WriteAllText(file, text.ToString());
        }

        /// <summary>Lets go of the data sources and parameter values the report was given.</summary>
        public void Close()
        {
            parameters.Clear();
            Database.Tables.Clear();
        }

        public void Dispose() => Close();

        internal string GetText()
        {
            var text = new StringBuilder();
            text.AppendLine(GetType().Name);
            foreach (var p in parameters)
                text.AppendLine(p.Key + ": " + Format(p.Value));
            foreach (Table table in Database.Tables)
            {
                text.AppendLine("[" + table.Name + "]");
                if (table.Source == null)
                    continue;
                text.AppendLine(string.Join(" | ", table.Source.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Source.Rows)
                    text.AppendLine(string.Join(" | ", row.ItemArray.Select(Format)));
            }
            return text.ToString();
        }

        private static string Format(object value)
        {
            if (value is byte[] bytes)
                return "(" + bytes.Length + " bytes)";
            return Convert.ToString(value)?.Replace(Environment.NewLine, " / ");
        }
    }

    public class ReportClass : ReportDocument
    {
    }

    public class PrintOptions
    {
        public string PrinterName { get; set; } = "";
    }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class Tables : IEnumerable
    {
        private readonly List<Table> tables = new List<Table>();

        public Table this[string name]
        {
            get
            {
                var table = tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (table == null)
                    tables.Add(table = new Table(name));
                return table;
            }
        }

        public IEnumerator GetEnumerator() => tables.GetEnumerator();

        internal void Clear() => tables.Clear();
    }

    public class Table
    {
        internal Table(string name) => Name = name;

        public string Name { get; }

        internal DataTable Source { get; private set; }

        /// <summary>Like the engine, keeps its own copy of the data.</summary>
        public void SetDataSource(DataTable dataTable) => Source = dataTable.Copy();
    }
}

namespace CrystalDecisions.Windows.Forms
{
    using CrystalDecisions.CrystalReports.Engine;

    public class CrystalReportViewer : UserControl
    {
        private readonly TextBox textBox = new TextBox
        {
            Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10f)
        };
        private readonly ToolStripButton printButton = new ToolStripButton("Print");
        private object reportSource;

        public CrystalReportViewer()
        {
            var toolStrip = new ToolStrip();
            toolStrip.Items.Add(printButton);
            printButton.Click += (s, e) => PrintReport();
            Controls.Add(textBox);
            Controls.Add(toolStrip);
        }

        public object ReportSource
        {
            get => reportSource;
            set
            {
                reportSource = value;
                textBox.Text = (value as ReportDocument)?.GetText() ?? "";
            }
        }

        public bool ShowPrintButton
        {
            get => printButton.Available;
            set => printButton.Available = value;
        }

        public void Zoom(int zoomLevel) => textBox.Font = new Font(FontFamily.GenericMonospace, 10f * zoomLevel / 100);

        public void PrintReport() => (reportSource as ReportDocument)?.PrintToPrinter(1, false, 0, 0);
    }
}
