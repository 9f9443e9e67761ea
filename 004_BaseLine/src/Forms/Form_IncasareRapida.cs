using BaseLine.Classes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BaseLine.Forms
{
    /// <summary>The quick payment of the whole total by one of the cash register's payment methods; or the CUI on the receipt first.</summary>
    public class Form_IncasareRapida : Form_DialogVanzare
    {
        public Form_IncasareRapida(decimal total, string codFiscal) : base("Incasare rapida")
        {
            Camp("Total de plata", new Label { Text = total.ToString("N2"), AutoSize = true, Font = new Font("Arial", 14F, FontStyle.Bold) });
            FlowLayoutPanel modalitati = Camp(null, new FlowLayoutPanel { AutoSize = true, MaximumSize = new Size(560, 0) });
            foreach (string modalitate in globalShare.CasaMarcat.BindingListModalitatiPlata.Where(m => m.Use).Select(m => m.Denumire).Concat(new[] { "CUI" }))
            {
                Button buton = new Button { Text = modalitate == "CUI" && !string.IsNullOrEmpty(codFiscal) ? "CUI: " + codFiscal : modalitate, Size = new Size(130, 60) };
                buton.Click += (sender, e) => { ModalitatePlataSelectata = modalitate; DialogResult = DialogResult.OK; };
                modalitati.Controls.Add(buton);
            }
            Buton("Renunt", DialogResult.Cancel);
        }

        /// <summary>The payment method chosen, or CUI.</summary>
        public string ModalitatePlataSelectata { get; private set; } = "";
    }
}
