/*
 * Tracks fills for one order by its txid, starting from the order's existing average price and
 * filled quantity, with the remaining quantity set to Qty minus CumQty.
 */
using BrireTo.Providers;

namespace BrireTo.KRN
{
    class OrderTracker : OrderRecord
    {
        public OrderTracker(Order order, string txid)
            : base(order)
        {
            TXID = txid;
            AvgPx = (decimal)order.AvgPx;
            CumQty = order.CumQty;
            LeavesQty = order.Qty - CumQty;
            tradeIDs = new System.Collections.Generic.HashSet<string>();
        }

        public string TXID { get; private set; }
        public decimal AvgPx { get; private set; }
        public decimal CumQty { get; private set; }
        public decimal LeavesQty { get; private set; }
        public decimal LastPx { get; private set; }
        public decimal LastQty { get; private set; }

        private System.Collections.Generic.ISet<string> tradeIDs;

        public bool Add(OwnTrade trade)
        {
            // Trade ids are remembered, so a repeated trade is ignored and Add returns false; each
            // new trade updates the volume-weighted average.
            if (tradeIDs.Add(trade.TradeID))
            {
                LastPx = trade.Price.Value;
                LastQty = trade.Vol.Value;
                // Example: AvgPx 10 over CumQty 2, then a trade of 3 at 20 gives (20 + 60) / 5 =
                // 16; CumQty becomes 5 and LeavesQty drops by 3.
                AvgPx = (AvgPx * CumQty + LastPx * LastQty) / (CumQty + LastQty);
                CumQty += LastQty;
                LeavesQty -= LastQty;
                return true;
            }
            return false;
        }
    }
}
