namespace BaseLine.Classes
{
    /// <summary>The state of an order; a state that is stored has for value the letter comenzi.stare_comanda holds.</summary>
    public enum StareComanda
    {
        /// <summary>a new receipt not yet written to the database (or none)</summary>
        DeschisaOffLine,
        /// <summary>storno with the services included</summary>
        STORNO,
        Deschisa = 'D',
        Anulata = 'A',
        Incasata = 'I',
        IncasataProtocol = 'P',
        IncasataAltaModalitate = 'M'
    }

    /// <summary>A state as the letter comenzi.stare_comanda holds, and back.</summary>
    public static class StareComandaExtensions
    {
        public static string Litera(this StareComanda stare) => ((char)stare).ToString();

        public static StareComanda ParseStareComanda(this object litera) => (StareComanda)litera.ToString().Trim()[0];
    }
}
