/*
 * Orders decimal prices for sorted books. Ascending uses the default comparison, while descending
 * swaps the arguments so that higher prices sort first.
 */
using System;
using System.Collections.Generic;
using BrireTo.Providers;

namespace BrireTo.KRN
{
    class PriceComparer : IComparer<decimal>
    {
        PriceSortOrder priceSortOrder;

        public PriceComparer(PriceSortOrder priceSortOrder)
        {
            this.priceSortOrder = priceSortOrder;
        }

        public int Compare(decimal x, decimal y)
        {
            switch (priceSortOrder)
            {
                case PriceSortOrder.Ascending:
                    return Comparer<decimal>.Default.Compare(x, y);
                case PriceSortOrder.Descending:
                    return Comparer<decimal>.Default.Compare(y, x);
                // Any other sort order value throws on the first comparison, not at construction.
                default:
                    throw new ArgumentException(string.Format("Unknown price sort order - {0}", priceSortOrder));
            }
        }
    }
}
