using System;
using BaseLine.Classes;

namespace MarketLine.Classes
{
    public class Bon
    {
        public Bon()
        {
            _stareBon = StareComanda.DeschisaOffLine;
        }

        public int CodMasa
        {
            get { return -1; }
        }

        public int CodLocatie
        {
            get { return -1; }
        }

        public string DenumireLocatie
        {
            get { return ""; }
        }

        public int IdComanda { get; set; }

        public int NrComanda { get; set; }

        public int CodOspatar { get; set; }

        public string UsernameOspatar { get; set; }

        public string NumeOspatar { get; set; }

        public string CodClient { get; set; }

        public string DenumireClient { get; set; }

        public DateTime DataComanda { get; set; }

        public DateTime DataComandaFerma
        {
            get { return DataComanda; }
        }

        public DateTime DataComandaServita
        {
            get { return DataComanda; }
        }

        public DateTime DataIncasare { get; set; }

        private StareComanda _stareBon;

        public StareComanda StareBon
        {
            get { return _stareBon; }
            set { _stareBon = value; }
        }

        public string NrFactura { get; set; }
    }
}
