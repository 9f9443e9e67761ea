/*
 * Drives a NEI fiscal printer (PIKO 155TS or MICRO 152TS) through the native Online.dll and prints
 * receipts and Z reports. Printing a receipt runs one fixed sequence of native calls: open the
 * port, configure, start the sale, add each item, apply any discount, register each payment, stop
 * the sale and close the port. Each early exit after a successful start stops the sale and closes
 * the port before returning a failed TaskResult. Prices and payment amounts are rescaled from
 * NumarZecimale decimals before they are sent. Tax-group and payment indices are strings in the
 * base class and are parsed to ints for the library.
 */
#pragma warning disable IDE1006 // Stiluri nume
#pragma warning disable IDE0017 // Simplifică inițializarea obiectului
#pragma warning disable IDE0161 // Conversie în spațiu de nume cu sfera fișier

using ControlLibrary2015;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CashRegisters.Classes.Case
{
	public class NeiPrinter : BaseCashRegister
	{
		/// <summary>
		/// Sets decimal precision for price, quantity and discount and the register number. The
		/// last argument is an error callback pointer.
		/// </summary>
		[DllImport("Online.dll", EntryPoint = "__Config", CallingConvention = CallingConvention.StdCall)]
		private static extern void Config(
			int decimalPlacesOfPrice,
			int decimalPlacesOfQuantity,
			int decimalPlacesOfDiscount,
			int ecrNumber,
			IntPtr cbError);

		[DllImport("Online.dll", EntryPoint = "__open", CallingConvention = CallingConvention.StdCall)]
		private static extern void OpenPort(string comname, int BaudRate);

		[DllImport("Online.dll", EntryPoint = "__close", CallingConvention = CallingConvention.StdCall)]
		private static extern void ClosePort();

		/// <summary>
		/// Opens a receipt for the given Country. A false result means the receipt was not opened.
		/// </summary>
		[DllImport("Online.dll", EntryPoint = "__start", CallingConvention = CallingConvention.StdCall)]
		private static extern bool StartSale(Country country);

		[DllImport("Online.dll", EntryPoint = "__sale", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Sale(
			string name,
			double quantity,
			double price,
			int taxgroupid);

		[DllImport("Online.dll", EntryPoint = "__stop", CallingConvention = CallingConvention.StdCall)]
		private static extern bool StopSale();

		[DllImport("Online.dll", EntryPoint = "__Discount", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Discount(double discount);

		[DllImport("Online.dll", EntryPoint = "__Payment", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Payment(
			int paymentId,
			string paymentName,
			double valoare);

		[DllImport("Online.dll", EntryPoint = "__ZReport", CallingConvention = CallingConvention.StdCall)]
		private static extern bool ZReport();

		[DllImport("Online.dll", EntryPoint = "__Advancingpaper", CallingConvention = CallingConvention.StdCall)]
		private static extern bool AdvancePaper(byte lines);

		/// <summary>
		/// Register-number input is switched on and then off again in this constructor, so the
		/// later assignment is the one that takes effect.
		/// </summary>
		public NeiPrinter()
		{
			ClassName = "NeiPrinter";

			_useModel = true;
			_useNumarCasa = true;
			_useNumarZecimale = false;
			_usePort = true;
			_useText = false;
			PoateTipariRaportZ = true;
			PoateIntroduceSume = false;
			PoateScoateSume = false;
			_poateTipariDateNefiscale = false;
			RezidentMode = false;

			UseIndiciCoteTva = true;
			UseIndiciModalitatiPlata = false;
			NumarZecimale = 2;
			Nume = "NEI";
			NumarCasa = "123456";
			_useNumarCasa = false;
			CodModel = "1";
			Descriere = "Functioneaza cu libraria Online.dll pe care o obtineti de la furnizorul casei de marcat." +
				Environment.NewLine +
				"Fisierul Online.dll trebuie copiat in folderul " + Application.StartupPath;
			DriverImplicit = "NEI";
		}

		public override void InitCoteTva()
		{
			base.InitCoteTva();

			IndiciTVA = new List<string>();
			// Offers the nine printer tax indices "0" through "8" for selection.
			for (int i = 0; i <= 8; i++)
				IndiciTVA.Add(i.ToString());
			// Default mapping of VAT rates to printer tax-group indices, with the standard rate
			// TvaMare on group 1.
			BindingListCoteTVA = new BindingList<CotaTVA>
			{
				new CotaTVA(0, "3"),
				new CotaTVA(5, "4"),
				new CotaTVA(9, "2"),
				new CotaTVA(TvaMare, "1")
			};
		}

		public override void InitModeleCasa()
		{
			ModeleCasa = new List<ModelCasa>();
			ModeleCasa.Add(new ModelCasa("1", "PIKO 155TS", 100));
			ModeleCasa.Add(new ModelCasa("2", "MICRO 152TS", 100));
		}

		/// <summary>
		/// Does not let the user pick a path: it only tells where to copy the library and returns
		/// the fixed path next to the executable.
		/// </summary>
		public override string AlegeCale()
		{
			ControlLibrary2015.Forms.MessageBoxEx.Show("Trebuie sa copiati fisierul Online.dll primit de la furnizorul casei de marcat in " + Environment.NewLine + Application.StartupPath,
				SystemIcons.Information);
			return Path.GetFullPath(Application.StartupPath + "\\Online.dll");
		}

		public string Cale => Path.GetFullPath(Application.StartupPath + "\\Online.dll");

		protected override TaskResult TiparesteBonInternal()
		{
			// If CodModel matches no known model, it falls back to model "1". SingleOrDefault also
			// requires that at most one model shares the code.
			ModelCasa modelCasaSelectat = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa("1", "PIKO 155TS", 100)).SingleOrDefault();
			try
			{
				if (Functions.IsNullOrEmpty(PortName))
					return new TaskResult("Alegeti portul de comunicare.");
				if (Functions.IsNullOrEmpty(PortSpeed))
					return new TaskResult("Alegeti viteza de comunicare.");

				// Port opening sits in this try because it is the first call into Online.dll, so a
				// missing library surfaces here as a load failure.
				OpenPort(PortName, int.Parse(PortSpeed));
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
				if (msg.StartsWith("Unable to load"))
					msg = msg + Environment.NewLine + "Asigurati-va ca ati copiat fisierul OnLine.dll in " + Application.StartupPath;
				return new TaskResult(msg);
			}

			// Tracks whether StartSale succeeded, so the outer catch only calls StopSale on a
			// receipt that is actually open.
			bool saleStarted = false;
			try
			{
			Config(2, 3, 2, int.Parse(NumarCasa), IntPtr.Zero);

			if (!StartSale(Country.cmRomania))
			{
				ClosePort();
				return new TaskResult("Bonul nu a putut fi tiparit.");
			}
			saleStarted = true;

			foreach (Articol articol in Articole)
			{
				string denArticol = articol.Denumire.Trim();
				double pret = (double)articol.PretTVA;
				double cantitate = (double)articol.Cantitate;
				// A VAT rate with no mapped index falls back to index "0".
				string indice = BindingListCoteTVA.Where(a => a.TVA == articol.TVA).DefaultIfEmpty(new CotaTVA(0, "0")).First().Indice;
				// Markup and discount lines and negative-quantity lines are not sent as items; the
				// discount is applied once, after the loop.
				if (denArticol == "ADAOS" || denArticol.StartsWith("DISCOUNT") || articol.Cantitate < 0)
					continue;

				// Model "1" gets the price scaled to two decimals: with NumarZecimale 2 the factor
				// is 1, and with 0 a price of 12 becomes 1200. Other models receive the price
				// divided by 100, so 1250 becomes 12.5.
				if (modelCasaSelectat.CodModel == "1")
					pret = pret * Math.Pow(10, 2 - NumarZecimale);
				else
					pret = pret / 100;
				if (!Sale(denArticol, cantitate, pret, int.Parse(indice)))
				{
					StopSale();
					ClosePort();
					return new TaskResult(
						"Articolul " + denArticol + "nu a putut fi adaugat  pe bon. Bonul nu a putut fi tiparit.");
				}
			}

			if (TotalDiscountIncludingStorno != 0)
				if (!Discount(double.Parse((Math.Abs(TotalDiscountIncludingStorno) * 100 / (TotalBon - TotalDiscountIncludingStorno)).ToString())))
				{
					StopSale();
					ClosePort();
					return new TaskResult("Eroare discount.");
				}

			decimal sumaTiparita = 0;
			// Only positive amounts are paid. Methods that do not accept change come first, then
			// the rest by name. The sort key "ZZZZZZZZZZZ" puts NUMERAR last in its group, so cash
			// is registered after card and vouchers.
			foreach (IncasareCasaMarcat incasare in Incasari.Where(a => a.Suma > 0).OrderBy(a => a.MetodaIncasare.AcceptaRest)
				.ThenBy(b => b.MetodaIncasare.Denumire == "NUMERAR" ? "ZZZZZZZZZZZ" : b.MetodaIncasare.Denumire))
			{
				// Uses the same rescaling as the prices, so with NumarZecimale 2 the amount is
				// sent unchanged.
				sumaTiparita = incasare.Suma * (decimal)Math.Pow(10, 2 - NumarZecimale);
				string den;
				// Maps the known payment names to the labels printed on the receipt; other names
				// are passed through as they are.
				switch (incasare.MetodaIncasare.Denumire)
				{
					case "BONURI":
						den = "Tichete"; break;
					case "CARD":
						den = "Card"; break;
					case "NUMERAR":
						den = "Numerar"; break;
					default:
						den = incasare.MetodaIncasare.Denumire; break;
				}
				if (!Payment(int.Parse(incasare.MetodaIncasare.Indice), den, double.Parse(sumaTiparita.ToString())))
				{
					StopSale();
					ClosePort();
					return new TaskResult("Eroare plata.");
				}
			}

			StopSale();
			ClosePort();

			return new TaskResult(true);
			}
			catch (Exception ex)
			{
				if (saleStarted)
					StopSale();
				ClosePort();
				return new TaskResult(ex.Message);
			}
		}

		/// <summary>
		/// Uses the configured port and speed without the empty checks done when printing a
		/// receipt. The port is closed before the result is checked.
		/// </summary>
		public override TaskResult TiparesteRaportZ()
		{
			OpenPort(PortName, int.Parse(PortSpeed));

			bool success = ZReport();
			ClosePort();

			if (!success)
				return new TaskResult("Raportul Z nu a putut fi tiparit.");
			return new TaskResult(true);
		}

		private enum Country : int
		{
			cmRomania = 0,
			cmBulgaria = 1,
			cmNull = 2
		}
	}
}
