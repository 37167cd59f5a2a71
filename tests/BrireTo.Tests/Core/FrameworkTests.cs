/*
 * Tests the framework's order and data flow with an in-process provider. TestProvider answers a
 * subscription with a fixed bid and answers each execution command inside the same call with
 * execution reports. The tests therefore expect the order manager to have applied those reports by
 * the time Send or Cancel returns. FrameworkTests builds a framework, registers one TestProvider
 * with id 200 and adds one stock, then drives orders, connections and rejections through the
 * managers. It checks the statuses, events and commands each action produces. The Fill switch
 * keeps an order open at New, so cancel, reject and reconnect cases can be tried.
 */
using System.Linq;
using System.Collections.Generic;
using Xunit;

namespace BrireTo.Tests.Core
{
    /// <summary>
    /// A provider as the parts write them: it quotes a bid on subscribe and answers orders with
    /// execution reports (fills at once, cancels when asked).
    /// </summary>
    internal class TestProvider : Provider, IDataProvider, IExecutionProvider
    {
        /// <summary>
        /// Id 200 is the key that GetDataProvider(200) and GetBid(..., 200) use in the tests below.
        /// </summary>
        public TestProvider(Framework framework) : base(framework)
        {
            id = 200;
            name = "Test";
        }

        /// <summary>
        /// Every command the provider receives, in arrival order, so tests can count the sends and
        /// cancels.
        /// </summary>
        public List<ExecutionCommand> Commands { get; } = new List<ExecutionCommand>();

        /// <summary>
        /// When false, a Send gets only the New report and the order stays open.
        /// </summary>
        public bool Fill { get; set; } = true;

        /// <summary>
        /// Orders that the base class passes to OnLinkActiveOrder; the connection test compares
        /// this list.
        /// </summary>
        public List<Order> Linked { get; } = new List<Order>();

        protected override void OnLinkActiveOrder(Order order) => Linked.Add(order);

        public override void Subscribe(Instrument instrument)
        {
            // This bid of 1.25 for 100 is what the data manager is expected to hold after the
            // subscription; Now and id stamp it with the provider's time and id.
            EmitData(new Bid(Now, id, instrument.Id, 1.25, 100));
        }

        public override void Send(ExecutionCommand command)
        {
            Commands.Add(command);
            // The report is built from the command's order and carries "P" plus the order id, so
            // order 7 gets "P7". The Cancel branch reuses this same report.
            var report = new ExecutionReport(command.Order) { ProviderOrderId = "P" + command.OrderId };
            if (command.Type == ExecutionCommandType.Send)
            {
                report.ExecType = ExecType.New;
                report.OrdStatus = OrderStatus.New;
                // New is always emitted first, so the order is acknowledged before any fill.
                EmitExecutionReport(report);
                if (!Fill)
                    return;
                // The fill report replaces the first one: the full quantity at the command price
                // with nothing left, so the order is done in one trade.
                report = new ExecutionReport(command.Order)
                {
                    ExecType = ExecType.Trade,
                    OrdStatus = OrderStatus.Filled,
                    LastPx = command.Price,
                    LastQty = command.Qty,
                    AvgPx = command.Price,
                    CumQty = command.Qty,
                    LeavesQty = 0,
                };
            }
            else if (command.Type == ExecutionCommandType.Cancel)
            {
                // A cancel is answered at once with Cancelled and zero leaves.
                report.ExecType = ExecType.Cancelled;
                report.OrdStatus = OrderStatus.Cancelled;
                report.LeavesQty = 0;
            }
            EmitExecutionReport(report);
        }
    }

    public class FrameworkTests
    {
        private readonly Framework framework = new Framework("Test");
        private readonly TestProvider provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.Stock, "ABC");

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own framework,
        /// provider and instrument.
        /// </summary>
        public FrameworkTests()
        {
            provider = new TestProvider(framework);
            framework.ProviderManager.AddProvider(provider);
            framework.InstrumentManager.Add(instrument, false);
        }

        /// <summary>
        /// A value of several names shows the name the windows expect (Mono finds it by a binary
        /// search over the sorted values: see Enums.cs).
        /// </summary>
        [Fact]
        public void ValuesOfSeveralNames_ShowTheirMainName()
        {
            var values = new System.Enum[] { OrderStatus.New, OrderStatus.PartiallyFilled, OrderStatus.Filled, OrderStatus.Cancelled, BarType.Time,
                ProviderStatus.Disconnected, ProviderStatus.Connecting, ProviderStatus.Connected, ProviderStatus.Disconnecting,
                TimeInForce.GoodTillCancel, TimeInForce.ImmediateOrCancel, TimeInForce.FillOrKill, TimeInForce.GoodTillDate, TimeInForce.AtTheClose,
                ExecType.New, ExecType.Trade, ExecType.Cancelled, ExecType.CancelReject, ExecType.ReplaceReject, ExecutionCommandType.Send, ExecutionCommandType.Replace,
                InstrumentType.Stock, InstrumentType.Future, InstrumentType.Bond, InstrumentType.FX, InstrumentType.MultiLeg, InstrumentType.Commodity, InstrumentType.Crypto,
                RequestResult.Completed, RequestResult.Rejected, AccountDataType.AccountOrder, TxType.Withdraw, OrderType.MarketOnClose, OrderType.Pegged };
            // The expected names, one per value in the same order, joined by single spaces.
            Assert.Equal("New PartiallyFilled Filled Cancelled Time Disconnected Connecting Connected Disconnecting GoodTillCancel ImmediateOrCancel FillOrKill GoodTillDate AtTheClose " +
                "New Trade Cancelled CancelReject ReplaceReject Send Replace Stock Future Bond FX MultiLeg Commodity Crypto Completed Rejected AccountOrder Withdraw MarketOnClose Pegged",
                string.Join(" ", values.Select(p => p.ToString())));
        }

