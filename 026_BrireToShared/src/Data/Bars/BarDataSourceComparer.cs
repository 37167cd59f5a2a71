/*
 * Orders bar data sources by the name of their bar type, then by bar size within the same type.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.Shared.Data.Bars
{
    class BarDataSourceComparer : IComparer<BarDataSource>
    {
        #region IComparer<BarDataSource> Members

        public int Compare(BarDataSource x, BarDataSource y)
        {
            if (x.BarType == y.BarType)
            {
                return x.BarSize.CompareTo(y.BarSize);
            }
            else
            {
                // Types are compared by their string names, not by their numeric values.
                return string.Compare(x.BarType.ToString(), y.BarType.ToString());
            }
        }

        #endregion
    }
}
