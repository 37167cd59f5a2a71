/*
 * Turns the logger settings of the IBTWS instance being edited into a one-line summary for
 * property display. Only conversion to string is handled here; other target types go to the base
 * TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using BrireTo.IB.Logging;

namespace BrireTo.IB.Design
{
    class LoggerSettingsTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Reads the settings from context.Instance, not from value, so it needs a context
            // whose Instance is an IBTWS. The keys are the property names, unlike
            // LoggerSettings.ToString, e.g.
            // Enabled=False;Output=File;Direction=All;Category=System, Execution.
            if(context != null && context.Instance != null && destinationType == typeof(string))
            {
                Logging.LoggerSettings settings = ((IBTWS) context.Instance).LoggerSettingsRaw;
                if(settings != null)
                {
                    List<string> parts = new List<string>();
                    parts.Add(String.Format("Enabled={0}", settings.Enabled));
                    parts.Add(String.Format("Output={0}", settings.Output));
                    parts.Add(String.Format("Direction={0}", settings.Direction));
                    parts.Add(String.Format("Category={0}", settings.Category));
                    return String.Join(";", parts.ToArray());
                }
                else
                {
                    // Shown when the instance has no settings object.
                    return "(not set)";
                }
            }                
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
