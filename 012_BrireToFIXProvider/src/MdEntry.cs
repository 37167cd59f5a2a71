/*
 * An immutable market-data entry. Position defaults to -1, so MdTracker computes a negative index
 * for it and applies the entry by price alone.
 */
using System;

namespace BrireTo.FIXProvider
{
    public class MdEntry
    {
        public readonly char Action;
        public readonly char Type;
        public readonly DateTime Time;
        public readonly double Price;
        public readonly int Size;
        public readonly int Position;

        public MdEntry(char action, char type, DateTime time, double price, int size, int position = -1)
        {
            Action = action;
            Type = type;
            Time = time;
            Price = price;
            Size = size;
            Position = position;
        }
    }
}
