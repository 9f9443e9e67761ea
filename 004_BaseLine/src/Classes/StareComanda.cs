namespace BaseLine.Classes
{
    /// <summary>The state of an order (comenzi.stare_comanda).</summary>
    public enum StareComanda
    {
        /// <summary>cancelled</summary>
        A,
        /// <summary>open</summary>
        D
    }
}
