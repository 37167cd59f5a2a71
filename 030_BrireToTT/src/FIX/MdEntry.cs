/*
 * Immutable value for one buffered market data item. MdTracker.Add stores its price already
 * multiplied, EndUpdate dispatches on Type, and ProcessEntry dispatches on Action.
 */
using System;

namespace BrireTo.TT.FIX
{
    struct MdEntry
    {
        public readonly char Action;
        public readonly char Type;
        public readonly DateTime Time;
        public readonly int Position;
        public readonly double Price;
        public readonly int Size;

        public MdEntry(char action, char type, DateTime time, int position, double price, int size)
        {
            Action = action;
            Type = type;
            Time = time;
            Position = position;
            Price = price;
            Size = size;
        }
    }
}
