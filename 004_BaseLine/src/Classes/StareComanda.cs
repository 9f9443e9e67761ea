namespace BaseLine.Classes
{
    /// <summary>The state of an order (comenzi.stare_comanda): the name is what the column holds.</summary>
    public enum StareComanda
    {
        /// <summary>cancelled</summary>
        A,
        /// <summary>open</summary>
        D,
        /// <summary>paid</summary>
        I,
        /// <summary>paid by protocol</summary>
        P,
        /// <summary>paid by other methods</summary>
        M,
        /// <summary>storno with the services included</summary>
        STORNO,
        /// <summary>a new receipt not yet written to the database (or none)</summary>
        DeschisaOffLine
    }
}
