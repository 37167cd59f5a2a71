/*
 * Tracks one order's fill state. A new record starts with no fills and the whole order quantity
 * open, and AddFill updates the running average price and quantities.
 */
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
    internal class OrderRecord
    {
        public OrderRecord(int orderId, Contract contract, Order order)
        {
            this.OrderId = orderId;
            this.Contract = contract;
            this.Order = order;

            this.AvgPx = 0;
            this.CumQty = decimal.Zero;
            this.LeavesQty = order.Qty;
        }

        public int OrderId { get; private set; }
        public Contract Contract { get; private set; }
        public Order Order { get; private set; }

        public double AvgPx { get; set; }
        public decimal CumQty { get; set; }
        public decimal LeavesQty { get; set; }

        /// <summary>
        /// Computes a quantity-weighted average in decimal. Example: a first fill of 100 at 10
        /// gives 10, then 50 at 11 gives (10×100 + 11×50) / 150 ≈ 10.33.
        /// </summary>
        public void AddFill(double lastPx, decimal lastQty)
        {
            this.AvgPx = (double)(((decimal)this.AvgPx * this.CumQty + (decimal)lastPx * lastQty) / (this.CumQty + lastQty));
            this.CumQty += lastQty;
            this.LeavesQty -= lastQty;
        }
    }
}
