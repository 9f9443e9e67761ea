/*
 * Declares the SAM4S cash register, whose constructor only sets capability flags and relies on
 * BaseCashRegister for all behaviour. X and Z reports, cash in and cash out are enabled, file mode
 * is off, and resident mode is on with FiscalNet as the default driver.
 */
using System.Windows.Forms;

namespace CashRegisters.Classes.Case {
    public class Sam4sPrinter : BaseCashRegister {
        public Sam4sPrinter() {
            this.ClassName = "Sam4sPrinter";

            this.Nume = "SAM4S";
            this._useText = true;
            this._poateAfisaDenumireaCompleta = true; //poate printa denumire articol intreaga caci nu are limit
            this.SupportsFileMode = false;
            this.SupportsRezidentMode = true;
            this.RezidentMode = true;

            this.UseIndiciCoteTva = true;
            this.UseIndiciModalitatiPlata = true;

            this.PoateTipariRaportX = true;
            this.PoateTipariRaportZ = true;
            this.PoateScoateSume = true;
            this.PoateIntroduceSume = true;

            this.DriverImplicit = "FiscalNet";
            this.Descriere = "Driver-ul casei de marcat poate fi obtinut de la furnizorul casei de marcat";
        }
    }
}
