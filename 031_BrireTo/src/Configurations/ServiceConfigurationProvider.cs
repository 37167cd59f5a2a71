/*
 * Loads and saves configuration XML through the remote service rather than the database: the API
 * client logs in once at construction, and each call names the configuration by the key derived
 * from its type.
 */
using System.Net.Http;

namespace BrireTo.Configurations
{
	public class ServiceConfigurationProvider : ConfigurationProvider
	{
		private BrireTo.Users.ServiceAPI api;

		public ServiceConfigurationProvider(ConfigurationManagerSettings settings)
		{
			this.api = new Users.ServiceAPI(settings.ServiceURL, settings.UserName, settings.Password);
		}

		public override T LoadConfiguration<T>(string configurationPath)
		{
			// Call the service API
			var key = GetConfigKey(typeof(T));
			var xml = api.Request(HttpMethod.Get, "configuration?configKey=" + key);
			return ConfigurationFromXml<T>(xml);
		}

		public override void SaveConfiguration(object configuration)
		{
			var xml = ConfigurationToXml(configuration);

			// Call the service API to save
			var key = GetConfigKey(configuration.GetType());
			// The XML string goes out as the raw body, because ServiceAPI sends string parameters
			// without JSON encoding.
			api.Request(HttpMethod.Post, "configuration?configKey=" + key, xml);
		}
	}
}
