/*
 * Tracks fills against one order. It starts from the order's own average price and filled
 * quantity, then folds in each trade push once per trade_id, keeping the average price, filled and
 * remaining quantities, and last fill current.
 */
using System;
using System.Collections.Generic;
using BrireTo.Providers;

namespace BrireTo.LVX
{
    internal class OrderRecord : BrireTo.Providers.OrderRecord
    {
        private ISet<string> tradeIds;

        public OrderRecord(Order order, Guid guid)
            : base(order)
        {
            this.tradeIds = new HashSet<string>();

            this.Guid = guid;

            this.AvgPx = (decimal)order.AvgPx;

            this.CumQty = order.CumQty;

            // LeavesQty starts at the order quantity less whatever CumQty is already filled.
            this.LeavesQty = order.Qty - this.CumQty;
        }

        public Guid Guid { get; }

        public decimal AvgPx { get; private set; }

        public decimal CumQty { get; private set; }

        public decimal LeavesQty { get; private set; }

        public decimal LastPx { get; private set; }

        public decimal LastQty { get; private set; }

        /// <summary>
        /// Returns false and changes nothing for a repeated trade_id; qty and unit_price must be
        /// non-null because .Value is read. Example: AvgPx 10 over CumQty 2, then a trade of 4 at
        /// 13 gives (20 + 52) / 6 = 12, CumQty 6, and LeavesQty lower by 4.
        /// </summary>
        public bool Add(tradePushObj trade)
        {
            if (this.tradeIds.Add(trade.trade_id))
            {
                this.LastPx = trade.unit_price.Value;

                this.LastQty = trade.qty.Value;

                this.AvgPx = (this.AvgPx * this.CumQty + this.LastPx * this.LastQty) / (this.CumQty + this.LastQty);

                this.CumQty += this.LastQty;

                this.LeavesQty -= this.LastQty;

                return true;
            }

            return false;
        }
    }
}
