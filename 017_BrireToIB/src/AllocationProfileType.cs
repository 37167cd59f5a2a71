/*
 * Represents an allocation profile kind as a small wrapper around an integer code, one of three
 * constants. Instances are compared and hashed by that code, so two separately built objects with
 * the same code count as equal. The code is mapped to a display name in ToString.
 */
using System;

namespace BrireTo.IB
{
    class AllocationProfileType
    {
        public const int Percentages = 1;
        public const int Ratios = 2;
        public const int Shares = 3;

        int type;

        public AllocationProfileType(int type)
        {
            this.type = type;
        }

        public int Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// A new array of three new instances is built on every read, so callers may change it
        /// without affecting other callers.
        /// </summary>
        public static AllocationProfileType[] Values
        {
            get
            {
                return new AllocationProfileType[] {
                    new AllocationProfileType(Percentages),
                    new AllocationProfileType(Ratios),
                    new AllocationProfileType(Shares)
                };
            }
        }

        /// <summary>
        /// Only the three constant codes have names. Any other code passed to the constructor is
        /// accepted there but makes this method throw ArgumentException.
        /// </summary>
        public override string ToString()
        {
            switch (type)
            {
                case Percentages:
                    return "Percentages";
                case Ratios:
                    return "Ratios";
                case Shares:
                    return "Shares";
                default:
                    throw (new ArgumentException(string.Format("Unknown allocation profile type - {0}", type)));
            }
        }

        public override int GetHashCode()
        {
            return type.GetHashCode();
        }

        /// <summary>
        /// Equality goes by the stored code. For any other object, including null, the object's
        /// reference equality applies, so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is AllocationProfileType)
            {
                return ((AllocationProfileType)obj).type == this.type;
            }
            else
            {
                return base.Equals(obj);
            }
        }

    }
}
