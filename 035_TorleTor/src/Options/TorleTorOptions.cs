using System;
using System.IO;
using System.Xml.Serialization;

namespace TorleTor.Options
{
    /// <summary>
    /// The program's options (Tools > Options), kept in the config folder's TorleTorOptions.xml:
    /// the framework settings the user may change. Load reads the file, Apply hands the values to
    /// the running framework, Save writes the file.
    /// </summary>
    public class TorleTorOptions
    {
        private const string FileName = "TorleTorOptions.xml";

        public bool CheckUpdates { get; set; } = true;

        /// <summary>
        /// How long the start waits for a provider to connect, in milliseconds.
        /// </summary>
        public int ProviderConnectionTimeout { get; set; } = 30000;

        public int OrderBookUpdateInterval { get; set; } = 500;

        /// <summary>
        /// Takes the saved options; without a file (or with one that cannot be read) the framework's
        /// current values stay.
        /// </summary>
        public void Load()
        {
            Read(Global.Framework.Configuration);
            string path = GetFileName();
            if (!File.Exists(path))
                return;
            try
            {
                TorleTorOptions saved;
                using (var stream = File.OpenRead(path))
                    saved = (TorleTorOptions)new XmlSerializer(typeof(TorleTorOptions)).Deserialize(stream);
                CheckUpdates = saved.CheckUpdates;
                ProviderConnectionTimeout = saved.ProviderConnectionTimeout;
                OrderBookUpdateInterval = saved.OrderBookUpdateInterval;
            }
            catch (Exception ex)
            {
                Console.WriteLine("TorleTorOptions::Load " + ex.Message);
            }
        }

        public void Apply()
        {
            var configuration = Global.Framework.Configuration;
            configuration.CheckUpdates = CheckUpdates;
            configuration.ProviderConnectionTimeout = ProviderConnectionTimeout;
            configuration.OrderBookUpdateInterval = OrderBookUpdateInterval;
        }

        public void Save()
        {
            Directory.CreateDirectory(Global.Setup.Folders.Config.FullName);
            using (var stream = File.Create(GetFileName()))
                new XmlSerializer(typeof(TorleTorOptions)).Serialize(stream, this);
        }

        private void Read(BrireTo.Configuration configuration)
        {
            CheckUpdates = configuration.CheckUpdates;
            ProviderConnectionTimeout = configuration.ProviderConnectionTimeout;
            OrderBookUpdateInterval = configuration.OrderBookUpdateInterval;
        }

        private static string GetFileName()
        {
            return Path.Combine(Global.Setup.Folders.Config.FullName, FileName);
        }
    }
}
