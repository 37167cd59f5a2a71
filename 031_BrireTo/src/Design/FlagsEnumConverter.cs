using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace BrireTo.Design
{
    /// <summary>
    /// Type converter of a [Flags] enum: converts to and from "A, B" text and lists each flag as
    /// a bool sub-property in a property grid.
    /// </summary>
    public class FlagsEnumConverter<T> : EnumConverter where T : struct
    {
        public FlagsEnumConverter() : base(typeof(T))
        {
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var flags = Enum.GetValues(typeof(T)).Cast<object>()
                .Where(p => Convert.ToInt64(p, CultureInfo.InvariantCulture) != 0)
                .Select(p => (PropertyDescriptor)new FlagPropertyDescriptor(p))
                .ToArray();
            return new PropertyDescriptorCollection(flags);
        }

        private class FlagPropertyDescriptor : SimplePropertyDescriptor
        {
            private readonly long flag;

            public FlagPropertyDescriptor(object flag) : base(typeof(T), flag.ToString(), typeof(bool))
            {
                this.flag = Convert.ToInt64(flag, CultureInfo.InvariantCulture);
            }

            public override object GetValue(object component)
            {
                return (Convert.ToInt64(component, CultureInfo.InvariantCulture) & flag) == flag;
            }

            public override void SetValue(object component, object value)
            {
                // enum values are boxed copies: the parent property is set through the grid's
                // context, so changes are made there
                throw new NotSupportedException();
            }

            public override bool IsReadOnly => true;
        }
    }
}
