using System;

namespace BrireTo.Data
{
    /// <summary>
    /// Codes of the stored data types (the event type ids of the objects a series holds).
    /// </summary>
    public static class DataType
    {
        public const byte Tick = EventTypeId.Tick;
        public const byte Bid = EventTypeId.Bid;
        public const byte Ask = EventTypeId.Ask;
        public const byte Trade = EventTypeId.Trade;
        public const byte Quote = EventTypeId.Quote;
        public const byte Bar = EventTypeId.Bar;
        public const byte Level2 = EventTypeId.Level2;
        public const byte Level2Snapshot = EventTypeId.Level2Snapshot;
        public const byte Level2Update = EventTypeId.Level2Update;
        public const byte Fundamental = EventTypeId.Fundamental;
        public const byte News = EventTypeId.News;

        /// <summary>
        /// The name a series of that type carries after the symbol: Trade, Quote, Bar, ...
        /// </summary>
        public static string GetName(byte dataType)
        {
            switch (dataType)
            {
                case Tick: return "Tick";
                case Bid: return "Bid";
                case Ask: return "Ask";
                case Trade: return "Trade";
                case Quote: return "Quote";
                case Bar: return "Bar";
                case Level2: return "Level2";
                case Level2Snapshot: return "Level2Snapshot";
                case Level2Update: return "Level2Update";
                case Fundamental: return "Fundamental";
                case News: return "News";
                default: return "DataType" + dataType;
            }
        }
    }
}
