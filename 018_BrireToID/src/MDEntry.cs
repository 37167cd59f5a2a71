/*
 * Holds one market-data entry in read-only form; the first constructor serves incremental updates,
 * keyed by an ID with an update action and optional type, price and size, while the second serves
 * full-refresh entries, which have no ID or action but carry a quote condition.
 */
using System;

namespace BrireTo.ID
{
    internal class MDEntry
    {
        public MDEntry(string id, char? type, char action, double? price, int? size)
        {
            ID = id;
            Type = type;
            Action = action;
            Price = price;
            Size = size;
            Condition = null;
        }

        public MDEntry(char type, double price, int size, string condition)
        {
            ID = null;
            Type = type;
            Action = default;
            Price = price;
            Size = size;
            Condition = condition;
        }

        public string ID { get; private set; }

        public char? Type { get; private set; }

        public char Action { get; private set; }

        public double? Price { get; private set; }

        public int? Size { get; private set; }

        public string Condition { get; private set; }

        public override string ToString()
        {
            // A null ID, type, price, size or condition formats as empty text.
            return string.Format("id={0} type={1} action={2} price={3} size={4} condition={5}", ID, Type, Action, Price, Size, Condition);
        }
    }
}
