/*
 * A grid that lists the sales screen's extra open receipts by number, date and total. Clicking a
 * row closes the drop-down that hosts the list and opens that receipt on the sales screen by its
 * id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketLine.Forms
{
    /// <summary>
    /// The open receipts of the sales screen that do not fit its strip of receipt buttons (dtBonuriDeschiseTemp):
    /// choosing one opens it on the screen and closes the popup that shows this list.
    /// </summary>
    public class UserControl_BonuriDeschise : UserControl
    {
        private readonly Form_MarketSell _ecranVanzare;
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Font = new Font("Arial", 10)
        };

        public UserControl_BonuriDeschise(Form_MarketSell ecranVanzare)
        {
            _ecranVanzare = ecranVanzare;
            Size = new Size(360, 320);
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "nr_comanda", HeaderText = "Bon" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "data_comanda", HeaderText = "Data", DefaultCellStyle = { Format = "dd.MM.yyyy HH:mm" } });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "total", HeaderText = "Total", DefaultCellStyle = { Format = "N2", Alignment = DataGridViewContentAlignment.MiddleRight } });
            // A grid bound to a DataTable shows its DefaultView, which DeschideBon relies on to
            // map row indexes.
            _grid.DataSource = ecranVanzare.dtBonuriDeschiseTemp;
            // Header clicks come with RowIndex -1 and are ignored.
            _grid.CellClick += (s, e) => { if (e.RowIndex >= 0) DeschideBon(e.RowIndex); };
            Controls.Add(_grid);
        }

        private void DeschideBon(int rowIndex)
        {
            // Reads the id through DefaultView because grid rows follow the view's order, which
            // differs from the table's once it is sorted.
            int idBon = Convert.ToInt32(_ecranVanzare.dtBonuriDeschiseTemp.DefaultView[rowIndex]["id"]);
            (Parent as ToolStripDropDown)?.Close();
            _ecranVanzare.DeschideBon(idBon, true);
        }
    }
}
