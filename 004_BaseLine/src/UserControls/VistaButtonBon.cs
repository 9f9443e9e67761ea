using BaseLine.Classes;
using ControlLibrary2015.Buttons;
using System;

namespace BaseLine.UserControls
{
    /// <summary>The button of an open receipt on the sales screen's strip; the receipt shown is the checked one.</summary>
    public class VistaButtonBon : VistaButton
    {
        bool _checked;

        public int IDComanda { get; set; }
        public string NrComanda { get; set; } = "";
        public DateTime DataComanda { get; set; }
        public decimal Total { get; set; }
        public StareComanda StareComanda { get; set; }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; Invalidate(); }
        }

        protected override bool IsChecked => _checked;
    }
}
