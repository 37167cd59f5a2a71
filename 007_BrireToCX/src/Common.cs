/*
 * Names the QuickFIX/n values for a market data entry's type and update action as const chars, so
 * the trackers can use them as switch case labels.
 */
namespace BrireTo.CX
{
    /// <summary>
    /// The FIX values the market data trackers read, under their names.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// Only bid, offer and trade are named; other entry types have no name here.
        /// </summary>
        public static class MDEntryType
        {
            public const char Bid = QuickFix.Fields.MDEntryType.BID;
            public const char Offer = QuickFix.Fields.MDEntryType.OFFER;
            public const char Trade = QuickFix.Fields.MDEntryType.TRADE;
        }

        public static class MDUpdateAction
        {
            public const char New = QuickFix.Fields.MDUpdateAction.NEW;
            public const char Change = QuickFix.Fields.MDUpdateAction.CHANGE;
            public const char Delete = QuickFix.Fields.MDUpdateAction.DELETE;
        }
    }
}
