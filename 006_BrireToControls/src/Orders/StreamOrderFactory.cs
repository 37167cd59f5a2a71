/*
 * Keeps one StreamOrder per order id. Each incoming StreamOrderInfo is passed to the order with
 * its id, which is created the first time that id appears, and the updated order is returned;
 * Reset forgets all orders.
 */
using System.Collections.Generic;

using BrireTo.Controls.Orders;
using BrireTo.StreamInfo;


namespace Brireto.Controls.Orders
{
    public class StreamOrderFactory
    {
        Dictionary<int, StreamOrder> orders = new Dictionary<int, StreamOrder>();

        public StreamOrder OnStreamOrderInfo(StreamOrderInfo orderInfo)
        {
            StreamOrder o;
            if (!orders.TryGetValue(orderInfo.OrderId,out o)) {
                orders.Add(orderInfo.OrderId, o = new StreamOrder());
            }
            o.OnStreamOrderInfo(orderInfo);
            return o;
        }

        public void Reset()
        {
            orders.Clear();
        }
    }
}
