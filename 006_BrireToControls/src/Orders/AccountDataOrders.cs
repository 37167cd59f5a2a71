/*
 * Shows an account's orders on two tabs, one list for open orders and one for finished orders, fed
 * by order events from the framework's dispatcher. OnInit gives the framework to both lists, hooks
 * three dispatcher events and asks the provider for every order; a provider reconnect repeats that
 * request. Each incoming order info is converted by the factory and routed by its status into the
 * active list or the history list. The history tab's Request button re-queries orders for its
 * From/To range, and OnClosing unsubscribes and unhooks the events.
 */
namespace BrireTo.Controls.Orders
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;
    using Brireto.Controls.Orders;

    public partial class AccountDataOrders : FrameworkControl
    {
        /// <summary>
        /// Created once in the constructor and used for every order info this control receives.
        /// </summary>
        private readonly StreamOrderFactory streamOrderFactory;

        public AccountDataOrders()
        {
            this.InitializeComponent();
            // The history range defaults to yesterday through today; RequestOrderHistory later
            // stretches the To date to the end of its day.
            this.beiFrom.EditValue = DateTime.Today.AddDays(-1);
            this.beiTo.EditValue = DateTime.Today;

            streamOrderFactory = new StreamOrderFactory();
        }

        #region FrameworkControl overrides

        protected override void OnInit()
        {
            // The two lists differ only in this flag: true for the active-orders list, false for
            // the history list.
            ctrOrdersActive.Init(framework, true);
            ctrOrdersHistory.Init(framework, false);

            // Handlers are hooked before RequestAllOrders below, so replies to that request reach
            // this control.
            framework.EventManager.Dispatcher.StreamOrderInfoList += Dispatcher_StreamOrderInfoList;
            framework.EventManager.Dispatcher.StreamOrderInfo += Dispatcher_StreamOrderInfo;
            framework.EventManager.Dispatcher.ProviderConnected += Dispatcher_ProviderConnected;

            // Does nothing if the provider is not connected; the ProviderConnected handler then
            // makes the request once it connects.
            RequestAllOrders();
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            // The unsubscribe goes out before the handlers are removed; with a disconnected
            // provider a warning box is shown instead.
            SendSubscription(isUnsubscribe: true);

            // Each handler added in OnInit is removed here, so the dispatcher stops calling into
            // this control after it closes.
            framework.EventManager.Dispatcher.StreamOrderInfoList -= Dispatcher_StreamOrderInfoList;
            framework.EventManager.Dispatcher.StreamOrderInfo -= Dispatcher_StreamOrderInfo;
            framework.EventManager.Dispatcher.ProviderConnected -= Dispatcher_ProviderConnected;

        }

        #endregion FrameworkControl overrides

        #region Event handler

        private void tsbRequest_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RequestOrderHistory();
        }

        private void tsbExportActive_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ctrOrdersActive.Export();
        }

        private void tsbExportHistory_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ctrOrdersHistory.Export();
        }

        private void Dispatcher_StreamOrderInfoList(object sender, BrireTo.StreamInfo.StreamOrderInfoList list)
        {
            // Dispatcher events can arrive on another thread, so the handler re-runs itself on the
            // UI thread; Invoke blocks until that run finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    this.Dispatcher_StreamOrderInfoList(sender, list);
                }));
            }
            else
            {
                // Refresh is paused on both lists for the whole batch, since any order in it may
                // land in either list, and resumed after the loop.
                ctrOrdersActive.StopRefresh();
                ctrOrdersHistory.StopRefresh();

                foreach (var info in list.OrderInfo)
                {
                    this.OnOrderInfo(info);
                }

                ctrOrdersActive.ResumeRefresh();
                ctrOrdersHistory.ResumeRefresh();
            }
        }

        private void Dispatcher_StreamOrderInfo(object sender, BrireTo.StreamInfo.StreamOrderInfo info)
        {
            // Same UI-thread hop as the list handler, for a single order and without pausing
            // refresh.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    this.Dispatcher_StreamOrderInfo(sender, info);
                }));
            }
            else
            {
                this.OnOrderInfo(info);
            }
        }

        private void Dispatcher_ProviderConnected(object sender, ProviderEventArgs args)
        {
            // After a reconnect the active list is cleared and refilled, and the subscription is
            // sent again.
            RequestAllOrders();
        }

        #endregion Event handler

        #region Order store handling

        private void OnReset()
        {
            // Only the active list is cleared; history rows stay until RequestOrderHistory clears
            // them.
            ctrOrdersActive.RemoveAllOrders();
        }

        /// <summary>
        /// Statuses not named in either group fall through the switch and the order is dropped.
        /// </summary>
        private void OnOrderInfo(BrireTo.StreamInfo.StreamOrderInfo info)
        {
            // Convert to the internal representation
            var order = this.streamOrderFactory.OnStreamOrderInfo(info);

            // Look what to do with this order
            switch (order.OrderStatus)
            {
                case OrderStatus.ApplicationAssigned:
                case OrderStatus.Assigning:
                case OrderStatus.Pending:
                case OrderStatus.Sent:
                case OrderStatus.OnHold:
                case OrderStatus.OpenPending:
                case OrderStatus.PartialExecution:
                    ctrOrdersActive.UpdateOrder(order);
                    break;

                // These statuses take the order out of the active list and put it in the history
                // list.
                case OrderStatus.PartialAndCancelled:
                case OrderStatus.Executed:
                case OrderStatus.Cancelled:
                case OrderStatus.Rejected:
                case OrderStatus.ClosePending:
                    ctrOrdersActive.RemoveOrder(order);
                    ctrOrdersHistory.UpdateOrder(order);
                    break;
            }
        }

        /// <summary>
        /// Unlike RequestOrderHistory, a disconnected provider here is skipped silently with no
        /// message.
        /// </summary>
        private void RequestAllOrders()
        {
            // Find the first order provider
            var provider = (Provider)framework.ProviderManager.GetProvider(47);

            // If it is connected
            if (provider.IsConnected == true)
            {
                // Wrapped in InvokeAction because this method is also reached from the
                // ProviderConnected handler, which, unlike the stream handlers, does not switch to
                // the UI thread itself.
                this.InvokeAction(new Action(() =>
                {
                    this.OnReset();
                }));

                // Request all orders
                var request = new Command_(48);
                // No date range is set here, only index 2, which is true; the history request sets
                // it false with dates.
                request[2] = true;
                provider.Send(request);

                // Subscribes after the full request has been sent; false means subscribe, not
                // unsubscribe.
                this.SendSubscription(false);
            }
        }


        private void RequestOrderHistory()
        {
            // Find the first order provider
            var provider = (Provider)framework.ProviderManager.GetProvider(47);

            // If it is connected
            if (provider.IsConnected == true)
            {
                // Cleared before sending, so the reply replaces earlier results instead of adding
                // to them.
                ctrOrdersHistory.RemoveAllOrders();

                // Request all orders
                var request = new Command_(48);
                request[0] = ((DateTime)this.beiFrom.EditValue).Date;
                // Date drops the time, then adding one day less one tick gives the last instant of
                // the To day, so that whole day is included.
                request[1] = ((DateTime)this.beiTo.EditValue).Date.AddDays(1).AddTicks(-1);
                request[2] = false;
                provider.Send(request);
            }
            else
            {
                MessageBox.Show(this, provider.Name + " is not connected", "Not Connected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        private void SendSubscription(bool isUnsubscribe)
        {
            // Find the first order provider
            var provider = (Provider)framework.ProviderManager.GetProvider(47);

            // If it is connected
            if (provider.IsConnected == true)
            {
                // Subscribe or unsubscribe
                var request = new Command_(49);
                // The flag goes in index 0: true unsubscribes, false subscribes.
                request[0] = isUnsubscribe;
                provider.Send(request);
            }
            else
            {
                MessageBox.Show(this, provider.Name + " is not connected", "Not Connected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
    }
}
