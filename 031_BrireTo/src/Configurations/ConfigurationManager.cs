using System;
using System.IO;
using System.Xml.Serialization;

namespace BrireTo.Configurations
{
    /// <summary>
    /// Where the configuration comes from.
    /// </summary>
    public enum ConfigurationMode
    {
        /// <summary>No login: the configuration files of this machine.</summary>
        Open = 0,
        /// <summary>The configuration files of this machine, named by the settings.</summary>
        ConfigurationFile = 1,
        /// <summary>The user's records in the database (DatabaseConfigurationProvider).</summary>
        Database = 2,
        /// <summary>The configuration service (ServiceConfigurationProvider).</summary>
        Service = 3,
    }

    /// <summary>
    /// The connection settings of the configuration manager, kept in the user's config folder.
    /// </summary>
    public class ConfigurationManagerSettings
    {
        /// <summary>
        /// True until the settings were saved once.
        /// </summary>
        public bool IsDefault { get; set; } = true;
        public ConfigurationMode ConfigurationMode { get; set; } = ConfigurationMode.Open;
        public string DatabaseConnectionString { get; set; } = string.Empty;
        public string ServiceURL { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }

    /// <summary>
    /// Reads and saves the ConfigurationManagerSettings and gives the configuration provider
    /// that their ConfigurationMode names.
    /// </summary>
    public partial class ConfigurationManager
    {
        public const string SettingsFileName = "ConfigurationManagerSettings.xml";

        private ConfigurationProvider provider;

        /// <param name="loadFile">create the configuration provider at once (otherwise on first
        /// use of Provider)</param>
        public ConfigurationManager(bool loadFile = true)
            : this(Path.Combine(BrireTo.Installation.AppDataFolders.Config.FullName, SettingsFileName), loadFile)
        {
        }

        public ConfigurationManager(string settingsPath, bool loadFile)
        {
            SettingsPath = settingsPath;
            Settings = LoadSettings(settingsPath);
            if (loadFile && !Settings.IsDefault)
                provider = CreateProvider(Settings);
        }

        public string SettingsPath { get; private set; }

        public ConfigurationManagerSettings Settings { get; private set; }

        public ConfigurationProvider Provider
        {
            get { return provider ?? (provider = CreateProvider(Settings)); }
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            using (var stream = File.Create(SettingsPath))
                new XmlSerializer(typeof(ConfigurationManagerSettings)).Serialize(stream, Settings);
            provider = null;
        }

        public T LoadConfiguration<T>(string configurationPath)
        {
            return Provider.LoadConfiguration<T>(configurationPath);
        }

        public void SaveConfiguration(object configuration)
        {
            Provider.SaveConfiguration(configuration);
        }

        private static ConfigurationManagerSettings LoadSettings(string path)
        {
            if (!File.Exists(path))
                return new ConfigurationManagerSettings();
            using (var stream = File.OpenRead(path))
                return (ConfigurationManagerSettings)new XmlSerializer(typeof(ConfigurationManagerSettings)).Deserialize(stream);
        }

        /// <summary>
        /// The provider of a configuration mode.
        /// </summary>
        public static ConfigurationProvider CreateProvider(ConfigurationManagerSettings settings)
        {
            switch (settings.ConfigurationMode)
            {
                case ConfigurationMode.Database:
                    ConfigurationProvider provider = null;
                    CreateDatabaseProvider(settings, ref provider);
                    if (provider == null)
                        throw new NotSupportedException("The database configuration provider is not part of this build");
                    return provider;
                case ConfigurationMode.Service:
                    return new ServiceConfigurationProvider(settings);
                default:
                    return new FileConfigurationProvider();
            }
        }

        /// <summary>
        /// Implemented beside DatabaseConfigurationProvider (ConfigurationManager.Database.cs).
        /// </summary>
        static partial void CreateDatabaseProvider(ConfigurationManagerSettings settings, ref ConfigurationProvider provider);
    }
}
