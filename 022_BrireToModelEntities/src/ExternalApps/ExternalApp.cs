/*
 * Registered external application, identified by an API key and a secret key and carrying a
 * display name. The three-argument constructor rejects blank values, but the public parameterless
 * constructor and public setters accept anything. The JsonProperty attributes fix the camelCase
 * JSON names.
 */
using EnsureThat;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.ExternalApps
{
    public class ExternalApp
    {
        public ExternalApp()
        { }

        public ExternalApp(string apiKey, string secretKey, string name)
        {
            EnsureArg.IsNotNullOrWhiteSpace(apiKey, nameof(apiKey));
            EnsureArg.IsNotNullOrWhiteSpace(secretKey, nameof(secretKey));
            EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));

            ApiKey = apiKey;
            SecretKey = secretKey;
            Name = name;
        }

        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("apiKey")]
        public string ApiKey { get; set; }
        [JsonProperty("secretKey")]
        public string SecretKey { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
