using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrireTo.DW.REST.Items
{
    /// <summary>
    /// JSON for the [DataContract] requests and replies of the REST interface (their DataMember
    /// names).
    /// </summary>
    internal static class JsonSerializer
    {
        public static string SerializeToString(object obj) => JsonConvert.SerializeObject(obj);

        /// <summary>
        /// Text that is not JSON of that type gives null; a JSON list read as one object gives an
        /// empty object, since it holds none of its fields.
        /// </summary>
        public static object Deserialize(Type type, string json)
        {
            try
            {
                var token = JToken.Parse(json ?? string.Empty);
                if (token.Type == JTokenType.Array && !type.IsArray)
                    return Activator.CreateInstance(type);
                return token.ToObject(type);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
