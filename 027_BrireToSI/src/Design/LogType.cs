/*
 * Shows each flag of LogType, except NONE, as its own true/false property when a
 * StatisticalIndicatorAPI is edited at design time. The converter builds one descriptor per flag
 * and hands each one the api and the default taken from the edited property's
 * DefaultValueAttribute. Each descriptor reads and writes only its own bit of api.LogType, and
 * compares that bit with the default to decide whether to serialize it. For any other instance,
 * the base expandable behavior applies.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BrireTo.SI.Design
{
    internal class LogTypePropertyDescriptor : PropertyDescriptor
    {
        private StatisticalIndicatorAPI api;
        private LogType logType;
        private LogType defaultLogType;

        /// <summary>
        /// The property name is the flag's enum name, for example "HTTP", and no attributes are
        /// given.
        /// </summary>
        public LogTypePropertyDescriptor(StatisticalIndicatorAPI api, LogType logType, LogType defaultLogType) : base(logType.ToString(), null)
        {
            this.api = api;
            this.logType = logType;
            this.defaultLogType = defaultLogType;
        }

        public override Type ComponentType => typeof(LogType);

        public override bool IsReadOnly => false;

        public override Type PropertyType => typeof(bool);

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored and the state comes from api. For example, with
            // api.LogType = HTTP|JSON (3) and the flag JSON (2), 3 & 2 = 2, so the result is true.
            return (api.LogType & logType) == logType;
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            // Setting ORs the bit in and clearing ANDs with its complement, so the other flags
            // keep their values.
            if ((bool)value) api.LogType |= logType;
            else api.LogType &= ~logType;
        }

        public override bool ShouldSerializeValue(object component)
        {
            var v = this.GetValue(component);
            // Returns true only when the current bit differs from the same bit in the default.
            return ((defaultLogType & logType) == logType) != ((bool)v);
        }
    }

    internal class LogTypeTypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if(context?.Instance is StatisticalIndicatorAPI api)
            {
                var defaultValueAttr = (DefaultValueAttribute)context.PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)];
                // With no usable attribute the default is NONE (0), so every flag that is set
                // counts as changed.
                var defaultLogType    = defaultValueAttr?.Value is LogType ? (LogType)defaultValueAttr.Value : default;
                var properties = new System.Collections.Generic.List<PropertyDescriptor>();
                foreach(var v in Enum.GetValues(typeof(LogType)))
                {
                    // NONE is skipped because x & 0 == 0 always holds, so it would always read as
                    // checked.
                    if (v is LogType mv) if (mv == LogType.NONE) continue;
                    properties.Add(new LogTypePropertyDescriptor(api, (LogType)v, defaultLogType));
                }
                return new PropertyDescriptorCollection(properties.ToArray());
            }

            return base.GetProperties(context, value, attributes);
        }
    }
}
