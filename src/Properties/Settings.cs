using System.Configuration;

namespace MSGConverter.Properties
{
    /// <summary>
    /// The program's user settings, kept by the settings provider of System.Configuration in the
    /// user's config file when Save() is called.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The folder last dropped onto the source tree (MainWindow.CloseAndLoad.cs).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string last_used_directory
        {
            get { return (string)this["last_used_directory"]; }
            set { this["last_used_directory"] = value; }
        }
    }
}
