namespace BrireTo.IB
{
    /// <summary>
    /// The last bid, ask and trade of one subscribed instrument; tick sizes update them one field
    /// at a time.
    /// </summary>
    internal class MarketDataRecord : InstrumentRecord
    {
        public MarketDataRecord(Instrument instrument) : base(instrument) { }

        public double Bid { get; set; }
        public int BidSize { get; set; }
        public double Ask { get; set; }
        public int AskSize { get; set; }
        public double Last { get; set; }
        public int LastSize { get; set; }
    }
}
