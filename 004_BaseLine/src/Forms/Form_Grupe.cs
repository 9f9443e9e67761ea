namespace BaseLine.Forms
{
	/// <summary>Fisiere / Grupe: the article groups (articole_grupe): list, add, change, delete.</summary>
	public class Form_Grupe : Form_Tabel
	{
		public Form_Grupe() : base("Grupe articole", "SELECT cod, denumire, prioritate, cod_gestiune, denumire_gestiune FROM articole_grupe ORDER BY prioritate, denumire")
		{
		}
	}
}
