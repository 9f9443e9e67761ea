using System.Linq;

namespace ControlLibrary2015.Barcodes
{
	public static class Ean13
	{
		/// <summary>True for 13 digits whose last one is the EAN-13 check digit of the other twelve.</summary>
		public static bool IsEan13Valid(string code)
		{
			if (code == null || code.Length != 13 || !code.All(c => c >= '0' && c <= '9'))
				return false;
			var sum = 0;
			for (var i = 0; i < 12; i++)
				sum += (code[i] - '0') * (i % 2 == 0 ? 1 : 3);
			return (10 - sum % 10) % 10 == code[12] - '0';
		}
	}
}
