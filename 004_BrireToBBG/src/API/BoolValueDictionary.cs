/*
 * A key-to-bool dictionary that serializes itself to JSON and merges values back in from JSON.
 * FromJson can register a TypeConverter on TKey for the length of the call, so that string JSON
 * keys convert to TKey, and it removes the converter in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace BrireTo.BBG.API
{
    public class BoolValueDictionary<TKey> : Dictionary<TKey, bool>
    {
        #region Internal Partial Methods

        internal string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        internal void FromJson(string json, Type keyTypeConverterType = null)
        {
            TypeDescriptionProvider provider = keyTypeConverterType == null ? null : TypeDescriptor.AddAttributes(typeof(TKey), new TypeConverterAttribute(keyTypeConverterType));

            try
            {
                var dict = JsonConvert.DeserializeObject<BoolValueDictionary<TKey>>(json);

                // Only keys already present are updated. Keys that appear only in the JSON are
                // dropped, and keys absent from the JSON keep their current values.
                foreach(TKey key in dict.Keys)
                    if (ContainsKey(key))
                        this[key] = dict[key];
            }
            catch { }
            finally
            {
                if (provider != null)
                    TypeDescriptor.RemoveProvider(provider, typeof(TKey));
            }
        }

        #endregion
    }
}
