/*
 * Reads trade updates, [channelID, data, channelName, pair], where data is an array of trades,
 * each holding price, volume, time and side by position.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgTrade : MsgPublic //    // [ channelID, data, channelName, pair ]
    {
        public Trade[] GetTrades()
        {
            return ((JArray)container[1])
                .Select(p => new Trade
                {
                    Price = p.Value<decimal>(0),
                    Volume = p.Value<decimal>(1),
                    Time = p.Value<decimal>(2),
                    Side = p.Value<string>(3),
                }).ToArray();
        }
    }
}
