/*
 * Collects the literal strings used as message field names (FieldName) and as expected field
 * values (FieldValue, grouped by the field they belong to). C# string equality against these is
 * ordinal and case sensitive, so "openOrders" and "openorders" do not match. Since the class is
 * internal, every use of these constants lies within this assembly.
 */
namespace BrireTo.KRN
{
    internal static class MessageConstants
    {
        /// <summary>
        /// Vol ("vol") and Volume ("volume") are separate keys, as are TXID ("txid") and OrderTXID
        /// ("ordertxid"); swapping them reads a different field.
        /// </summary>
        public static class FieldName
        {
            public const string Event = "event";
            public const string Status = "status";
            public const string Version = "version";
            public const string Pair = "pair";
            public const string Subscription = "subscription";
            public const string Name = "name";
            public const string Depth = "depth";
            public const string ChannelName = "channelName";
            public const string ErrorMessage = "errorMessage";
            public const string Token = "token";
            public const string ReqId = "reqid";
            public const string OrderType = "ordertype";
            public const string Type = "type";
            public const string Price = "price";
            public const string Volume = "volume";
            public const string Descr = "descr";
            public const string Vol = "vol";
            public const string VolExec = "vol_exec";
            public const string Order = "order";
            public const string TXID = "txid";
            public const string OrderTXID = "ordertxid";
        }

        public static class FieldValue
        {
            /// <summary>
            /// One pair serves both add and cancel statuses; "error" is also
            /// SubscriptionStatus.Error, so the value alone does not tell which status it came
            /// from.
            /// </summary>
            public static class AddCancelOrderStatus
            {
                public const string OK = "ok";
                public const string Error = "error";
            }
            /// <summary>
            /// Four distinct values where "as" and "a" share a first letter, so matching must
            /// compare whole strings rather than prefixes.
            /// </summary>
            public static class BookEntryType
            {
                public const string AS = "as";
                public const string BS = "bs";
                public const string A = "a";
                public const string B = "b";
            }
            /// <summary>
            /// Channel names equal the subscription names except for the book:
            /// SubscriptionName.Book is "book", while the channels are "book-10" and "book-25",
            /// whose suffixes match the Depth values 10 and 25.
            /// </summary>
            public static class ChannelName
            {
                public const string Spread = "spread";
                public const string Trade = "trade";
                public const string Book10 = "book-10";
                public const string Book25 = "book-25";
                public const string OpenOrders = "openOrders";
                public const string OwnTrades = "ownTrades";
            }
            /// <summary>
            /// Status events differ from their base names only by the "Status" suffix, e.g.
            /// "addOrder" versus "addOrderStatus", so only exact matching keeps them apart.
            /// </summary>
            public static class Event
            {
                public const string SystemStatus = "systemStatus";
                public const string SubscriptionStatus = "subscriptionStatus";
                public const string Heartbeat = "heartbeat";
                public const string Subscribe = "subscribe";
                public const string Unsubscribe = "unsubscribe";
                public const string AddOrder = "addOrder";
                public const string CancelOrder = "cancelOrder";
                public const string AddOrderStatus = "addOrderStatus";
                public const string CancelOrderStatus = "cancelOrderStatus";
            }
            public static class OpenOrderStatus
            {
                public const string Pending = "pending";
                public const string Open = "open";
                public const string Canceled = "canceled";
                public const string Closed = "closed";
            }
            public static class OrderType
            {
                public const string Market = "market";
                public const string Limit = "limit";
            }
            public static class SubscriptionName
            {
                public const string Spread = "spread";
                public const string Trade = "trade";
                public const string Book = "book";
                public const string OpenOrders = "openOrders";
                public const string OwnTrades = "ownTrades";
            }
            public static class SubscriptionStatus
            {
                public const string Subscribed = "subscribed";
                public const string Unsubscribed = "unsubscribed";
                public const string Error = "error";
            }
            public static class Type
            {
                public const string Buy = "buy";
                public const string Sell = "sell";
            }
        }
    }
}
