/*
 * Ties one book entry to its side's shared price list; Price is the entry's key in that list and
 * is reassigned when the entry moves to another level.
 */
using System.Collections.Generic;

namespace BrireTo.ID
{
    internal class OrderBookItem
    {
        public OrderBookItem(SortedList<double, int> list, Level2Side side, double price)
        {
            List = list;
            Side = side;
            Price = price;
        }

        public SortedList<double, int> List { get; private set; }

        public Level2Side Side { get; private set; }

        public double Price { get; set; }
    }
}
