/*
 * Builds the editable parameter set of an InstrumentStrategy, either for one instrument symbol or
 * for the shared default row. It starts with a read-only Symbol entry and then copies the current
 * values of the strategy's public instance fields that carry ParameterAttribute and have a value,
 * enum or string type. Field entries are keyed by field name, while the Symbol entry has a
 * decorated key, so the indexer searches by display name instead. GetDiff compares two sets entry
 * by entry on matching keys.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                           InstrumentStrategySettings
    // *************************************************************************//
    class InstrumentStrategySettings
    {
        private bool isDefault;

        private Dictionary<string, BaseProperty> properties;

        public InstrumentStrategySettings(InstrumentStrategy strategy, bool isDefault = false, string symbol = "")
        {
            this.isDefault = isDefault;

            properties = new Dictionary<string, BaseProperty>();
            // The Symbol entry's key wraps the symbol in an underscore and a dash, e.g. "_XYZ-"
            // for XYZ, or "_-" if no symbol is passed; a dash cannot appear in a C# field name, so
            // it never clashes with a parameter key.
            if (isDefault == false)
                properties.Add("_" + symbol + "-", new BaseProperty("Symbol", typeof(string), symbol, "Instrument", "", false));
            else
                properties.Add("_default-", new BaseProperty("Symbol", typeof(string), "-", "Instrument", "", false));
            LoadProperties(strategy);
        }

        public bool IsDefault { get { return isDefault; } }

        public Dictionary<string, BaseProperty> Properties { get { return properties; } }

        /// <summary>
        /// Scans by BaseProperty.Name, not by key, so "Symbol" finds the entry stored under the
        /// decorated key; returns null when no name matches.
        /// </summary>
        public BaseProperty this[string fieldName]
        {
            get
            {
                foreach (BaseProperty baseProperty in properties.Values)
                {
                    if (baseProperty.Name == fieldName)
                        return baseProperty;
                }
                return null;
            }
        }

        private void LoadProperties(InstrumentStrategy strategy)
        {
            // Uses the strategy's runtime type, so public fields declared on base classes are
            // included too.
            FieldInfo[] fieldInfoList = strategy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);

            foreach (FieldInfo field in fieldInfoList)
            {
                // inherit is true, so the marker attribute is also found through the member's
                // inheritance chain.
                if (field.GetCustomAttributes(typeof(ParameterAttribute), true).Length > 0)
                    if (field.FieldType.IsValueType || field.FieldType.IsEnum || field.FieldType == typeof(string))
                        properties.Add(field.Name, new BaseProperty(field.Name, field.FieldType, field.GetValue(strategy),
                            "Parameters", "", true));
            }
        }

        /// <summary>
        /// Returns this set's entries whose values differ from the other set's, keyed as in this
        /// set.
        /// </summary>
        public Dictionary<string, BaseProperty> GetDiff(InstrumentStrategySettings settings)
        {
            Dictionary<string, BaseProperty> result = new Dictionary<string, BaseProperty>();
            foreach (string key in this.properties.Keys)
            {
                // Keys missing from the other set are skipped, so two sets for different symbols
                // never compare their Symbol entries, whose keys differ.
                if (this.properties.ContainsKey(key) && settings.properties.ContainsKey(key))
                {
                    BaseProperty baseProperty1 = this.properties[key];
                    BaseProperty baseProperty2 = settings.properties[key];
                    // An entry is reported when the other set's Value no longer refers to the
                    // object it held at construction, which any assignment causes, or when the two
                    // values' ToString texts differ.
                    if (baseProperty2.DefaultValue != baseProperty2.Value || baseProperty1.Value.ToString() != baseProperty2.Value.ToString())
                        result.Add(key, baseProperty1);
                }
            }

            return result;
        }
    }
}
