/*
 * Declares user-scoped settings on ApplicationSettingsBase. Each property reads and writes the
 * base indexer under its own name. When no saved value exists, its DefaultSettingValue string is
 * converted to the property's type. Default is the one shared, synchronized instance. This part
 * holds the database connection, company, register, document-series, default-warehouse, display
 * and window settings; other parts of the same partial class add more properties and override
 * Save.
 */
using System.Configuration;
using System.Drawing;

namespace BaseLine.Properties
{
    /// <summary>
    /// BaseLine's settings: the database server, the accounting company, the cash register and the window.
    /// The defaults point at the Firebird server on this machine.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so its indexer can be used from several threads; code
        /// that reaches the settings through Default shares this one instance.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// With user scope, a changed value is saved for the current user, while the default
        /// declared here stays as written.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("127.0.0.1")]
        public string ServerName { get => (string)this[nameof(ServerName)]; set => this[nameof(ServerName)] = value; }

        /// <summary>
        /// Stored as text and converted to int when read, like the other non-string defaults here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3050")]
        public int ServerPort { get => (int)this[nameof(ServerPort)]; set => this[nameof(ServerPort)] = value; }

        /// <summary>
        /// The whole database path is held as one string; the backup form derives its file's folder
        /// and name from it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("/var/lib/firebird/3.0/data/marketline.fdb")]
        public string DatabasePath { get => (string)this[nameof(DatabasePath)]; set => this[nameof(DatabasePath)] = value; }

        [UserScopedSetting, DefaultSettingValue("SYSDBA")]
        public string DatabaseUser { get => (string)this[nameof(DatabaseUser)]; set => this[nameof(DatabaseUser)] = value; }

        [UserScopedSetting, DefaultSettingValue("masterkey")]
        public string DatabasePassword { get => (string)this[nameof(DatabasePassword)]; set => this[nameof(DatabasePassword)] = value; }

        /// <summary>The folder of the company in the accounting program (SAGA).</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string CaleFirmaSaga { get => (string)this[nameof(CaleFirmaSaga)]; set => this[nameof(CaleFirmaSaga)] = value; }

        /// <summary>The name (Nume) of the cash register in use.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string CasaMarcat { get => (string)this[nameof(CasaMarcat)]; set => this[nameof(CasaMarcat)] = value; }

        /// <summary>
        /// The series settings start empty, as most string settings here do, so readers receive an
        /// empty string until one is saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string SerieFacturi { get => (string)this[nameof(SerieFacturi)]; set => this[nameof(SerieFacturi)] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SerieBonuri { get => (string)this[nameof(SerieBonuri)]; set => this[nameof(SerieBonuri)] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SerieFacturiCazare { get => (string)this[nameof(SerieFacturiCazare)]; set => this[nameof(SerieFacturiCazare)] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ContProtocol { get => (string)this[nameof(ContProtocol)]; set => this[nameof(ContProtocol)] = value; }

        /// <summary>
        /// The default warehouse's code and name are two separate settings; changing one does not
        /// change the other.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string CodGestiuneImplicita { get => (string)this[nameof(CodGestiuneImplicita)]; set => this[nameof(CodGestiuneImplicita)] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DenumireGestiuneImplicita { get => (string)this[nameof(DenumireGestiuneImplicita)]; set => this[nameof(DenumireGestiuneImplicita)] = value; }

        /// <summary>The code, in the company's client list, of the client invoiced when a sale names none.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ClientImplicit { get => (string)this[nameof(ClientImplicit)]; set => this[nameof(ClientImplicit)] = value; }

        /// <summary>
        /// Boolean defaults are the strings "True" and "False", converted when read.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnableHotelModule { get => (bool)this[nameof(EnableHotelModule)]; set => this[nameof(EnableHotelModule)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool StartFullScreen { get => (bool)this[nameof(StartFullScreen)]; set => this[nameof(StartFullScreen)] = value; }

        /// <summary>
        /// Size and Point defaults are written as "width, height" and "x, y" and parsed by their
        /// type converters; this one starts at 1024 by 768.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1024, 768")]
        public Size LastSize { get => (Size)this[nameof(LastSize)]; set => this[nameof(LastSize)] = value; }

        /// <summary>The sales screens' second window for the customer (Form_DisplayClient), where it was last put.</summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowDisplayClient { get => (bool)this[nameof(ShowDisplayClient)]; set => this[nameof(ShowDisplayClient)] = value; }

        /// <summary>
        /// Starts at the origin, 0, 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point DisplayClientLocation { get => (Point)this[nameof(DisplayClientLocation)]; set => this[nameof(DisplayClientLocation)] = value; }

        /// <summary>
        /// 400 wide by 500 high until a size is saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("400, 500")]
        public Size DisplayClientSize { get => (Size)this[nameof(DisplayClientSize)]; set => this[nameof(DisplayClientSize)] = value; }

        /// <summary>The height of the sales screens' group and store buttons panel.</summary>
        [UserScopedSetting, DefaultSettingValue("130")]
        public int PanelGrupe_Height { get => (int)this[nameof(PanelGrupe_Height)]; set => this[nameof(PanelGrupe_Height)] = value; }
    }
}
