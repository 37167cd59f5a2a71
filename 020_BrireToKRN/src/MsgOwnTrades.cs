/*
 * Turns an ownTrades message, laid out as [data, channelName], into OwnTrade objects. There is one
 * object per property across all objects in the data array, keyed by trade id.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgOwnTrades : MsgPrivate // [ data, channelName ]
    {
        public OwnTrade[] GetOwnTrades()
        {
            return ((JArray)container[0])
                .Cast<JObject>()
                .SelectMany(o => o
                    .Properties()
                    .Select(p =>
                    {
                        var content = p.Value;
                        // Order txid, price and volume may come out null here; OrderTracker.Add
                        // later reads Price.Value and Vol.Value and throws on a null.
                        var result = new OwnTrade
                        {
                            TradeID = p.Name,

                            OrderTXID = content.Value<string>("ordertxid"),
                            Price = content.Value<decimal?>("price"),
                            Vol = content.Value<decimal?>("vol"),
                        };

                        return result;
                    })).ToArray();
        }
    }
}
