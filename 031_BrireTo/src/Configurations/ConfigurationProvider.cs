using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BrireTo.Configurations
{
    /// <summary>
    /// Base of the configuration stores: a configuration object is kept as the XML of its
    /// XmlSerializer, under a key made from its type.
    /// </summary>
    public abstract class ConfigurationProvider
    {
        public abstract T LoadConfiguration<T>(string configurationPath);

        public abstract void SaveConfiguration(object configuration);

        /// <summary>
        /// The key a configuration type is stored under: its full type name.
        /// </summary>
        protected string GetConfigKey(Type type)
        {
            return type.FullName;
        }

        protected T ConfigurationFromXml<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        protected string ConfigurationToXml(object configuration)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = true }))
                new XmlSerializer(configuration.GetType()).Serialize(writer, configuration);
            return builder.ToString();
        }
    }

    /// <summary>
    /// Configurations kept as XML files: at the path given to LoadConfiguration, else as
    /// "key.xml" in the user's config folder.
    /// </summary>
    public class FileConfigurationProvider : ConfigurationProvider
    {
        private readonly System.Collections.Generic.Dictionary<Type, string> paths = new System.Collections.Generic.Dictionary<Type, string>();

        public override T LoadConfiguration<T>(string configurationPath)
        {
            var path = GetPath(typeof(T), configurationPath);
            paths[typeof(T)] = path;
            return File.Exists(path) ? ConfigurationFromXml<T>(File.ReadAllText(path)) : default(T);
        }

        public override void SaveConfiguration(object configuration)
        {
            var type = configuration.GetType();
            var path = paths.TryGetValue(type, out string known) ? known : GetPath(type, null);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, ConfigurationToXml(configuration));
        }

        private string GetPath(Type type, string configurationPath)
        {
            if (!string.IsNullOrEmpty(configurationPath))
                return configurationPath;
            return Path.Combine(BrireTo.Installation.AppDataFolders.Config.FullName, GetConfigKey(type) + ".xml");
        }
    }
}
