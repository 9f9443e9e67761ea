using System.Configuration;

namespace MarketLine.Properties
{
    /// <summary>
    /// The program's own user settings; the shared ones (window, customer display) live in BaseLine's settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
