namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Describes supported order types.
    /// </summary>
    class OrderType
    {
        /// <summary>
        /// 	Types: Buy|Sell Usage: Market orders are orders that are to be executed immediately at the current market price. 
        /// Market orders generally will execute faster than any other order type. 
        /// The disadvantage is that the execution price is not guaranteed; it will generally be close to current bid/asked price.
        /// </summary>
        public const string MARKET = "MKT";

        /// <summary>
        /// These codes are sent as the order type text, so values must match the server's spelling
        /// exactly, including the space in TRAIL LIMIT.
        /// </summary>
        public const string MARKET_CLOSE = "MKTCLS";

        public const string LIMIT = "LMT";

        public const string LIMIT_CLOSE = "LMTCLS";

        public const string MARKET_TO_LIMIT = "MTL";

        public const string PEG_MARKET = "PEGMKT";

        public const string STOP = "STP";

        public const string STOP_LIMIT = "STPLMT";

        public const string TRAIL = "TRAIL";

        public const string TRAIL_LIMIT = "TRAIL LIMIT";

        public const string RELATIVE = "REL";

        public const string VWAP = "VWAP";

        public const string VOL = "VOL";

        public const string NONE = "NONE";
    }
}
