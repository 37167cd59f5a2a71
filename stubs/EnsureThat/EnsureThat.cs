// Stand-in for the EnsureThat package (not served here): the argument guards the entities call,
// written from their callers. Each guard throws an ArgumentException (ArgumentNullException,
// ArgumentOutOfRangeException) when its rule does not hold and returns the value otherwise.
using System;
using System.Collections.Generic;

namespace EnsureThat
{
    public static class EnsureArg
    {
        public static T IsNotNull<T>(T value, string paramName = null) where T : class
        {
            if (value == null)
                throw new ArgumentNullException(paramName, "Value can not be null.");
            return value;
        }

        public static T? IsNotNull<T>(T? value, string paramName = null) where T : struct
        {
            if (!value.HasValue)
                throw new ArgumentNullException(paramName, "Value can not be null.");
            return value;
        }

        public static string IsNotNullOrEmpty(string value, string paramName = null)
        {
            IsNotNull(value, paramName);
            if (value.Length == 0)
                throw new ArgumentException("Empty string is not allowed.", paramName);
            return value;
        }

        public static string IsNotNullOrWhiteSpace(string value, string paramName = null)
        {
            IsNotNull(value, paramName);
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("String must contain more than whitespace.", paramName);
            return value;
        }

        public static T IsNotDefault<T>(T value, string paramName = null) where T : struct
        {
            if (EqualityComparer<T>.Default.Equals(value, default(T)))
                throw new ArgumentException("Value can not be default.", paramName);
            return value;
        }

        public static T IsGt<T>(T value, T limit, string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(limit) <= 0)
                throw new ArgumentOutOfRangeException(paramName, value, $"Value must be greater than {limit}.");
            return value;
        }

        public static T IsGte<T>(T value, T limit, string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(limit) < 0)
                throw new ArgumentOutOfRangeException(paramName, value, $"Value must be greater than or equal to {limit}.");
            return value;
        }

        public static T IsInRange<T>(T value, T min, T max, string paramName = null) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
                throw new ArgumentOutOfRangeException(paramName, value, $"Value must be between {min} and {max}.");
            return value;
        }

        public static bool IsTrue(bool value, string paramName = null)
        {
            if (!value)
                throw new ArgumentException("Expected an expression that evaluates to true.", paramName);
            return value;
        }
    }

    public static class Ensure
    {
        public static Param<T> That<T>(T value, string name = null) => new Param<T>(name, value);
    }

    public readonly struct Param<T>
    {
        public readonly string Name;
        public readonly T Value;

        public Param(string name, T value)
        {
            Name = name;
            Value = value;
        }
    }

    public static class EnsureBoolExtensions
    {
        public static Param<bool> IsTrue(this Param<bool> param)
        {
            EnsureArg.IsTrue(param.Value, param.Name);
            return param;
        }

        public static Param<bool> IsFalse(this Param<bool> param)
        {
            if (param.Value)
                throw new ArgumentException("Expected an expression that evaluates to false.", param.Name);
            return param;
        }
    }
}

namespace EnsureThat.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute { }
}
