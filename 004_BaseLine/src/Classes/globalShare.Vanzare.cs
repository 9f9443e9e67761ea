using ControlLibrary2015.Datagrids;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BaseLine.Classes
{
    /// <summary>What the sales screens share: the devices by the cash desk, the money and the documents of a sale.</summary>
    public static partial class globalShare
    {
        public static CantarElectronic CantarElectronic = new CantarElectronic();
        public static CustomerDisplay _customerDisplay = new CustomerDisplay();

        /// <summary>Set when the articles were changed elsewhere and the sales screen must read them again.</summary>
        public static bool ReloadArticole;

        /// <summary>How the sales grids colour their rows: back colour and current cell colour.</summary>
        public static DrawingMode globalDrawMode = DrawingMode.CustomColor;

        /// <summary>The banknotes and coins of the leu, smallest first.</summary>
        public static IEnumerable<Bancnota> Bancnote = new[] { 0.01m, 0.05m, 0.10m, 0.50m, 1, 5, 10, 20, 50, 100, 200, 500 }.Select(valoare => new Bancnota(valoare)).ToList();

        /// <summary>The documents a sale can be transferred as (comenzi.tip_doc).</summary>
        public static DataTable dtTipDocumente = TipDocumente();

        static DataTable TipDocumente()
        {
            DataTable dt = new DataTable("tip_documente");
            dt.Columns.Add("cod");
            dt.Columns.Add("descriere");
            dt.Rows.Add("NA", "Automat");
            dt.Rows.Add("B", "Bon fiscal");
            dt.Rows.Add("C", "Bon fiscal cu CUI");
            dt.Rows.Add("", "Factura");
            return dt;
        }

        /// <summary>The text with the characters a DataView filter's LIKE reads as wildcards or quotes escaped.</summary>
        public static string GetFormatedFilter(string text)
        {
            return string.Concat(text.Select(c => c == '\'' ? "''" : "[]*%".IndexOf(c) >= 0 ? "[" + c + "]" : c.ToString()));
        }
    }
}
