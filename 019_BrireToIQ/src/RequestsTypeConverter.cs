/*
 * Turns an IntervalBarRequestUser array into a short count string such as "3 item(s)"; every other
 * value or target type is left to ArrayConverter.
 */
using BrireTo.IQ;
using System;
using System.ComponentModel;
using System.Globalization;

namespace BrireTo.IQ
{
    class RequestsTypeConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value fails this type test, so the base converter handles it.
            if (value is IntervalBarRequestUser[] && destinationType == typeof(string))
            {
                return string.Format("{0} item(s)", ((IntervalBarRequestUser[])value).Length);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
