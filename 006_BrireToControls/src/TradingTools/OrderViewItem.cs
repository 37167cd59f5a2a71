/*
 * Shows one order as a nine-column list row; time, symbol and side are filled once, the other
 * columns again on each Update call.
 */
using System;
using System.Windows.Forms;

namespace BrireTo.Controls.TradingTools
{
    class OrderViewItem: ListViewItem
    {
        private Order order;

        /// <summary>
        /// Nine empty strings create subitems 0 to 8 before they are indexed.
        /// </summary>
        public OrderViewItem(Order order) : base(new string[] {
            "", "", "", "", "", "", "", "", ""})
        {
            this.order = order;
            SubItems[0].Text = order.DateTime.ToString();
            SubItems[1].Text = order.Instrument.Symbol;
            SubItems[2].Text = order.Side.ToString();
            Update();
        }

        public Order Order { get { return order; } }

        /// <summary>
        /// Rereads the order's changeable fields; call it after the order changes.
        /// </summary>
        public void Update()
        {
            SubItems[3].Text = order.Type.ToString();
            SubItems[4].Text = order.Qty.ToString();
            SubItems[5].Text = order.Price.ToString();
            SubItems[6].Text = order.StopPx.ToString();
            SubItems[7].Text = order.Status.ToString();
            SubItems[8].Text = order.Text;
        }
    }
}
