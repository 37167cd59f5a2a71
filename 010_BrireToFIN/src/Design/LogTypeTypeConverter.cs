/*
 * Shows the LogType flags of a FinancialsAPI in a property grid as one true/false sub-property per
 * flag. When the edited object is a FinancialsAPI, the converter builds one descriptor for each
 * LogType member except NONE. Each descriptor reads and writes its own bit directly on api.LogType
 * and ignores the component argument. The property's DefaultValueAttribute decides which bits
 * count as changed and therefore get serialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN.Design
{
    class LogTypePropertyDescriptor : PropertyDescriptor
    {
        FinancialsAPI api;
        LogType logType;
        LogType defaultLogType;

        /// <summary>
        /// The descriptor's name is the flag's member name, such as "HTTP", so each row in the grid
        /// is labelled with it.
        /// </summary>
        public LogTypePropertyDescriptor(FinancialsAPI api, LogType logType, LogType defaultLogType) : base(logType.ToString(), null)
        {
            this.api = api;
            this.logType = logType;
            this.defaultLogType = defaultLogType;
        }

        public override Type ComponentType => typeof(LogType);
        public override bool IsReadOnly => false;
        public override Type PropertyType => typeof(bool);
        public override bool CanResetValue(object component) => false;

        public override object GetValue(object component)
        {
            // Example: with api.LogType = HTTP | JSON (0x03) and logType JSON (0x02), 0x03 & 0x02
            // = 0x02, so this returns true.
            return (api.LogType & logType) == logType;
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            if ((bool)value)
            {
                api.LogType |= logType;
            }
            else
            {
                // Clears only this bit: 0x03 & ~0x02 = 0x01, so HTTP stays set.
                api.LogType &= ~logType;
            }
        }

        /// <summary>
        /// A bit is serialized only when it differs from the default. If the default has the bit,
        /// it is serialized when cleared; otherwise it is serialized when set.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            var value = (bool)GetValue(component);
            if ((defaultLogType & logType) == logType)
            {
                return !value;
            }
            return value;
        }
    }

    class LogTypeTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var api = context?.Instance as FinancialsAPI;
            if (api != null)
            {
                // If the property has no DefaultValueAttribute, or its value is not a LogType, the
                // default is NONE, so every set bit gets serialized.
                var attr = context.PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                LogType defaultLogType = attr?.Value is LogType ? (LogType)attr.Value : LogType.NONE;
                var properties = new List<PropertyDescriptor>();
                foreach (LogType item in Enum.GetValues(typeof(LogType)))
                {
                    if (item != LogType.NONE)
                    {
                        properties.Add(new LogTypePropertyDescriptor(api, item, defaultLogType));
                    }
                }
                return new PropertyDescriptorCollection(properties.ToArray());
            }
            // For any instance that is not a FinancialsAPI, the standard expandable behaviour is
            // used.
            return base.GetProperties(context, value, attributes);
        }
    }
}
