namespace BaseLine.Classes
{
    /// <summary>A banknote or coin of the national currency.</summary>
    public class Bancnota
    {
        public Bancnota(decimal valoare)
        {
            Valoare = valoare;
        }

        public decimal Valoare { get; }
    }
}
