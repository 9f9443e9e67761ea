using BaseLine.Classes;
using ControlLibrary2015.Buttons;
using ControlLibrary2015.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLine.UserControls
{
    /// <summary>
    /// The tile of an article: its name and price, a mark of its stock in the corner and an info button that shows the
    /// article's details and its price for the receipt's client.
    /// </summary>
    public class VistaButtonArticol : VistaButton
    {
        ArticolVandut _articol;

        public VistaButton vistaButton_Info = new VistaButton { Size = new Size(22, 22), Text = "i", TabStop = false, Anchor = AnchorStyles.Top | AnchorStyles.Right };

        /// <summary>Raised before the details are shown, for the owner to set Client.</summary>
        public event EventHandler GetInfoArticolRequest;

        public VistaButtonArticol()
        {
            Controls.Add(vistaButton_Info);
            vistaButton_Info.Click += (sender, e) => AfiseazaInfo();
        }

        /// <summary>The client whose price the details show.</summary>
        public Client Client { get; set; }

        public ArticolVandut Articol
        {
            get { return _articol; }
            set
            {
                _articol = value;
                Text = value == null ? "" : value.Denumire + Environment.NewLine + value.Pret_TVA.ToString("N2");
                RefreshIconitaStoc();
            }
        }

        /// <summary>Redraws the stock mark: green with stock, red without; none for an article not kept in stock.</summary>
        public void RefreshIconitaStoc()
        {
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            vistaButton_Info.Location = new Point(Width - vistaButton_Info.Width - 2, 2);
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (_articol == null || _articol.Nestocat || _articol.IsServiciu)
                return;
            using (Brush brush = new SolidBrush(_articol.Stoc > 0 ? Color.LimeGreen : Color.Crimson))
                pevent.Graphics.FillEllipse(brush, 4, Height - 14, 10, 10);
        }

        void AfiseazaInfo()
        {
            if (_articol == null)
                return;
            GetInfoArticolRequest?.Invoke(this, EventArgs.Empty);
            ArticolVandut articol = new ArticolVandut(_articol.Cod, _articol.Denumire) { Pret_TVA = _articol.Pret_TVA, Tva = _articol.Tva };
            articol.GetPret(Client);
            MessageBoxEx.Show(string.Join(Environment.NewLine,
                articol.Denumire,
                "Cod: " + articol.Cod,
                "Gestiune: " + _articol.DenumireGestiune,
                "Stoc: " + _articol.Stoc.ToString("N3") + " " + _articol.Um,
                "Pret: " + articol.Pret_TVA.ToString("N2") + (Client == null || Client.Cod == "" ? "" : " (" + Client.Denumire + ")")), SystemIcons.Information);
        }
    }
}
