namespace MarketLine.Forms
{
    /// <summary>What the sales screen's tile panel shows: the article groups or the stores (gestiuni).</summary>
    public enum GrupeGestiuniViewMode
    {
        None,
        Grupe,
        Gestiuni,
        SGR,
        Parents
    }
}
