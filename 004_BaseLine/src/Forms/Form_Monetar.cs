/*
 * Builds an in-memory table with one row per denomination, in the reverse of the order
 * globalShare.Bancnote holds them. The user types how many of each there are, and a running sum is
 * shown. Nothing is saved, and the only button closes the dialog.
 */
using BaseLine.Classes;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>Counts the cash in the drawer: how many of each banknote and coin, and the sum.</summary>
    public class Form_Monetar : Form_DialogVanzare
    {
        public Form_Monetar() : base("Monetar")
        {
            DataTable monetar = new DataTable();
            monetar.Columns.Add("Valoare", typeof(decimal)).ReadOnly = true;
            monetar.Columns.Add("Bucati", typeof(int)).DefaultValue = 0;
            // Computed for each row by the DataTable expression, e.g. 50 × 3 = 150.
            monetar.Columns.Add("Total", typeof(decimal), "Valoare*Bucati");
            foreach (Bancnota bancnota in globalShare.Bancnote.Reverse())
                monetar.Rows.Add(bancnota.Valoare, 0);
            Label lbl_Total = new Label { Text = "0.00", AutoSize = true, Font = new Font("Arial", 14F, FontStyle.Bold) };
            // Recomputed over all rows on each cell change; a cleared count is DBNull and counts
            // as 0, so 3 × 50 plus 2 × 10 shows 170.00.
            monetar.ColumnChanged += (sender, e) => lbl_Total.Text = monetar.AsEnumerable().Sum(r => r.Field<decimal>("Valoare") * (r["Bucati"] as int? ?? 0)).ToString("N2");
            Camp(null, new DataGridView { DataSource = monetar, AllowUserToAddRows = false, RowHeadersVisible = false, Size = new Size(400, 360), AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill });
            Camp("Total", lbl_Total);
            Buton("Inchide", DialogResult.Cancel);
        }
    }
}
