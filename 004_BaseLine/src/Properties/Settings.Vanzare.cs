using System.Configuration;

namespace BaseLine.Properties
{
    /// <summary>The devices of the sales screens; the defaults point at the stand-ins' files on this machine.</summary>
    public sealed partial class Settings
    {
        /// <summary>The file the scale's weight is read from (stubs/Scale); empty: no scale.</summary>
        [UserScopedSetting, DefaultSettingValue("/tmp/marketline-cantar.txt")]
        public string CantarFisier { get => (string)this[nameof(CantarFisier)]; set => this[nameof(CantarFisier)] = value; }

        [UserScopedSetting, DefaultSettingValue("0001")]
        public string CantarProtocol { get => (string)this[nameof(CantarProtocol)]; set => this[nameof(CantarProtocol)] = value; }

        /// <summary>The file the pole display's lines are written to; empty: no pole display.</summary>
        [UserScopedSetting, DefaultSettingValue("/tmp/marketline-afisaj.txt")]
        public string AfisajClientFisier { get => (string)this[nameof(AfisajClientFisier)]; set => this[nameof(AfisajClientFisier)] = value; }

        /// <summary>The receipt's amount above which a sale needs the right to exceed it (ConfigGlobal.plafon_bf); 0: no ceiling.</summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public decimal PlafonBF { get => (decimal)this[nameof(PlafonBF)]; set => this[nameof(PlafonBF)] = value; }
    }
}
