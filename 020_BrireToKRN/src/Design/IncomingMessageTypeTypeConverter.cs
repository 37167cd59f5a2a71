/*
 * Lets a property browser expand a flags-typed IncomingMessageType property of a Kraken instance
 * into one checkbox-like boolean sub-property per allowed flag. The converter reads the property's
 * DefaultValueAttribute and AllowedIncomingMessageTypeAttribute, then builds one descriptor for
 * each non-None enum value inside the allowed mask. Each descriptor reads the whole flags value
 * from the captured Kraken through reflection, tests, sets or clears only its own bit, and writes
 * the whole value back. A bit is marked for serialization only when it differs from the same bit
 * in the default.
 */
using BrireTo.Design;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.KRN.Design
{
    /// <summary>
    /// Without this attribute the allowed mask is None, so HasFlag fails for every nonzero flag and
    /// the expanded list is empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal class AllowedIncomingMessageTypeAttribute : Attribute
    {
        public AllowedIncomingMessageTypeAttribute(IncomingMessageType messageType)
        { MessageType = messageType; }

        public IncomingMessageType MessageType { get; private set; }        
    }    

    internal class IncomingMessageTypePropertyDescriptor : PropertyDescriptor
    {
        private Kraken kraken;
        private PropertyInfo property;

        private IncomingMessageType messageType;
        private IncomingMessageType defaultMessageType;

        /// <summary>
        /// The descriptor's name is the flag's enum name, e.g. "Trade".
        /// </summary>
        public IncomingMessageTypePropertyDescriptor(Kraken kraken, PropertyInfo property, IncomingMessageType messageType, IncomingMessageType defaultMessageType)
            : base(string.Format("{0}", messageType), null)
        {
            this.kraken = kraken;
            this.property = property;
            this.messageType = messageType;
            this.defaultMessageType = defaultMessageType;
        }

        public override Type ComponentType => typeof(IncomingMessageType);

        public override bool IsReadOnly => false;

        public override Type PropertyType => typeof(bool);

        public override bool CanResetValue(object component) => false;        

        /// <summary>
        /// The component argument is ignored; the Kraken captured at construction is always read.
        /// </summary>
        public override object GetValue(object component) => GetValue().HasFlag(messageType);        

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            var msgType = GetValue();
            // Example: current value Heartbeat|Trade is 1|8 = 9; setting Trade to false gives 9 &
            // ~8 = 1, leaving the other bits intact.
            if ((bool)value) msgType |= messageType; else msgType &= (~messageType);
            SetValue(msgType);
        }

        public override bool ShouldSerializeValue(object component)
        {
            var value = (bool)GetValue(component);
            // Example: if the default contains Heartbeat, the Heartbeat item is serialized only
            // when cleared; for a flag absent from the default, only when set.
            return defaultMessageType.HasFlag(messageType) ? !value : value;            
        }

        private IncomingMessageType GetValue() => (IncomingMessageType)property.GetValue(kraken);

        private void SetValue(IncomingMessageType value) => property.SetValue(kraken, value);
    }

    internal class IncomingMessageTypeTypeConverter : ExpandableObjectConverter
    {    
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only a Kraken instance gets the per-flag list; any other context falls back to the
            // base expansion.
            var kraken = (context?.Instance as Kraken);
            if (kraken != null)
            {                
                var defaultValue = context.PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                // A missing default, or one of another type, counts as None, so each item is then
                // serialized only when its bit is set.
                var defaultMessageType = (defaultValue?.Value is IncomingMessageType) ? (IncomingMessageType)defaultValue.Value : IncomingMessageType.None;

                var allowedValue = context.PropertyDescriptor.Attributes[typeof(AllowedIncomingMessageTypeAttribute)] as AllowedIncomingMessageTypeAttribute;
                var allowedMessageType = allowedValue?.MessageType ?? IncomingMessageType.None;

                var property = typeof(Kraken).GetProperty(context.PropertyDescriptor.Name);

                var list = new List<PropertyDescriptor>();
                foreach (var v in Enum.GetValues(typeof(IncomingMessageType)))
                {
                    var msgType = (IncomingMessageType)v;                    
                    // None is skipped because HasFlag(None) is true for any value.
                    if (msgType != IncomingMessageType.None && allowedMessageType.HasFlag(msgType))
                        list.Add(new IncomingMessageTypePropertyDescriptor(kraken, property, msgType, defaultMessageType));
                }                
                return new PropertyDescriptorCollection(list.ToArray());
            }
            return base.GetProperties(context, value, attributes); 
        }
    }
}
