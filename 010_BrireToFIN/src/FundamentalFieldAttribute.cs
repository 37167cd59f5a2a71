using System;

namespace BrireTo.FIN
{
    /// <summary>
    /// Fields only, at most once each, so every marked field has one index.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    class FundamentalFieldAttribute : Attribute
    {
        public FundamentalFieldAttribute(int index)
        {
            Index = index;
        }

        /// <summary>
        /// Any int is accepted unchecked, including negatives or duplicates.
        /// </summary>
        public int Index { get; private set; }
    }
}
