using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BrireTo.BBG.API
{
    /// <summary>
    /// Represents a single selectable string from the given string array (`List`).
    /// </summary>
    public class StringList
    {
        internal string[] List { get; set; }
        internal string Selected { get; set; }
    }

    /// <summary>
    /// Represents multiple StringList object, made available by key.
    /// </summary>
    public class StringListTable : Dictionary<string, StringList>
    {
        internal StringListTable(params string[] keys)
        {
            foreach (var key in keys)
            {
                // Each key starts with an empty list and an empty selection; a repeated key throws
                // from Add.
                base.Add(key, new StringList()
                {
                    List = new string[0],
                    Selected = String.Empty
                });
            }
        }

        /// <summary>
        /// Serialize this dictionary into a JSON string of 'key=value', where VALUE is the selected string.
        /// </summary>
        internal string ToJson()
        {
            // Only the selected strings are saved; the lists themselves are not, e.g.
            // {"A":"x","B":""}.
            var obj = this.ToDictionary(p => p.Key, p => p.Value.Selected);
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Attempts to parse a JSON string of 'key=value' to set onto this object's dictionary.
        /// </summary>
        internal void FromJson(string json)
        {
            // Any failure, such as malformed JSON, is swallowed and leaves current selections
            // unchanged.
            try
            {
                var parsed = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                // A JSON literal null deserializes to null, which would throw here and be
                // swallowed by the catch.
                foreach(var kvp in parsed)
                {
                    // Keys not created by the constructor are ignored, so loading never adds
                    // lists.
                    if(this.TryGetValue(kvp.Key, out var value))
                    {
                        // The value is not checked against List, so a saved choice missing from
                        // the list is still kept.
                        value.Selected = kvp.Value;
                    }
                }
            }
            catch { }
        }
    }
}
