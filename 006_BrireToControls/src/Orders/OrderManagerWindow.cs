using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BrireTo.Controls.Orders
{
    /// <summary>
    /// The framework's orders, one row each (id, time, provider, symbol, side, type, qty, price,
    /// stop, status, filled, average price, text). Order events arrive through the framework's
    /// queue and are shown on UpdateGUI; working orders can be cancelled from here.
    /// </summary>
    public class OrderManagerWindow : FrameworkControl
    {
        private readonly ListView listView;
        private readonly Dictionary<Order, ListViewItem> rows = new Dictionary<Order, ListViewItem>();
        private PermanentQueue<Event> queue;

        public OrderManagerWindow()
        {
            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            foreach (var column in new[] { "Id", "DateTime", "Provider", "Symbol", "Side", "Type", "Qty", "Price", "StopPx", "Status", "CumQty", "AvgPx", "Text" })
                listView.Columns.Add(column, column == "Text" ? 200 : 70);
            var menu = new ContextMenuStrip();
            var cancel = new ToolStripMenuItem("Cancel", null, (s, e) => CancelSelected());
            menu.Items.Add(cancel);
            menu.Opening += (s, e) => { var order = SelectedOrder; e.Cancel = order == null; cancel.Enabled = order != null && !order.IsDone; };
            listView.ContextMenuStrip = menu;
            Controls.Add(listView);
        }

        public Order SelectedOrder => listView.SelectedItems.Count == 0 ? null : (Order)listView.SelectedItems[0].Tag;

        /// <summary>
        /// Shows the orders the framework holds, then reads the queue's order events (commands,
        /// reports, updates) on each UpdateGUI.
        /// </summary>
        public void Init(PermanentQueue<Event> queue)
        {
            if (framework == null)
                Init(null, null);
            this.queue = queue;
            queue.AddReader(this);
            foreach (var order in framework.OrderManager.Orders)
                Show(order);
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            queue?.RemoveReader(this);
        }

        public void UpdateGUI()
        {
            if (queue == null || (framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                return;
            var events = queue.DequeueAll(this);
            if (events.Length == 0)
                return;
            listView.BeginUpdate();
            foreach (var e in events)
            {
                var order = (e as ExecutionMessage)?.Order;
                if (order != null)
                    Show(order);
            }
            listView.EndUpdate();
        }

        /// <summary>
        /// Asks the order's provider to cancel it; the row changes when the provider reports it.
        /// </summary>
        public void Cancel(Order order)
        {
            if (order.IsDone)
                return;
            framework.OrderManager.Cancel(order);
        }

        private void CancelSelected()
        {
            var order = SelectedOrder;
            if (order != null)
                Cancel(order);
        }

        private void Show(Order order)
        {
            var texts = new[]
            {
                order.Id.ToString(), order.DateTime.ToString(), order.Provider?.Name ?? order.ProviderId.ToString(), order.Instrument?.Symbol,
                order.Side.ToString(), order.Type.ToString(), order.Qty.ToString("G29"), order.Price.ToString(), order.StopPx.ToString(),
                order.Status.ToString(), order.CumQty.ToString("G29"), order.AvgPx.ToString(), order.Text
            };
            if (rows.TryGetValue(order, out ListViewItem item))
            {
                for (int i = 0; i < texts.Length; i++)
                    item.SubItems[i].Text = texts[i];
            }
            else
            {
                rows[order] = item = new ListViewItem(texts) { Tag = order };
                listView.Items.Add(item);
            }
        }
    }
}
