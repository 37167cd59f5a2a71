/*
 * Holds an immutable price sample with optional volume and open interest.
 */
namespace BrireTo.Shared.Data.Bars
{
    class BarDataItem
    {
        public BarDataItem(double price, long volume, long openInt)
        {
            Price = price;
            Volume = volume;
            OpenInt = openInt;
        }

        /// <summary>
        /// Missing values default to zero, so BarDataItem(5.0) has Volume 0 and OpenInt 0.
        /// </summary>
        public BarDataItem(double price, long volume) : this(price, volume, 0)
        {
        }

        public BarDataItem(double price) : this(price, 0)
        {
        }

        public double Price { get; private set; }

        public long Volume { get; private set; }

        public long OpenInt { get; private set; }
    }
}
