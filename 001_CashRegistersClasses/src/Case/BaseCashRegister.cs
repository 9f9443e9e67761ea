/*
 * Models one kind of cash register, its settings and the sale data it prints, and forwards most
 * printing work to a driver object. Concrete register types derive directly from BaseCashRegister
 * in the same namespace. LoadSettings finds them by reflection, creates one instance of each and
 * applies per-machine values from an XML file that SaveSettings writes back under each ClassName.
 * Each register resolves its driver lazily: the Driver name selects a direct subclass of
 * BaseCashRegisterDriver by reflection, and print, report, cash-movement and export calls, plus
 * several capability flags, are forwarded to it. Totals are recomputed from Articole on every
 * read, so Articole must be loaded before TiparesteBon or any total is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using CashRegisters.Classes.Drivere;
using ControlLibrary2015;
using ControlLibrary2015.Forms;

namespace CashRegisters.Classes.Case
{
	public class BaseCashRegister : INotifyPropertyChanged
	{
		/// <summary>
		/// Used as the XML element name by SaveSettings and matched against the row's CASA column
		/// by LoadOldCashRegisters. LoadSettings matches saved elements by the runtime type name
		/// instead, so a subclass must keep ClassName equal to its type name for its settings to
		/// load back.
		/// </summary>
		public string ClassName { get; protected set; } = nameof(BaseCashRegister);

		/// <summary>
		/// Capability switches that subclasses set in their constructors; the matching read-only
		/// Use* properties expose them to the settings UI.
		/// </summary>
		protected bool _usePort;
		protected bool _useNumarCasa;
		protected bool _useNumarZecimale;
		protected bool _useModel;
		protected bool _useText;

		protected bool _poateTipariDateNefiscale;
		protected bool _poateAfisaDenumireaCompleta;

		private string _nume;
		private string _descriere;
		private bool _poateTipariRaportZ;
		private bool _poateTipariRaportX;
		private bool _poateIntroduceSume;
		private bool _poateScoateSume;
		/// <summary>
		/// Cached driver instance built by InternalDriver; cleared by the Driver setter so the next
		/// read resolves the new name.
		/// </summary>
		private BaseCashRegisterDriver _internalDriver;
		/// <summary>
		/// Cached model chosen by CodModel or by the ModelCasa getter's fallback.
		/// </summary>
		private ModelCasa _modelCasa;

		[DefaultValue(false)]
		private bool _rezidentMode;

		/// <summary>
		/// Reset to false at the start of LoadOldCashRegisters.
		/// </summary>
		public static bool _eroareCitireCaseMarcat;
		/// <summary>
		/// Shared by every caller of CashRegisters; LoadSettings replaces it with a new list.
		/// </summary>
		private static List<BaseCashRegister> cashRegisters;

		private string _cale = string.Empty;
		protected string _portName = "";
		protected string _portSpeed = "";
		protected string _numarCasa = "1";
		protected int _numarZecimale = 2;
		protected string _text = string.Empty;
		protected string _codModel = "";
		protected bool _poateAfisaRest = true;
		protected string _fileExtensionFilter = "";

		public string TextCaleFisierInterfata { get; protected set; } = "Cale fisier de interfata";
		public string TextCaleFolderMonitorizat { get; protected set; } = "Cale folder monitorizat de driver-ul casei de marcat";

		[DefaultValue(true)]
		public bool SupportsFileMode { get; internal set; } = true;

		public bool UseIndiciModalitatiPlata { get; protected set; } = true;

		public bool UseIndiciCoteTva { get; protected set; } = true;

		public bool AfiseazaRest { get; set; } = true;

		public string TipDiscount { get; set; } = "P";

		/// <summary>
		/// TvaMare must be set before InitCoteTva, because the last VAT rate is built from it. The
		/// Init methods are virtual and run here, so a subclass override executes before the
		/// subclass constructor body. Clearing Nume makes the Nume getter fall back to ClassName.
		/// </summary>
		public BaseCashRegister()
		{
			TvaMare = 19;
			InitUnitatiMasura();
			InitModalitatiPlata();
			InitCoteTva();
			InitModeleCasa();

			Nume = null;

			DefaultDriverList = new List<string>();
		}

		/// <summary>
		/// IndiciPlata holds the 21 selectable index strings "0" through "20". The default payment
		/// list is replaced by LoadSettings when the saved file has at least one entry.
		/// </summary>
		public virtual void InitModalitatiPlata()
		{
			IndiciPlata = new List<string>();
			for (int i = 0; i <= 20; i++)
			{
				IndiciPlata.Add(i.ToString().Trim());
			}

			BindingListModalitatiPlata = new BindingList<ModalitatePlata>
			{
				new ModalitatePlata("NUMERAR", "0", true, "", ""),
				new ModalitatePlata("CARD", "3"),
				new ModalitatePlata("BONURI", "1"),
				new ModalitatePlata("CEC", "4"),
				new ModalitatePlata("METODE MODERNE", "5", true)
			};
		}

		/// <summary>
		/// The four default rates are positional: LoadData assigns legacy indices by position, so
		/// this order (0, 5, 9, TvaMare) is what those strings map onto.
		/// </summary>
		public virtual void InitCoteTva()
		{
			IndiciTVA = new List<string>();
			IndiciTVA.AddRange(new[] {"0", "1", "2", "3", "4", "5", "6"});

			BindingListCoteTVA = new BindingList<CotaTVA>
			{
				new CotaTVA(0, "4"),
				new CotaTVA(5, "3"),
				new CotaTVA(9, "2"),
				new CotaTVA(TvaMare, "1")
			};
		}

		public virtual void InitModeleCasa()
		{
			ModeleCasa = new List<ModelCasa>();
		}

		public virtual void InitUnitatiMasura()
		{
			IndiciUnitatiMasura = new List<string>();
			BindingListUnitatiMasura = new BindingList<UnitateMasura>();
		}

		/// <summary>
		/// DefaultValue is metadata only; the value 19 actually comes from the constructor.
		/// </summary>
		[DefaultValue(19)]
		public int TvaMare { get; set; }

		[DefaultValue(null)]
		public string Nume
		{
			// An explicit Nume overrides ClassName; null restores the class name.
			get { return _nume ?? ClassName; }
			set { _nume = value; }
		}

		public virtual TaskResult ExportToXml(string cale, DateTime deLa, DateTime panaLa)
		{
			if (InternalDriver != null)
			{
				return InternalDriver.ExportToXml(cale, deLa, panaLa);
			}
			return new TaskResult("Functia de export in xml nu a fost implementata.");
		}

		public string Descriere
		{
			// Returns an empty string whenever a driver resolves, so the stored text only shows
			// for registers without a driver.
			get { return (InternalDriver != null) ? "" : _descriere; }
			set { _descriere = value; }
		}

		[DefaultValue(false)]
		public virtual bool UsePort
		{
			get { return _usePort; }
		}

		[DefaultValue(false)]
		public bool UseNumarCasa
		{
			get { return _useNumarCasa; }
		}

		[DefaultValue(false)]
		public bool UseNumarZecimale
		{
			get { return _useNumarZecimale; }
		}

		[DefaultValue(false)]
		public bool UseModel
		{
			get { return _useModel; }
		}

		[DefaultValue(false)]
		public bool UseText
		{
			get { return _useText; }
		}

		[DefaultValue(false)]
		public bool SupportsRezidentMode
		{
			get; internal set;
		}

		public virtual bool PoateTipariDateNefiscale
		{
			get { return _poateTipariDateNefiscale; }
		}

		/// <summary>
		/// The Poate* capabilities come from the driver when one resolves; the stored flag is used
		/// only when there is none.
		/// </summary>
		public bool PoateTipariRaportZ
		{
			get { return (InternalDriver != null) ? InternalDriver.PoateTipariRaportZ : _poateTipariRaportZ; }
			internal set { _poateTipariRaportZ = value; }
		}

		public bool PoateTipariRaportX
		{
			get { return (InternalDriver != null) ? InternalDriver.PoateTipariRaportX : _poateTipariRaportX; }
			internal set { _poateTipariRaportX = value; }
		}

		public bool PoateIntroduceSume
		{
			get { return (InternalDriver != null) ? InternalDriver.PoateIntroduceSume : _poateIntroduceSume; }
			internal set { _poateIntroduceSume = value; }
		}

		public bool PoateScoateSume
		{
			get { return (InternalDriver != null) ? InternalDriver.PoateScoateSume : _poateScoateSume; }
			internal set { _poateScoateSume = value; }
		}

		public bool PoateAfisaRest
		{
			get { return _poateAfisaRest; }
			set { _poateAfisaRest = value; }
		}

		public bool PoateAfisaDenumireaCompleta
		{
			get { return _poateAfisaDenumireaCompleta; }
			set { _poateAfisaDenumireaCompleta = value; }
		}

		public bool UseIndiciUnitatiMasura { get; protected set; }

		protected List<string> DefaultDriverList { get; set; }

		/// <summary>
		/// Precedence: the model's driver list, then the model's single default driver, then the
		/// class's DefaultDriverList, then DriverImplicit, and finally an empty list. A list of one
		/// default is built fresh on each read.
		/// </summary>
		public List<string> DriverList
		{
			get
			{
				if (ModelCasa.DriverList.Count > 0)
				{
					return ModelCasa.DriverList;
				}
				if (ModelCasa.DriverImplicit != "")
				{
					return new List<string>() {ModelCasa.DriverImplicit};
				}
				if (DefaultDriverList.Count > 0)
				{
					return DefaultDriverList;
				}
				if (DriverImplicit != "")
				{
					return new List<string>() {DriverImplicit};
				}
				return new List<string>();
			}
		}

		private string _driver = "";

		/// <summary>
		/// The getter repairs the stored name and writes it back. When models are used, an empty or
		/// unlisted name becomes the model's default. The general check then replaces an empty or
		/// unlisted name with DriverImplicit. Example: stored "X" with DriverList {"A","B"} and a
		/// model default of "A" gives "A". If DriverList is empty, Contains is false, so the result
		/// is DriverImplicit.
		/// </summary>
		public string Driver
		{
			get
			{
				if (UseModel)
				{
					if (_driver == "")
					{
						_driver = ModelCasa.DriverImplicit;
					}
					else if (!DriverList.Contains(_driver))
					{
						_driver = ModelCasa.DriverImplicit;
					}
				}
				if (_driver == "")
				{
					_driver = DriverImplicit;
				}
				else if (!DriverList.Contains(_driver))
				{
					_driver = DriverImplicit;
				}
				return _driver;
			}
			set
			{
				// Dropping the cached driver forces InternalDriver to look up the driver type
				// named by the new value on its next read.
				_driver = value;
				_internalDriver = null;
				OnPropertyChanged("Driver");
			}
		}

		internal string DriverImplicit { get; set; }

		/// <summary>
		/// The driver type must live in BaseCashRegisterDriver's namespace, derive from it directly
		/// and have a type name equal to Driver. When no type matches, nothing is cached and the
		/// reflection lookup runs again on every read.
		/// </summary>
		public BaseCashRegisterDriver InternalDriver
		{
			get
			{
				if (_internalDriver == null && Driver != string.Empty)
				{
					Type drvType = Assembly.GetExecutingAssembly()
						.GetTypes()
					    .Where(t => string.Equals(t.Namespace, typeof(BaseCashRegisterDriver).Namespace, StringComparison.Ordinal))
						.Where(t => t.BaseType == typeof(BaseCashRegisterDriver) && t.Name != null && t.Name == Driver)
						.SingleOrDefault();
					if (drvType != null)
					{
						_internalDriver = (BaseCashRegisterDriver) Activator.CreateInstance(drvType);
						// Gives the driver a back-reference so it can read this register's
						// settings and sale data.
						_internalDriver.CasaMarcat = this;
					}
				}
				return _internalDriver;
			}
		}

		[DefaultValue("")]
		public string CodModel
		{
			get { return _codModel; }
			// An empty value is ignored, so a code can never be cleared through this setter;
			// LoadData relies on that.
			set
			{
				if (value == "")
				{
					return;
				}
				_codModel = value;
				if (_useModel)
				{
					// An unknown code yields a blank ModelCasa; SingleOrDefault throws if two
					// models share the code.
					_modelCasa = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(new ModelCasa()).SingleOrDefault();
				}
				OnPropertyChanged("CodModel");
			}
		}

		public ModelCasa ModelCasa
		{
			get
			{
				// Without model support a fresh blank model is returned on every read, so values
				// set through the setter are not seen.
				if (!_useModel)
				{
					return new ModelCasa("", "", -1);
				}
				if (_modelCasa == null)
				{
					// ModeleCasa[0] is evaluated before the search, so when models are used
					// ModeleCasa must contain at least one entry or this throws.
					_modelCasa = ModeleCasa.Where(a => a.CodModel == CodModel).DefaultIfEmpty(ModeleCasa[0]).SingleOrDefault();
				}
				return _modelCasa;
			}
			set { _modelCasa = value; }
		}

		[DefaultValue("")]
		public string Cale
		{
			get { return _cale; }
			set
			{
				_cale = value;
				OnPropertyChanged("Cale");
			}
		}

		[DefaultValue("")]
		public string PortName
		{
			get { return _portName; }
			set
			{
				_portName = value;
				OnPropertyChanged("PortName");
			}
		}

		[DefaultValue("")]
		public string PortSpeed
		{
			get { return _portSpeed; }
			set
			{
				_portSpeed = value;
				OnPropertyChanged("PortSpeed");
			}
		}

		[DefaultValue("1")]
		public string NumarCasa
		{
			get { return _numarCasa; }
			set
			{
				_numarCasa = value;
				OnPropertyChanged("NumarCasa");
			}
		}

		[DefaultValue(2)]
		public virtual int NumarZecimale
		{
			get { return _numarZecimale; }
			set
			{
				_numarZecimale = value;
				OnPropertyChanged("NumarZecimale");
			}
		}

		[DefaultValue("")]
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				OnPropertyChanged("Text");
			}
		}

		/// <summary>
		/// Without support the result is always false. With support but no file mode it is always
		/// true. Otherwise the stored value is used. The setter stores the value without checking
		/// either flag.
		/// </summary>
		public bool RezidentMode
		{
			get
			{
				if (!SupportsRezidentMode)
				{
					return false;
				}
				if (!SupportsFileMode)
				{
					return true;
				}
				return _rezidentMode;
			}
			set { _rezidentMode = value; }
		}

		public bool AfiseazaDenumireaCompleta { get; set; }

		public bool FolosesteFunctia81 { get; set; }

		public bool TrimiteSumaCardLaPOS { get; set; }

		public bool AfiseazaOperatorPeBon { get; set; }

		public bool AfiseazaComandaPeBon { get; set; }

		public bool AddTimeStampToFile { get; set; }

		public List<ModelCasa> ModeleCasa { get; set; }

		public List<string> IndiciPlata { get; set; }

		public BindingList<ModalitatePlata> BindingListModalitatiPlata { get; set; }

		public List<string> IndiciTVA { get; set; }

		public BindingList<CotaTVA> BindingListCoteTVA { get; set; }

		public List<string> IndiciUnitatiMasura { get; set; }

		public BindingList<UnitateMasura> BindingListUnitatiMasura { get; set; }

		public bool AchitatIntegral
		{
			get
			{
				// A null Incasari makes the lifted comparison null == TotalBon, which is false, so
				// the sale counts as unpaid.
				return Incasari?.Sum(a => a.Suma) == TotalBon;
			}
		}

		public ClientCasaMarcat Client { get; set; }

		public List<Articol> Articole { get; set; }

		/// <summary>
		/// Fills Articole from the sold lines (cod_articol, denumire_articol, um, tva, cantitate,
		/// pret_tva (the unit price paid, which every register prints), total, anulat, specificatii); cancelled lines are left out.
		/// </summary>
		public void LoadArticole(DataTable articole)
		{
			// A null anulat or an anulat value of 0 keeps the row; any other value drops it.
			// PretUnitar and PretTVA are both filled from pret_tva.
			Articole = articole.AsEnumerable()
				.Where(row => row["anulat"] == DBNull.Value || Convert.ToInt32(row["anulat"]) == 0)
				.Select(row => new Articol
				{
					Cod = row["cod_articol"].ToString(),
					Denumire = row["denumire_articol"].ToString(),
					UnitateMasura = row["um"].ToString(),
					TVA = Convert.ToInt32(row["tva"]),
					Cantitate = Convert.ToDecimal(row["cantitate"]),
					PretUnitar = Convert.ToDecimal(row["pret_tva"]),
					PretTVA = Convert.ToDecimal(row["pret_tva"]),
					Total = Convert.ToDecimal(row["total"]),
					InformatiiSuplimentare = row["specificatii"].ToString()
				}).ToList();
		}

		public List<IncasareCasaMarcat> Incasari { get; set; }

		public string Operator { get; set; }

		public string Comanda { get; set; }

		public TaskResult TiparesteBon()
		{
			// A zero total is refused before any path check.
			if (TotalBon == decimal.Zero)
			{
				return new TaskResult("Nu puteti tipari bonuri cu valoarea 0.");
			}
			// With a driver or resident mode, Cale is a folder and only its presence is checked.
			// Otherwise Cale must name an existing file.
			if (InternalDriver != null || RezidentMode)
			{
				if (Cale.IsNullOrEmpty())
				{
					return new TaskResult("Bonul nu a fost tiparit." + Environment.NewLine + "Alegeti calea catre folderul monitorizat de driverul casei de marcat.");
				}
			}
			else
			{
				if (Cale.IsNullOrEmpty() || !File.Exists(Cale))
				{
					return new TaskResult("Bonul nu a fost tiparit." + Environment.NewLine + "Alegeti calea catre fisierul de interfata.");
				}
			}
			return TiparesteBonInternal();
		}

		/// <summary>
		/// The base version only forwards to the driver; subclasses that write their own output
		/// override this and still get TiparesteBon's checks.
		/// </summary>
		protected virtual TaskResult TiparesteBonInternal()
		{
			if (InternalDriver != null)
			{
				return InternalDriver.TiparesteBonFiscal();
			}
			return new TaskResult {Message = "Alegeti casa de marcat."};
		}

		public virtual TaskResult TiparesteComanda(string ospatar, string masa, string comanda, string header_text, string footer_text)
		{
			return new TaskResult("Functia de tiparire comanda nu a fost implementata.");
		}

		public virtual TaskResult TiparesteNota(string ospatar, string masa, string comanda, string header_text, string footer_text)
		{
			return new TaskResult("Functia de tiparire nota nu a fost implementata.");
		}

		public virtual TaskResult TiparesteRaportX()
		{
			if (InternalDriver != null)
			{
				return InternalDriver.TiparesteRaportX();
			}
			return new TaskResult {Message = "Alegeti driver-ul casei de marcat."};
		}

		public virtual TaskResult TiparesteRaportZ()
		{
			if (InternalDriver != null)
			{
				return InternalDriver.TiparesteRaportZ();
			}
			return new TaskResult {Message = "Alegeti driver-ul casei de marcat."};
		}

		public virtual TaskResult IntroduSuma(decimal suma, string explicatie)
		{
			if (InternalDriver != null)
			{
				return InternalDriver.IntroduSuma(suma, explicatie);
			}
			return new TaskResult {Message = "Alegeti driver-ul casei de marcat."};
		}

		public virtual TaskResult ScoateSuma(decimal suma, string explicatie)
		{
			if (InternalDriver != null)
			{
				return InternalDriver.ScoateSuma(suma, explicatie);
			}
			return new TaskResult {Message = "Alegeti driver-ul casei de marcat."};
		}

		public virtual string AlegeCale()
		{
			// Chooses a folder when a driver or resident mode is active, and a file filtered by
			// _fileExtensionFilter otherwise. Cancelling keeps Cale unchanged, and the current
			// Cale is returned either way.
			if (RezidentMode || InternalDriver != null)
			{
				FolderBrowserDialog fbd = new FolderBrowserDialog();
				fbd.Description = "Alege calea catre directorul programului de interfata";
				fbd.SelectedPath = Cale;
				if (fbd.ShowDialog() == DialogResult.OK)
				{
					Cale = fbd.SelectedPath;
				}
				fbd.Dispose();
				return Cale;
			}

			OpenFileDialog ofd = new OpenFileDialog();
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			ofd.Filter = _fileExtensionFilter;
			ofd.Multiselect = false;
			ofd.Title = "Alege calea catre fisierul de interfata";
			ofd.FileName = Cale;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				Cale = ofd.FileName;
			}
			ofd.Dispose();
			return Cale;
		}

		public decimal TotalBon
		{
			get
			{
				// DefaultIfEmpty makes an empty list total 0; a null Articole throws.
				return Articole.AsEnumerable().Select(articol => articol.Total).DefaultIfEmpty().Sum();
			}
		}

		public decimal TotalDiscount
		{
			get
			{
				// Matches lines whose trimmed name starts with "DISCOUNT"; discount lines are
				// expected to carry negative totals.
				return Articole.AsEnumerable().Where(articol => articol.Denumire.Trim().StartsWith("DISCOUNT")).Select(articol => articol.Total).DefaultIfEmpty().Sum();
			}
		}

		public decimal TotalDiscountIncludingStorno
		{
			get
			{
				// Adds negative-quantity lines to the discount lines; a line that is both is
				// counted once.
				return Articole.AsEnumerable().Where(articol => articol.Denumire.Trim().StartsWith("DISCOUNT") || articol.Cantitate < decimal.Zero).Select(articol => articol.Total).DefaultIfEmpty().Sum();
			}
		}

		public decimal TotalStorno
		{
			get
			{
				// Negative-quantity lines that are not discounts.
				return Articole.AsEnumerable().Where(articol => !articol.Denumire.Trim().StartsWith("DISCOUNT") && articol.Cantitate < decimal.Zero).Select(articol => articol.Total).DefaultIfEmpty().Sum();
			}
		}

		/// <summary>
		/// Divides the absolute discount by the total before discounts, excluding tips. Example:
		/// items of 100 and a discount of -10 give TotalBon 90 and |-1000| / (90 - 0 + 10) = 10.
		/// The tip line must be named exactly "BACSIS", with no trimming. A zero denominator throws
		/// DivideByZeroException.
		/// </summary>
		public decimal ProcentDiscount()
		{
			return (Math.Abs(TotalDiscountIncludingStorno * 100) /
			        (TotalBon - Articole.Where(articol => articol.Denumire == "BACSIS").Select(articol => articol.Total).DefaultIfEmpty().Sum() - TotalDiscountIncludingStorno));
		}

		public List<Articol> ArticoleStorno
		{
			get
			{
				// Same as TotalStorno's filter, but lines whose PretTVA rounds to 0.00 are left
				// out.
				return Articole.Where(a => !a.Denumire.Trim().StartsWith("DISCOUNT") && a.Cantitate < decimal.Zero && decimal.Round(a.PretTVA, 2) != decimal.Zero).ToList();
			}
		}

		public decimal TotalAdaos
		{
			get
			{
				// Only lines whose trimmed name is exactly "ADAOS".
				return Articole.AsEnumerable().Where(articol => articol.Denumire.Trim() == "ADAOS").Select(articol => articol.Total).DefaultIfEmpty().Sum();
			}
		}

		/// <summary>
		/// Lazy split into pieces of at most maxChunkSize: "ABCDEFG" with 3 yields "ABC", "DEF",
		/// "G". maxChunkSize must be positive, since with 0 the index never advances.
		/// </summary>
		public IEnumerable<string> GetChunks(string str, int maxChunkSize)
		{
			for (int i = 0; i < str.Length; i += maxChunkSize)
				yield return str.Substring(i, Math.Min(maxChunkSize, str.Length-i));
		}

		private static string SettingsFilePath
		{
			get { return GetLocalSettingsDirectory() + @"\setari_case.xml"; }
		}

		internal static string GetLocalSettingsDirectory()
		{
			// The folder sits beside the startup folder, under Settings and then the machine name,
			// so each computer keeps its own settings. It is created on first use.
			string settingsDir = Path.GetFullPath(Application.StartupPath + @"\..\Settings\" + Environment.MachineName);
			if (!Directory.Exists(settingsDir))
			{
				Directory.CreateDirectory(settingsDir);
			}
			return Path.GetFullPath(settingsDir);
		}

		public static List<BaseCashRegister> CashRegisters
		{
			get
			{
				// A cached list is reused only when it holds more than one register; with zero or
				// one, settings are reloaded on every read. Callers get a new list sorted by Nume,
				// but the register instances inside it are shared.
				if (cashRegisters != null && cashRegisters.Count > 1)
					return new List<BaseCashRegister>(cashRegisters.OrderBy(a => a.Nume).ToList());

				LoadSettings();
				return new List<BaseCashRegister>(cashRegisters.OrderBy(a => a.Nume).ToList());
			}
		}

		public virtual bool PoateExportaXmlAnaf
		{
			get
			{
				return InternalDriver != null && InternalDriver.PoateExportaXmlANAF;
			}
		}

		/// <summary>
		/// A missing or unreadable settings file is ignored and each register keeps its constructor
		/// defaults. Settings are matched by element name to each type's name. Most child elements
		/// are read without a null check, so a matching element missing one of them throws
		/// NullReferenceException. AfiseazaComandaPeBon, TrimiteSumaCardLaPOS, AfiseazaRestPeBon
		/// and the unit list are optional.
		/// </summary>
		public static void LoadSettings()
		{
			cashRegisters = new List<BaseCashRegister>();

			var drivers = Assembly.GetExecutingAssembly()
				.GetTypes()
				.Where(t => String.Equals(t.Namespace, typeof(BaseCashRegister).Namespace, StringComparison.Ordinal))
				.Where(t => t.BaseType == typeof(BaseCashRegister) && t.Name != null).ToList();

			XDocument saveData = null;
			XElement element = null;
			try
			{
				saveData = XDocument.Load(SettingsFilePath);				
			}
			catch
			{
			}

			foreach (Type clasaCasaDeMarcat in drivers)
			{
				BaseCashRegister cashRegister = (BaseCashRegister)Activator.CreateInstance(clasaCasaDeMarcat);
				cashRegisters.Add(cashRegister);

				if (saveData != null)
				{
					element = saveData.Root.Elements().Where(a => a.Name == clasaCasaDeMarcat.Name).FirstOrDefault();
					if (element != null)
					{
						cashRegister.CodModel = element.Element("CodModel").Value;
						cashRegister.Driver = element.Element("Driver").Value;
						cashRegister.Cale = element.Element("Cale").Value.ToString();
						cashRegister.PortName = element.Element("PortName").Value;
						cashRegister.PortSpeed = element.Element("PortSpeed").Value;
						cashRegister.NumarCasa = element.Element("NumarCasa").Value;
						// An empty value is read as 0 decimals rather than failing int.Parse.
						cashRegister.NumarZecimale = int.Parse(String.IsNullOrEmpty(element.Element("NumarZecimale").Value) ? "0" : element.Element("NumarZecimale").Value);
						cashRegister.Text = element.Element("Text").Value;
						cashRegister.RezidentMode = element.Element("RezidentMode").Value.ParseBoolObject();
						cashRegister.AfiseazaDenumireaCompleta = element.Element("AfiseazaDenumireaCompleta").Value.ParseBoolObject();
						cashRegister.FolosesteFunctia81 = element.Element("FolosesteFunctia81").Value.ParseBoolObject();
						cashRegister.AfiseazaOperatorPeBon = element.Element("AfiseazaOperatorPeBon").Value.ParseBoolObject();
						if (element.Element("AfiseazaComandaPeBon") != null)
						{
							cashRegister.AfiseazaComandaPeBon = element.Element("AfiseazaComandaPeBon").Value.ParseBoolObject();
						}
						// When the element is absent, AfiseazaRest becomes false, not the
						// property's default of true.
						cashRegister.AfiseazaRest = element.Elements("AfiseazaRestPeBon").Any() ? element.Element("AfiseazaRestPeBon").Value.ParseBoolObject() : false;
						cashRegister.TipDiscount = element.Element("TipDiscount").Value;
						cashRegister.AddTimeStampToFile = element.Element("AddTimeStampToFile").Value.ParseBoolObject();

						if (element.Element("TrimiteSumaCardLaPOS") != null)
						{
							cashRegister.TrimiteSumaCardLaPOS = element.Element("TrimiteSumaCardLaPOS").Value.ParseBoolObject();
						}

						//Se incarca IndiciModalitatiPlata (noile versiuni de driver-e) sau ModalitatiPlata(driver-ele vechi)
						List<ModalitatePlata> modalitatiPlata = null;

						// The flat IndiciModalitatiPlata form uses each child's element name as
						// the payment name and its value as the index. Names other than the four
						// set below keep AcceptaRest true from the constructor call.
						if (element.Element("IndiciModalitatiPlata") != null)
						{
							modalitatiPlata = element.Element("IndiciModalitatiPlata").Elements().Select(i => new ModalitatePlata(i.Name.ToString(), i.Value.ToString(), true, "", "")).ToList();

							if (modalitatiPlata.Find(a => a.Denumire == "NUMERAR") != null) { modalitatiPlata.Find(a => a.Denumire == "NUMERAR").AcceptaRest = true; }
							if (modalitatiPlata.Find(a => a.Denumire == "CARD") != null) { modalitatiPlata.Find(a => a.Denumire == "CARD").AcceptaRest = false; }
							if (modalitatiPlata.Find(a => a.Denumire == "BONURI") != null) { modalitatiPlata.Find(a => a.Denumire == "BONURI").AcceptaRest = false; }
							if (modalitatiPlata.Find(a => a.Denumire == "CEC") != null) { modalitatiPlata.Find(a => a.Denumire == "CEC").AcceptaRest = false; }
						}
						else
						{
							// The structured form is what SaveSettings writes. A missing Use
							// element counts as true, and missing ClientImplicit or ContIncasare
							// become empty strings. If neither form is present, this throws.
							modalitatiPlata = element.Element("ModalitatiPlata")
								.Elements()
								.Select(
									i =>
										new ModalitatePlata(i.Element("Denumire").Value.ToString().Trim().ToUpper(), i.Element("Indice").Value.ToString(),
											i.Element("AcceptaRest").Value.ParseBoolObject(), i.Element("ClientImplicit")?.Value.ToString().Trim() ?? "", i.Element("ContIncasare")?.Value.ToString().Trim() ?? "")
										{Use = (i.Element("Use") == null) || (i.Element("Use").Value.ParseBoolObject())})
								.ToList();
						}

						// An empty saved list leaves the default payment methods in place.
						if (modalitatiPlata.Count > 0)
						{
							cashRegister.BindingListModalitatiPlata.Clear();
							foreach (ModalitatePlata modalitatePlata in modalitatiPlata)
							{
								cashRegister.BindingListModalitatiPlata.Add(modalitatePlata);
							}
						}

						// Element names carry a leading underscore, since XML names cannot start
						// with a digit; "_19" becomes key 19. Only rates already in
						// BindingListCoteTVA are updated, saved rates with no match are ignored,
						// and duplicate names make ToDictionary throw.
						var dictionareIndiciTVA = element.Element("IndiciCoteTVA").Elements().Select(i => new DictionaryEntry(int.Parse(i.Name.ToString().Replace("_","")), i.Value.ToString()))
							.ToDictionary(a => a.Key, a => a.Value);
						foreach (CotaTVA indice in cashRegister.BindingListCoteTVA)
						{
							if (dictionareIndiciTVA.ContainsKey(indice.TVA))
							{
								indice.Indice = dictionareIndiciTVA[indice.TVA].ToString();
							}
						}

						//Se incarca IndiciUnitatiMasura
						try
						{
							// A missing element, duplicate names or any other error here is
							// swallowed and the default unit indices stay.
							var dictionareUnitatiMasura = element.Element("IndiciUnitatiMasura").Elements().Select(i => new UnitateMasura(i.Name.ToString(), i.Value.ToString()))
								.ToDictionary(a => a.Denumire, a => a.Indice);
							foreach (UnitateMasura indice in cashRegister.BindingListUnitatiMasura)
							{
								if (dictionareUnitatiMasura.ContainsKey(indice.Denumire))
								{
									indice.Indice = dictionareUnitatiMasura[indice.Denumire].ToString();
								}
							}
						}
						catch
						{

						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the whole file from the given list, replacing earlier content, including
		/// registers not in the list. Payments are always written in the structured ModalitatiPlata
		/// form. Driver and RezidentMode are written through their getters, so repaired or computed
		/// values are saved. Unit and TVA names become element names, so a unit name that is not a
		/// valid XML name throws. Errors from Save propagate; otherwise the result is always true.
		/// </summary>
		public static bool SaveSettings(List<BaseCashRegister> listaCaseMarcat)
		{
			XElement save = new XElement("CaseMarcat",
				from x in listaCaseMarcat
				select new XElement(x.ClassName,
										new XElement("CodModel", x.CodModel),
										new XElement("Cale", x.Cale),
										new XElement("PortName", x.PortName),
										new XElement("PortSpeed", x.PortSpeed),
										new XElement("NumarCasa", x.NumarCasa),
										new XElement("NumarZecimale", x.NumarZecimale),
										new XElement("Text", x.Text),
										new XElement("RezidentMode", x.RezidentMode),
										new XElement("AfiseazaDenumireaCompleta", x.AfiseazaDenumireaCompleta),
										new XElement("FolosesteFunctia81", x.FolosesteFunctia81),
										new XElement("AfiseazaOperatorPeBon", x.AfiseazaOperatorPeBon),
										new XElement("AfiseazaComandaPeBon", x.AfiseazaComandaPeBon),
										new XElement("AfiseazaRestPeBon", x.AfiseazaRest),
										new XElement("TipDiscount", x.TipDiscount),
										new XElement("AddTimeStampToFile", x.AddTimeStampToFile),
										new XElement("TrimiteSumaCardLaPOS", x.TrimiteSumaCardLaPOS),

										new XElement("ModalitatiPlata", x.BindingListModalitatiPlata.Select(modalitatePlata => new XElement("Plata",
											new XElement("Denumire", modalitatePlata.Denumire.ToString()),
											new XElement("Indice", modalitatePlata.Indice),
											new XElement("AcceptaRest", modalitatePlata.AcceptaRest),
											new XElement("ClientImplicit", modalitatePlata.ClientImplicit),
											new XElement("ContIncasare", modalitatePlata.ContTransfer),
											new XElement("Use", modalitatePlata.Use)))),

										new XElement("IndiciCoteTVA", x.BindingListCoteTVA.Select(indiceTva => new XElement("_" + indiceTva.TVA.ToString().Trim(), indiceTva.Indice))),

										new XElement("IndiciUnitatiMasura",
											x.BindingListUnitatiMasura.Select(
												unitateMasura =>
													new XElement(unitateMasura.Denumire.Trim(), unitateMasura.Indice))),

										new XElement("Driver", x.Driver)
									));
			save.Save(SettingsFilePath, SaveOptions.None);
			return true;
		}

		public static void ResetSettings()
		{
			try
			{
				// With the file gone, the reload below gives every register its constructor
				// defaults.
				File.Delete(SettingsFilePath);
				MessageBoxEx.Show("Setarile locale pentru casa de marcat au fost resetate.", SystemIcons.Information);
				LoadSettings();
			}
			catch (Exception ex)
			{
				MessageBoxEx.Show(ex.Message, SystemIcons.Error);
			}
		}

		/// <summary>
		/// Reads the legacy case.xml table, ignoring read errors, and appends one register per
		/// discovered type to the static list, which must already exist. SingleOrDefault throws if
		/// two rows share a CASA value.
		/// </summary>
		static void LoadOldCashRegisters()
		{
			_eroareCitireCaseMarcat = false;
			DS_Data.CASE_SETARIDataTable casaDataTable = new DS_Data.CASE_SETARIDataTable();
			try
			{
				DataSet dsServerSIA = new DataSet();
				dsServerSIA.ReadXml(GetLocalSettingsDirectory() +  "\\case.xml", XmlReadMode.Auto);
				casaDataTable.Merge(dsServerSIA.Tables["case_setari"]);
			}
			catch
			{
			}

			BaseCashRegister cashRegister = null;
			foreach (Type drvType in (Assembly.GetExecutingAssembly()
					.GetTypes()
					.Where(t => String.Equals(t.Namespace, typeof(BaseCashRegister).Namespace, StringComparison.Ordinal))
					.Where(t => t.BaseType == typeof(BaseCashRegister) && t.Name != null)).ToArray())
			{
				cashRegister = (BaseCashRegister)Activator.CreateInstance(drvType);

				DataRow dr = (from a in casaDataTable.AsEnumerable()
							  where a["CASA"].ToString() == cashRegister.ClassName
							  select a).DefaultIfEmpty(null).SingleOrDefault();
				cashRegisters.Add(cashRegister);
				cashRegister.LoadData(dr);
			}
		}

		/// <summary>
		/// A null row leaves the constructor defaults untouched.
		/// </summary>
		void LoadData(DataRow drSetareCasa)
		{
			if (drSetareCasa == null)
			{
				return;
			}

			// Keeps the current code, or the first model's code, as a fallback: the setter ignores
			// an empty cod_model, and the check below then restores the fallback.
			string codModel = CodModel;
			if (codModel == "" && _useModel && ModeleCasa.Count > 0)
			{
				codModel = ModeleCasa[0].CodModel;
			}
			CodModel = drSetareCasa["cod_model"].ToString();
			if (CodModel == "")
			{
				CodModel = codModel;
			}
			Cale = drSetareCasa["cale"].ToString();

			// The list is split on ";" with empty parts dropped, and at least three indices are
			// required, or an IndexOutOfRangeException follows. They are applied by position to
			// the payment list order from InitModalitatiPlata; a fourth is applied only when both
			// sides have one.
			string[] indici = drSetareCasa["indici_plata"].ToString().Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
			BindingListModalitatiPlata[0].Indice = indici[0];
			BindingListModalitatiPlata[1].Indice = indici[1];
			BindingListModalitatiPlata[2].Indice = indici[2];
			if (indici.Length > 3 && BindingListModalitatiPlata.Count > 3)
			{
				BindingListModalitatiPlata[3].Indice = indici[3];
			}

			// The first three TVA indices are required; a missing fourth is swallowed and the
			// fourth rate keeps its default.
			string[] indiciTva = drSetareCasa["indici_tva"].ToString().Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
			BindingListCoteTVA[0].Indice = indiciTva[0];
			BindingListCoteTVA[1].Indice = indiciTva[1];
			BindingListCoteTVA[2].Indice = indiciTva[2];
			try
			{
				BindingListCoteTVA[3].Indice = indiciTva[3];
			}catch
			{
				
			}
			PortName = drSetareCasa["port_name"].ToString();
			PortSpeed = drSetareCasa["port_speed"].ToString();
			NumarCasa = drSetareCasa["nr_casa"].ToString();
			// Unlike LoadSettings, an empty nr_zecimale throws here.
			NumarZecimale = int.Parse(drSetareCasa["nr_zecimale"].ToString());
			Text = drSetareCasa["text"].ToString();
			AfiseazaRest = drSetareCasa["afiseaza_rest"].ParseBoolObject();
			FolosesteFunctia81 = drSetareCasa["foloseste_functia_81"].ParseBoolObject();
			AfiseazaOperatorPeBon = drSetareCasa["afiseaza_operator"].ParseBoolObject();
			AfiseazaComandaPeBon = drSetareCasa["afiseaza_comanda"].ParseBoolObject();
			AfiseazaDenumireaCompleta = drSetareCasa["AFISEAZA_DENUMIREA_COMPLETA"].ParseBoolObject();
			// "-1" in rezident_mode means keep the current value.
			if (SupportsRezidentMode && drSetareCasa["rezident_mode"].ToString() != "-1")
			{
				RezidentMode = drSetareCasa["rezident_mode"].ParseBoolObject();
			}

			TipDiscount = drSetareCasa["tip_discount"].ToString();
			try
			{
				AddTimeStampToFile = drSetareCasa["add_timestamp"].ToString().ParseBoolObject();
			}
			catch
			{
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Only Driver, CodModel, Cale, PortName, PortSpeed, NumarCasa, NumarZecimale and Text
		/// raise this event; the other setters change silently.
		/// </summary>
		protected virtual void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}

}
