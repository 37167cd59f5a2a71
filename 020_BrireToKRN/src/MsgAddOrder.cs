/*
 * Builds the outgoing addOrder request from an AddOrder, adding its token, request id, order type,
 * type, pair and volume as keys.
 */
using System;
using System.Globalization;

namespace BrireTo.KRN
{
    class MsgAddOrder : OrderMessageBase
    {
        public MsgAddOrder(AddOrder order)
            : base("addOrder", order.Token)
        {
            Add("reqid", order.ReqId);
            Add("ordertype", order.OrderType);
            Add("type", order.Type);
            Add("pair", order.Pair);

            // Price is left out entirely when null; decimals use invariant culture, so the
            // separator is always a dot.
            if (order.Price != null)
                Add("price", order.Price.Value.ToString(NumberFormatInfo.InvariantInfo));

            Add("volume", order.Volume.ToString(NumberFormatInfo.InvariantInfo));
        }
    }
}
