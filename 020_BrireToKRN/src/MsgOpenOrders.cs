/*
 * Turns a private openOrders message, laid out as [data, channelName], into OpenOrder objects. The
 * data array holds objects whose property names are order txids. Every property across all of
 * those objects becomes one result, in order.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgOpenOrders : MsgPrivate // [ data, channelName ]
    {
        public OpenOrder[] GetOpenOrders()
        {
            // The cast to JObject throws if any element of the data array is not an object.
            return ((JArray)container[0])
                .Cast<JObject>()
                .SelectMany(o => o
                    .Properties()
                    .Select(p =>
                    {
                        // Status, vol and vol_exec are read as nullable, so an update that omits
                        // them yields nulls instead of throwing.
                        var content = p.Value;
                        var result = new OpenOrder
                        {
                            TXID = p.Name,
                            Status = content.Value<string>("status"),
                            Vol = content.Value<decimal?>("vol"),
                            VolExec = content.Value<decimal?>("vol_exec"),
                        };

                        // When descr is absent, Descr stays null and only the top-level fields are
                        // filled.
                        var descr = content.Value<JObject>("descr");
                        if (descr != null)
                        {
                            result.Descr = new OpenOrderDescr
                            {
                                Pair = descr.Value<string>("pair"),
                                Type = descr.Value<string>("type"),
                                OrderType = descr.Value<string>("ordertype"),
                                Price = descr.Value<decimal?>("price"),
                                Order = descr.Value<string>("order"),
                            };
                        }

                        return result;
                    })).ToArray();
        }
    }
}
