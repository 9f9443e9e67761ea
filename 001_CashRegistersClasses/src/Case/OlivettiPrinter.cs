/*
 * Configures an Olivetti register that is driven only in resident mode through the FiscalNet
 * driver. It declares X and Z report support, cash in and out, and indexed VAT rates and payment
 * methods, and it has no printing logic of its own.
 */
#pragma warning disable IDE1006 // Stiluri nume
#pragma warning disable IDE0017 // Simplifică inițializarea obiectului
#pragma warning disable IDE0161 // Conversie în spațiu de nume cu sfera fișier


namespace CashRegisters.Classes.Case
{
	public class OlivettiPrinter : BaseCashRegister
	{
		public OlivettiPrinter()
		{
			ClassName = "OlivettiPrinter";
			Nume = "OLIVETTI";
			_useText = true;
			_poateAfisaDenumireaCompleta = true;
			UseIndiciCoteTva = true;
			UseIndiciModalitatiPlata = true;
			PoateTipariRaportX = true;
			PoateTipariRaportZ = true;
			PoateScoateSume = true;
			PoateIntroduceSume = true;
			// File mode is off and resident mode is both supported and on, so this resident mode
			// is the only one used.
			SupportsFileMode = false;
			SupportsRezidentMode = true;
			RezidentMode = true;
			DriverImplicit = "FiscalNet";
			Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
		}
	}
}
