/*
 * Tracks one order's BLPAPI correlation ID, reference and route identifiers, and running fill
 * totals. AddFill folds each new fill into a quantity-weighted average price, a cumulative
 * quantity and a remaining quantity.
 */
using System.Collections.Generic;
using Bloomberglp.Blpapi;
using BrireTo.BBG.API;

namespace BrireTo.BBG
{
    class OrderRecord : BrireTo.Providers.OrderRecord
    {
        #region Private Instance Members

        /// <summary>
        /// IDs of fills already applied, so a repeated fill is not counted twice.
        /// </summary>
        ISet<int> fillIDs;

        #endregion

        #region Construction

        public OrderRecord(Order order, CorrelationID correlationID, string ordRefID) : base(order)
        {
            CorrelationID = correlationID;
            OrdRefID = ordRefID;

            Sequence = null;
            RouteID = null;
            MissingRouteMessages = new List<OrderRouteFields>();
            AvgPx = 0;
            CumQty = 0;
            // Starts at the order quantity, with any fraction truncated by the int cast, and falls
            // with each accepted fill.
            LeavesQty = (int)order.Qty;

            fillIDs = new HashSet<int>();
        }

        #endregion

        #region Public Properties

        public CorrelationID CorrelationID { get; private set; }

        public string OrdRefID { get; private set; }

        public int? Sequence { get; set; }

        public int? RouteID { get; set; }

        public List<OrderRouteFields> MissingRouteMessages { get; private set; }

        #endregion

        #region Public Partial Properties

        public double AvgPx { get; private set; }

        public int CumQty { get; private set; }

        public int LeavesQty { get; private set; }

        #endregion

        #region Public Partial Methods

        public bool AddFill(int fillID, double lastPx, int lastQty)
        {
            // Fills with a nonpositive price or quantity are rejected before fillIDs.Add runs, so
            // their IDs are not remembered. A repeated ID returns false.
            if (lastPx > 0 && lastQty > 0 && fillIDs.Add(fillID))
            {
                // Example: with AvgPx 10 and CumQty 100, a fill of 50 at 13 gives (1000 + 650) /
                // 150 = 11.
                AvgPx = ((AvgPx * CumQty) + (lastPx * lastQty)) / (CumQty + lastQty);
                CumQty += lastQty;
                LeavesQty -= lastQty;
                return true;
            }
            return false;
        }

        #endregion
    }
}
