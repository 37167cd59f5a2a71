/*
 * Holds one socket's endpoint, enabled switch and optional request rate, and round-trips them
 * through a JSON object keyed by the property names.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Collections.Generic;

namespace BrireTo.KRN
{
    public class SocketSettings
    {
        public string EndPoint { get; set; } = string.Empty;

        private const bool DEFAULT_ENABLED = false;

        [DefaultValue(false)]
        public bool Enabled { get; set; }

        public int? MaxRequestRate { get; set; }

        internal string ToJson()
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                [nameof(Enabled)] = Enabled,
                [nameof(EndPoint)] = EndPoint,
                [nameof(MaxRequestRate)] = MaxRequestRate
            });
        }

        internal void FromJson(string json)
        {
            // Any missing key or wrong type throws and is swallowed, so properties assigned before
            // the failure keep their new values and the rest stay unchanged.
            try
            {
                var obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                Enabled = (bool)obj[nameof(Enabled)];
                EndPoint = (string)obj[nameof(EndPoint)];
                // Json.NET stores integers in a Dictionary<string, object> as long, so the box is
                // unboxed to long? first; a null value stays null.
                MaxRequestRate = (int?)(long?)obj[nameof(MaxRequestRate)];
            }
            catch { }
        }

        public override string ToString() => string.Format("[{0}] {1}", Enabled, EndPoint);
    }
}
