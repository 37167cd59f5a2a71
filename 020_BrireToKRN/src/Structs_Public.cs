/*
 * Field-only value types for asset pairs, book entries, spreads, subscriptions, trades and a
 * socket token; they have no behavior, so unset fields hold zero or null.
 */
namespace BrireTo.KRN
{
    internal struct AssetPair
    {
        public string wsname;
        public int pair_decimals;
        public string quote;
    }

    internal struct BookEntry
    {
        public decimal Price;
        public decimal Volume;
        public decimal Timestamp;
    }

    internal struct Spread
    {
        public decimal Bid;
        public decimal Ask;
        public decimal Timestamp;
        public decimal BidVolume;
        public decimal AskVolume;
    }

    internal struct Subscription
    {
        public string Name;
        public string Token;
        /// <summary>
        /// An unset Depth is null rather than 0.
        /// </summary>
        public int? Depth;
    }

    internal struct Trade
    {
        public decimal Price;
        public decimal Volume;
        public decimal Time;
        public string Side;
    }

    internal struct WebSocketsToken
    {
        public string token;
        public int expires;
    }
}
