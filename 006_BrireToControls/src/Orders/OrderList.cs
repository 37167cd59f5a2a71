/*
 * Gives the order grid its cancel and modify actions. The target orders come from the current
 * selection. Each action builds a Command_ with positional arguments and sends it through the
 * provider with id 47. It shows a message box when that provider is disconnected. Automatic
 * invalidation is switched off, and InvalidateOrders is empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Controls.Orders
{
    public class OrderList : BaseOrderList
    {
        protected override bool IsInvalidateEnabled => false;

        public OrderList()
        {
        }

        protected override void CancelOrders()
        {
            // Sends one cancel request per selected order, with the order id as argument 0.
            Array.ForEach(GetSelectedOrders(), order =>
            {
                Command_ command = new Command_(Command.OrderCancelRequest) { [0] = order.OrderId };
                SendCommand(command);
            });
        }

        protected override void ModifyOrder()
        {
            // Single throws unless exactly one order is selected.
            var order = GetSelectedOrders().Single();

            Order ord = new Order
            {
                Instrument = framework?.InstrumentManager.Instruments[order.Symbol],
                Type = order.OrderType,
                Price = order.OrderPrice,
                StopPx = order.OrderStopPrice,
                Qty = order.OrderQty,
                Id = order.OrderId
            };

            using (ModifyOrderForm form = new ModifyOrderForm())
            {
                form.Init(ord);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Arguments are ordered as order id, limit price, stop price, and quantity
                    // cast to double.
                    Command_ command = new Command_(Command.OrderReplaceRequest)
                    {
                        [0] = order.OrderId,
                        [1] = form.LimitPrice,
                        [2] = form.StopPrice,
                        [3] = (double)form.Qty,
                    };
                    SendCommand(command);
                }
            }
        }

        protected override void InvalidateOrders()
        {
        }

        private void SendCommand(Command_ command)
        {
            var provider = (Provider)framework.ProviderManager.GetProvider(47);
            // When the provider is disconnected, the command is not sent or queued. The user only
            // sees the warning.
            if (provider.IsConnected)
                provider.Send(command);
            else
                MessageBox.Show(this, $"{provider.Name} is not connected", "Not Connected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
