/*
 * Immutable record of one queued market-data entry, holding an action code, an entry-type code, a
 * time, a level position, a price and a size, kept by MdTracker.Add until EndUpdate applies it.
 */
namespace BrireTo.XF
{
    using System;

    internal struct MdEntry
    {
        public readonly char Action;
        public readonly char Type;
        public readonly DateTime Time;
        /// <summary>
        /// MdTracker treats this as one-based and subtracts one before using it as a book key.
        /// </summary>
        public readonly int Position;
        public readonly double Price;
        public readonly int Size;

        public MdEntry(char action, char type, DateTime time, int position, double price, int size)
        {
            this.Action = action;
            this.Type = type;
            this.Time = time;
            this.Position = position;
            this.Price = price;
            this.Size = size;
        }
    }
}
