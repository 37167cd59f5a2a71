using System.Collections.Specialized;

using BrireTo.StreamInfo;

namespace BrireTo.Controls.Orders
{
    /// <summary>
    /// Holds the latest state of one streamed order. Each incoming StreamOrderInfo overwrites every
    /// copied field and records its message under its MessageId.
    /// </summary>
    public class StreamOrder : StreamOrderInfo
    {
        public StreamOrder()
        {
            this.Messages = new OrderedDictionary();
        }

        public OrderedDictionary Messages { get; }

        public void OnStreamOrderInfo(StreamOrderInfo orderInfo)
        {
            AccountName = orderInfo.AccountName;
            AvgPx = orderInfo.AvgPx;
            ClientId = orderInfo.ClientId;
            ClientName = orderInfo.ClientName;
            Commission = orderInfo.Commission;
            DateTime = orderInfo.DateTime;
            OrderCumQty = orderInfo.OrderCumQty;
            OrderId = orderInfo.OrderId;
            OrderLeavesQty = orderInfo.OrderLeavesQty;
            OrderPrice = orderInfo.OrderPrice;
            OrderQty = orderInfo.OrderQty;
            OrderSide = orderInfo.OrderSide;
            OrderStatus = orderInfo.OrderStatus;
            OrderStopPrice = orderInfo.OrderStopPrice;
            OrderType = orderInfo.OrderType;
            PriceFormat = orderInfo.PriceFormat;
            Symbol = orderInfo.Symbol;
            Text = orderInfo.Text;

            // The object cast selects OrderedDictionary's key indexer, not its positional one. A
            // new MessageId is appended, and a repeated one replaces its message in place.
            Messages[(object)orderInfo.MessageId] = orderInfo.Message;
        }
    }
}
