/*
 * Holds one market-data entry: its key, update action, entry type, price, size and ticker type.
 * Setters are private, so the values stay fixed after construction.
 */
namespace BrireTo.CX
{
    class Entry
    {
        public Entry(string key, char action, char type, double price, int size, char tickerType)
        {
            Key = key;
            Action = action;
            Type = type;
            Price = price;
            Size = size;
            TickerType = tickerType;
        }

        public string Key { get; private set; }
        public char Action { get; private set; }
        public char Type { get; private set; }
        public double Price { get; private set; }
        public int Size { get; private set; }
        public char TickerType { get; private set; }
    }
}
