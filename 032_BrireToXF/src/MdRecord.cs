/*
 * Market-data record that ties an instrument to its update type and depth and gives each record
 * its own MdTracker, so every record keeps a separate book.
 */
namespace BrireTo.XF
{
    using Providers;

    internal class MdRecord : MarketDataRecord
    {
        public int UpdateType { get; }

        public int MarketDepth { get; }

        public MdTracker Tracker { get; }

        public MdRecord(Instrument instrument, int updateType, int marketDepth) : base(instrument)
        {
            this.UpdateType = updateType;
            this.MarketDepth = marketDepth;
            this.Tracker = new MdTracker();
        }
    }
}