        [Fact]
        public void ProviderConnects_AndItsBidIsHeldByTheDataManager()
        {
            var statuses = new List<ProviderStatus>();
            // Records the status at each ProviderStatusChanged event, so the check below proves
            // there was exactly one Connected event.
            framework.EventManager.Dispatcher.ProviderStatusChanged += (s, e) => statuses.Add(e.Provider.Status);

            var data = framework.ProviderManager.GetDataProvider(200);
            Assert.True(data.Connect(1000));
            data.Subscribe(instrument);

            Assert.Equal(new[] { ProviderStatus.Connected }, statuses.ToArray());
            // The bid from the subscription is found both without a provider id and under provider
            // 200; no ask was ever sent, so GetAsk gives null.
            Assert.Equal(1.25, framework.DataManager.GetBid(instrument.Id).Price);
            Assert.Equal(100m, framework.DataManager.GetBid(instrument.Id, 200).Size);
            Assert.Null(framework.DataManager.GetAsk(instrument.Id));
        }

        /// <summary>
        /// At its connection the provider links the orders active before it, not one sent through it
        /// as the connection is announced (a FIX provider then took that order twice).
        /// </summary>
        [Fact]
        public void OrderSentAsTheProviderConnects_IsNotLinkedAsActiveBefore()
        {
            // With fills off, the first order stays active, which makes it an order to link when
            // the provider connects.
            provider.Fill = false;
            var before = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 10, 1.2);
            framework.OrderManager.Send(before);
            // This handler sends a second order while the connection is being announced, which is
            // the timing under test.
            framework.EventManager.Dispatcher.ProviderStatusChanged += (s, e) => framework.OrderManager.Send(new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 5, 1.2));

            Assert.True(provider.Connect(1000));

            // Only the order sent before Connect may be linked; the five-share order sent from the
            // handler must not appear.
            Assert.Equal(new[] { before }, provider.Linked);
        }

        [Fact]
        public void SentOrder_ReachesTheProvider_AndItsReportsFillIt()
        {
            var order = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 10, 1.2);
            var seen = new List<OrderStatus>();
            framework.EventManager.Dispatcher.OrderUpdated += (s, e) => seen.Add(e.Order.Status);

            framework.OrderManager.Send(order);

            var command = Assert.Single(provider.Commands);
            Assert.Equal(ExecutionCommandType.Send, command.Type);
            Assert.Equal(10m, command.Qty);
            // OrderUpdated fires once per report: New, then Filled.
            Assert.Equal(new[] { OrderStatus.New, OrderStatus.Filled }, seen.ToArray());
            Assert.True(order.IsDone);
            Assert.Equal(10m, order.CumQty);
            Assert.Equal(0m, order.LeavesQty);
            // The provider order id comes from the New report, so an order with id 3 shows "P3".
            Assert.Equal("P" + order.Id, order.ProviderOrderId);
        }

        [Fact]
        public void CancelledOrder_IsDone_AndIsNotCancelledTwice()
        {
            provider.Fill = false;
            var order = new Order(provider, instrument, OrderType.Limit, OrderSide.Sell, 5, 1.3);
            framework.OrderManager.Send(order);
            Assert.Equal(OrderStatus.New, order.Status);

            framework.OrderManager.Cancel(order);
            // The second Cancel finds the order already Cancelled, so the provider's command list
            // gets no second Cancel.
            framework.OrderManager.Cancel(order);

            Assert.Equal(OrderStatus.Cancelled, order.Status);
            Assert.Equal(new[] { ExecutionCommandType.Send, ExecutionCommandType.Cancel }, provider.Commands.ConvertAll(p => p.Type).ToArray());
        }

        [Fact]
        public void CancelReject_LeavesTheOrderAsItWas()
        {
            provider.Fill = false;
            var order = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 5, 1.1);
            framework.OrderManager.Send(order);

            // Reject is called directly, with no Cancel sent, so the framework receives a
            // cancel-reject report for the open order.
            provider.Reject(new ExecutionCommand(ExecutionCommandType.Cancel, order), "too late");

            Assert.Equal(OrderStatus.New, order.Status);
            // The status stays New; only the report list grows, and its last entry is
            // CancelReject.
            Assert.Equal(ExecType.CancelReject, order.Reports[order.Reports.Count - 1].ExecType);
        }

        [Fact]
        public void RejectedOrder_KeepsTheReasonAsItsText()
        {
            var order = new Order(provider, instrument, OrderType.Market, OrderSide.Buy, 1);
            // Register makes the order known to the order manager without sending a command, so
            // the rejection below is its only report.
            framework.OrderManager.Register(order);

            provider.Reject(new ExecutionCommand(ExecutionCommandType.Send, order), "Insufficient funds");

            Assert.Equal((OrderStatus.Rejected, "Insufficient funds"), (order.Status, order.Text));
        }

        [Fact]
        public void ProviderThatDoesNotExecute_RejectsTheOrder()
        {
            // DataOnlyProvider overrides no Send, so the order reaches the base Provider, which
            // the test expects to reject it with the text checked below.
            var order = new Order(new DataOnlyProvider(framework), instrument, OrderType.Market, OrderSide.Buy, 1);

            framework.OrderManager.Send(order);

            Assert.Equal(OrderStatus.Rejected, order.Status);
            Assert.Equal("The provider does not execute orders", order.Reports[0].Text);
        }

        /// <summary>
        /// Id 201 keeps this provider apart from TestProvider's 200; it is never added to the
        /// provider manager.
        /// </summary>
        private class DataOnlyProvider : Provider, IExecutionProvider
        {
            public DataOnlyProvider(Framework framework) : base(framework)
            {
                id = 201;
            }
        }
    }
}
