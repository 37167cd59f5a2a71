using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BrireTo.DW.REST.Items
{
    /// <summary>
    /// JSON for the [DataContract] requests and replies of the REST interface.
    /// </summary>
    internal static class JsonSerializer
    {
        public static string SerializeToString(object obj)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(obj.GetType()).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Gives null when the text is not JSON of that type (an error body, a list, plain text).
        /// </summary>
        public static object Deserialize(Type type, string json)
        {
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json ?? string.Empty)))
                    return new DataContractJsonSerializer(type).ReadObject(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
