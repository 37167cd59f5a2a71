using System;
using Ardalis.SmartEnum;

namespace BrireTo.Model.Utils.SmartEnums
{
    /// <summary>
    /// Base of the model's smart enums: a named, closed set of values on Ardalis.SmartEnum.
    /// </summary>
    public abstract class SmartEnumBase<TEnum, TValue> : SmartEnum<TEnum, TValue>
        where TEnum : SmartEnum<TEnum, TValue>
        where TValue : IEquatable<TValue>, IComparable<TValue>
    {
        protected SmartEnumBase(string name, TValue value) : base(name, value)
        {
        }
    }

    /// <summary>
    /// A smart enum whose values are strings.
    /// </summary>
    public abstract class StringSmartEnumBase<TEnum> : SmartEnumBase<TEnum, string>
        where TEnum : SmartEnum<TEnum, string>
    {
        protected StringSmartEnumBase(string name, string value) : base(name, value)
        {
        }
    }
}
