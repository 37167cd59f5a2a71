/*
 * A string-to-string settings store whose typed setters format values as text and whose typed
 * getters parse the text back. A getter returns the caller's default when the key is missing or
 * the text does not parse. Doubles and decimals are written and read with the invariant culture,
 * so stored text does not depend on the current culture. String arrays are stored joined by a
 * separator and split on the same separator when read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;



namespace BrireTo.Controls
{
    public class ControlSettings : Dictionary<string, string>
    {
        public void SetValue(string key, string value)
        {
            this[key] = value;
        }

        /// <summary>
        /// An empty array is stored as an empty string, which reads back as a one-element array
        /// holding an empty string, not as an empty array.
        /// </summary>
        public void SetValue(string key, string[] value, string separator = ",")
        {
            this[key] = string.Join(separator, value);
        }

        /// <summary>
        /// Stored by member name: DataGridViewAutoSizeColumnsMode.Fill becomes "Fill", which
        /// GetEnumValue parses back.
        /// </summary>
        public void SetEnumValue<T>(string key,T value) where T : struct
        {
            SetValue(key, value.ToString());
        }

        public void SetValue(string key,bool value)
        {
            SetValue(key, value.ToString());
        }

        public void SetValue(string key, byte value)
        {
            SetValue(key, value.ToString());
        }

        /// <summary>
        /// Invariant formatting stores 1.5 as "1.5" even under a culture whose decimal separator is
        /// a comma, so GetDoubleValue reads it back the same.
        /// </summary>
        public void SetValue(string key, double value)
        {
            SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string key,decimal value)
        {
            SetValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(string key,int value)
        {
            SetValue(key, value.ToString());
        }

        /// <summary>
        /// Returns the stored text unchanged, including an empty string; only a missing key yields
        /// the default.
        /// </summary>
        public string GetStringValue(string key, string defaultValue)
        {
            string value;

            if (!TryGetValue(key, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public string[] GetStringArrayValue(string key, string[] defaultValue, string separator = ",")
        {
            string value;

            if (!TryGetValue(key, out value))
            {
                return defaultValue;
            }
            // Empty entries are kept: "a,,b" reads back as three elements with an empty middle
            // one.
            return value.Split(new string[]{separator},StringSplitOptions.None);
        }

        /// <summary>
        /// A missing key yields the default's own name, which parses back to the default, and
        /// unparsable text also falls back to it. T must be an enum; the struct constraint alone
        /// admits other types, and Enum.TryParse throws for them. Numeric text such as "3" also
        /// parses, to the value 3.
        /// </summary>
        public T GetEnumValue<T>(string key,T defaultValue) where T : struct
        {
            T result;

            if (!Enum.TryParse<T>(GetStringValue(key, defaultValue.ToString()), out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public bool GetBooleanValue(string key, bool defaultValue)
        {
            bool result;
            // bool.TryParse accepts "True" and "False" in any letter case, which covers what
            // bool.ToString writes.
            if (!bool.TryParse(GetStringValue(key, defaultValue.ToString()), out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public byte GetByteValue(string key, byte defaultValue)
        {
            byte result;
            if (!byte.TryParse(GetStringValue(key, defaultValue.ToString()), out result))
            {
                result = defaultValue;
            }
            return result;
        }

        public double GetDoubleValue(string key, double defaultValue)
        {
            double result;
            // NumberStyles.Float allows a sign, a decimal point and an exponent such as "1E-05",
            // which double.ToString can produce, but no thousands separators.
            if (!double.TryParse(GetStringValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
                result = defaultValue;
            }
            return result;
        }

        public decimal GetDecimalValue(string key, decimal defaultValue)
        {
            decimal result;
            // NumberStyles.Number allows a decimal point and thousands separators but no exponent.
            if (!decimal.TryParse(GetStringValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)), NumberStyles.Number, CultureInfo.InvariantCulture, out result)) {
                result = defaultValue;
            }
            return result;
        }

        public int GetIntValue(string key, int defaultValue)
        {
            int result;
            // NumberStyles.Integer accepts only digits, an optional sign and surrounding
            // whitespace.
            if (!int.TryParse(GetStringValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) {
                result = defaultValue;
            }
            return result;
        }
    }
}
