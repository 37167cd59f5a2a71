/*
 * Turns a string array into one comma-joined string for display, for example {"a","b"} becomes
 * "a,b" and an empty array becomes "". Other values and other target types go to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BrireTo.SI.Design
{
    internal class StringArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                if(value is string[] array)
                {
                    return string.Join(",", array);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
