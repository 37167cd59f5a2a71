/*
 * Converts to a string by reading the default allocation of the IBTWS instance being edited; the
 * value passed in is ignored in that case.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BrireTo.IB.Design
{
    /// <summary>
    /// Shows the default allocation of the IBTWS instance being edited as its text.
    /// </summary>
    class DefaultAllocationTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Always offers string as a target, whatever the context, even when ConvertTo then
            // falls back.
            if(destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if(context != null && context.Instance is IBTWS && destinationType == typeof(string))
            {
                return ((IBTWS) context.Instance).AccountManager.DefaultAllocation.ToString();
            }
            // Other targets, a missing context or another instance fall through to TypeConverter's
            // own conversion.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
