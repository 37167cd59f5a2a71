/*
 * Reads a spread update, [channelID, data, channelName, pair], where data is an array holding bid,
 * ask, timestamp, bid volume and ask volume, in that order.
 */
namespace BrireTo.KRN
{
    class MsgSpread : MsgPublic //    // [ channelID, data, channelName, pair ]
    {
        public Spread GetSpread()
        {
            var obj = container[1];
            return new Spread
            {
                Bid = obj.Value<decimal>(0),
                Ask = obj.Value<decimal>(1),
                Timestamp = obj.Value<decimal>(2),
                BidVolume = obj.Value<decimal>(3),
                AskVolume = obj.Value<decimal>(4),
            };
        }
    }
}
