/*
 * Keeps the default settings row and the per-symbol settings in step after an edit.
 * OnPropertyValueChanged takes the first property whose change flag is set; reading the flag
 * clears it. An edit in a symbol's set shows the new value in the default row if every other
 * symbol holds the same text, and an empty string if any differs. An edit in the default row is
 * copied to every symbol's set. Each propagated write has its change flag cleared again, so it
 * isn't picked up as a fresh edit.
 */
using System.Collections.Generic;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                    InstrumentStrategySettingsManager
    // *************************************************************************//
    class InstrumentStrategySettingsManager
    {
        /// <summary>
        /// Set by Add when it is passed the default row; OnPropertyValueChanged needs it non-null
        /// when it handles a symbol's edit.
        /// </summary>
        private InstrumentStrategySettings insSettingsDefault;
        private Dictionary<string, InstrumentStrategySettings> insSettings;

        public InstrumentStrategySettingsManager()
        {
            this.insSettings = new Dictionary<string, InstrumentStrategySettings>();
        }

        public void Add(string symbol, InstrumentStrategySettings settings)
        {
            // The default row is kept apart and the symbol passed with it is ignored; adding
            // another default replaces it.
            if (settings.IsDefault)
            {
                this.insSettingsDefault = settings;
                return;
            }

            // A symbol already present makes Dictionary.Add throw ArgumentException.
            this.insSettings.Add(symbol, settings);
        }

        public void Remove(string symbol)
        {
            this.insSettings.Remove(symbol);
        }

        public void OnPropertyValueChanged(InstrumentStrategySettings settings)
        {
            BaseProperty baseProperty = null;
            foreach (string key in settings.Properties.Keys)
            {
                // Reading IsChanged clears the flag, so this loop consumes the edit; properties
                // after the first changed one are not read here.
                if (settings.Properties[key].IsChanged)
                {
                    baseProperty = settings.Properties[key];
                    break;
                }
            }

            if (baseProperty == null)
                return;

            if (settings.IsDefault == false)
            {
                bool success = false;
                foreach (string key in this.insSettings.Keys)
                {
                    var value = this.insSettings[key];
                    // Identity check that skips the set being edited.
                    if (value != settings)
                    {
                        // Looks up by property name, which equals the key for parameter fields;
                        // the Symbol entry's key differs, but it is read-only and so never edited.
                        // Example: A and B both have a parameter at 10 and A's becomes 20; B still
                        // reads "10", so a difference is found.
                        if (value.Properties[baseProperty.Name].Value.ToString() != settings.Properties[baseProperty.Name].Value.ToString())
                        {
                            success = true;
                            break;
                        }
                    }
                }

                if (success)
                    insSettingsDefault.Properties[baseProperty.Name].Value = string.Empty;
                else
                    insSettingsDefault.Properties[baseProperty.Name].Value = baseProperty.Value;
                // The write just above raised the default entry's flag; clearing it stops a later
                // call from treating that write as a user edit.
                insSettingsDefault.Properties[baseProperty.Name].IsChanged = false;
            }
            else
            {
                foreach (string key in this.insSettings.Keys)
                {
                    // Assigning through Value also sets each target's flag, which the next line
                    // clears for the same reason.
                    this.insSettings[key].Properties[baseProperty.Name].Value = baseProperty.Value;
                    this.insSettings[key].Properties[baseProperty.Name].IsChanged = false;
                }
            }
        }
    }
}
