using BaseLine.Classes.Rapoarte;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>
    /// The reports' settings: for each report the fields it leaves out and, for the invoice, the logo. They are saved
    /// in the reports' settings files, which the screens read again (LoadSettings) before each report.
    /// </summary>
    public class Form_ConfigurareRapoarte : Form
    {
        private readonly SetariRapoarte rapoarte = new SetariRapoarte();
        private readonly ComboBox cbo_Raport = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Titlu" };
        private readonly DataGridView dataGridView_Setari = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };
        private readonly FlowLayoutPanel panel_Butoane = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        private readonly Button button_Sigla = new Button { Text = "Sigla...", AutoSize = true };

        public Form_ConfigurareRapoarte()
        {
            Text = "Configurare rapoarte";
            Width = 520;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            var button_Salveaza = new Button { Text = "Salveaza", AutoSize = true };
            var button_Renunta = new Button { Text = "Renunta", AutoSize = true, DialogResult = DialogResult.Cancel };
            // A field is added by Adauga, as in the other lists (Mono's grid ends its own new row empty before the name is typed).
            var button_Adauga = new Button { Text = "Adauga", AutoSize = true };
            button_Adauga.Click += (s, e) => dataGridView_Setari.CurrentCell = dataGridView_Setari.Rows[RaportCurent.DtSetari.Rows.IndexOf(RaportCurent.GetSetare(""))].Cells[0];
            panel_Butoane.Controls.AddRange(new Control[] { button_Renunta, button_Salveaza, button_Adauga, button_Sigla });
            Controls.Add(dataGridView_Setari);
            Controls.Add(cbo_Raport);
            Controls.Add(panel_Butoane);
            CancelButton = button_Renunta;
            dataGridView_Setari.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "camp", HeaderText = "Camp", Width = 300 });
            dataGridView_Setari.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "supress", HeaderText = "Ascuns" });

            foreach (var raport in rapoarte.Values)
                raport.LoadSettings();
            cbo_Raport.SelectedIndexChanged += (s, e) => AfiseazaSetari();
            cbo_Raport.Items.AddRange(rapoarte.Values.ToArray());
            cbo_Raport.SelectedIndex = 0;
            button_Sigla.Click += button_Sigla_Click;
            button_Salveaza.Click += button_Salveaza_Click;
        }

        private CustomReport RaportCurent => (CustomReport)cbo_Raport.SelectedItem;

        private void AfiseazaSetari()
        {
            dataGridView_Setari.DataSource = RaportCurent.DtSetari;
            button_Sigla.Visible = RaportCurent is CustomReportFactura;
        }

        private void button_Sigla_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Imagini|*.png;*.jpg;*.jpeg;*.bmp;*.gif" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ((CustomReportFactura)RaportCurent).Sigla = File.ReadAllBytes(dialog.FileName);
            }
        }

        private void button_Salveaza_Click(object sender, EventArgs e)
        {
            dataGridView_Setari.EndEdit();
            foreach (var raport in rapoarte.Values)
                raport.SaveSettings();
            DialogResult = DialogResult.OK;
        }
    }
}
