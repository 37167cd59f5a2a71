/*
 * Runs WinForms trading controls against a framework whose order route is StreamVenue, and checks
 * what the controls send and show. StreamVenue accepts and fills each order inside Send. Each test
 * hosts controls in a shown form, calls Init with the framework, and drives them through named
 * child controls located by Find and Descendants. Orders are read back from the OrderManager and
 * subscriptions from the venue's Subscribed list, which the controls' Close calls must empty. The
 * portfolio test adds a deposit, a fill and a trade tick, then checks the positions, equity,
 * transactions, performance and statistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls.Orders;
using BrireTo.Controls.PersistentPortfolios;
using BrireTo.Controls.TradingTools;
using BrireTo.StreamInfo;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireTo.Tests.Controls
{
    using PersistentPortfolio = BrireTo.Controls.PersistentPortfolios.PersistentPortfolio;
    using Transactions = BrireTo.Controls.PersistentPortfolios.Transactions;

    /// <summary>
    /// The test venue as the stream server (provider 47): every order is accepted and filled at
    /// 100.25, each report also reported as the server's order info.
    /// </summary>
    public class StreamVenue : TestVenue
    {
        /// <summary>
        /// Incremented before each use, so the order infos get MessageIds 1, 2 and so on, one per
        /// report.
        /// </summary>
        private int messageId;

        public StreamVenue(Framework framework) : base(framework)
        {
            // 47 is the RouteId the first test expects on the filled order.
            id = 47;
            name = "StreamVenue";
        }

        /// <summary>
        /// A1 is also the account the first test expects on the filled order.
        /// </summary>
        public string Account { get; set; } = "A1";
        public string[] Accounts { get; set; } = { "A1" };

        /// <summary>
        /// Both reports are emitted synchronously, New then a Trade for the full quantity. When a
        /// button's PerformClick returns, the order is already filled, so the tests never wait.
        /// </summary>
        public override void Send(ExecutionCommand command)
        {
            Report(command.Order, ExecType.New, OrderStatus.New, 0);
            Report(command.Order, ExecType.Trade, OrderStatus.Filled, command.Order.Qty);
        }

        private void Report(Order order, ExecType execType, OrderStatus status, decimal qty)
        {
            // For the New report qty is 0, giving LeavesQty equal to the order quantity and AvgPx
            // 0. For the fill, say 100 units, LeavesQty is 100 − 100 = 0 and AvgPx is 100.25.
            // LastPx is 100.25 in both reports.
            var report = new ExecutionReport(order) { ExecType = execType, OrdStatus = status, LastQty = qty, LastPx = 100.25, CumQty = qty, LeavesQty = order.Qty - qty, AvgPx = qty > 0 ? 100.25 : 0 };
            EmitExecutionReport(report);
            // Each report is dispatched a second time as a StreamOrderInfo, with the report itself
            // as its Message.
            framework.EventManager.Dispatcher.OnStreamOrderInfo(new StreamOrderInfo
            {
                OrderId = order.Id, AccountName = order.Account, Symbol = order.Instrument.Symbol, OrderSide = order.Side, OrderType = order.Type,
                OrderQty = order.Qty, OrderCumQty = qty, OrderLeavesQty = report.LeavesQty, AvgPx = report.AvgPx, OrderStatus = status,
                PriceFormat = order.Instrument.PriceFormat, DateTime = report.DateTime, MessageId = ++messageId, Message = report,
            });
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection never run in parallel.
    /// </summary>
    [Collection("Controls")]
    public class TradingControlsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own framework; Dispose
        /// disposes it.
        /// </summary>
        private readonly Framework framework = new Framework("TradingControlsTest");
        private readonly StreamVenue stream;
        private readonly Instrument msft = new Instrument(InstrumentType.Stock, "MSFT");
        /// <summary>
        /// Parent of the controls under test; disposing the form in Dispose also disposes the
        /// controls added to it.
        /// </summary>
        private readonly Form host = new Form { Size = new Size(900, 700) };

        public TradingControlsTests()
        {
            stream = new StreamVenue(framework);
            framework.ProviderManager.AddProvider(stream);
            framework.InstrumentManager.Add(msft);
            // Connected in the constructor, so the venue can take orders as soon as a test sends
            // one.
            stream.Connect();
        }

        public void Dispose()
        {
            host.Dispose();
            framework.Dispose();
        }

        /// <summary>
        /// Searches all nested children by name; Single throws if there is no match or more than
        /// one.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control => (T)control.Controls.Find(name, true).Single();

        /// <summary>
        /// Yields direct children of type T first, then recurses into every child, so deeply nested
        /// controls are found too.
        /// </summary>
        private static IEnumerable<T> Descendants<T>(Control control) => control.Controls.OfType<T>().Concat(control.Controls.Cast<Control>().SelectMany(Descendants<T>));

        /// <summary>
        /// Expects exactly one GridControl among the direct children.
        /// </summary>
        private static GridView View(Control control) => (GridView)control.Controls.OfType<GridControl>().Single().MainView;

        /// <summary>
        /// Picks the one descendant grid with the given dock: Fill for a control's main table, or
        /// Top for the Composition values table.
        /// </summary>
        private static DataTable Table(Control control, DockStyle dock = DockStyle.Fill) => (DataTable)Descendants<GridControl>(control).Single(p => p.Dock == dock).DataSource;

        [Fact]
        public void NewOrderFormOrderReachesTheOrderManagerAndTheAccountOrders()
        {
            var accountOrders = new AccountDataOrders { Dock = DockStyle.Bottom, Height = 300 };
            var form = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(accountOrders);
            host.Controls.Add(form);
            host.Show();
            accountOrders.Init(framework, null);
            form.Init(framework, null);
            // Opening the form on MSFT subscribes it at the venue, as the next assertion checks.
            form.SetArgs(new NewOrderFormEventArgs(msft, stream.Id) { Qty = 100 });
            Assert.Contains(msft, stream.Subscribed);

            // The side asserted below shows that btnAsk sends a buy order.
            Find<SimpleButton>(form, "btnAsk").PerformClick();

            var order = framework.OrderManager.Orders.Single();
            Assert.Equal(new[] { ExecType.New, ExecType.Trade }, order.Reports.Select(p => p.ExecType).ToArray());
            // The route 47 is the id of StreamVenue.
            Assert.Equal((OrderStatus.Filled, OrderSide.Buy, 100m, "A1", 47), (order.Status, order.Side, order.Qty, order.Account, order.RouteId));

            // the filled order left the active list for the history, with both its reports
            Assert.Equal(0, View(Find<OrderList>(accountOrders, "ctrOrdersActive")).RowCount);
            var history = View(Find<OrderList>(accountOrders, "ctrOrdersHistory"));
            Assert.Equal(1, history.RowCount);
            Assert.Equal((object)order.Id, history.GetRowCellValue(0, "OrderId"));
            Assert.Equal((object)OrderStatus.Filled, history.GetRowCellValue(0, "Status"));

            form.Close(new CancelEventArgs());
            accountOrders.Close(new CancelEventArgs());
            // Closing both controls leaves no subscription behind.
            Assert.Empty(stream.Subscribed);
        }

        /// <summary>
        /// A quote monitor's instrument and a New Order form of it share one subscription at the
        /// provider: the form's close leaves it, the monitor's, the last, ends it.
        /// </summary>
        [Fact]
        public void AQuoteMonitorsInstrumentStaysSubscribedWhenANewOrderFormOfItCloses()
        {
            var monitor = new QuoteMonitor();
            monitor.Init(framework, null);
            monitor.Init(stream, stream, null, new BrireTo.InstrumentList { msft }, false);
            var form = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(form);
            host.Show();
            form.Init(framework, null);
            form.SetArgs(new NewOrderFormEventArgs(msft, stream.Id) { Qty = 10 });
            // Two users of MSFT still leave one entry in Subscribed.
            Assert.Equal(new[] { msft }, stream.Subscribed);

            form.Close(new CancelEventArgs());
            Assert.Equal(new[] { msft }, stream.Subscribed);
            monitor.Close(new CancelEventArgs());
            Assert.Empty(stream.Subscribed);
        }

        [Fact]
        public void NewOrderFormSendsTheQuantityTypedEachTime()
        {
            var form = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(form);
            host.Show();
            form.Init(framework, null);
            form.SetArgs(new NewOrderFormEventArgs(msft, stream.Id) { Qty = 10 });

            // typed twice in a row: Mono's NumericUpDown parses only every other text typed
            foreach (string typed in new[] { "5", "3" })
            {
                // The text goes into the SpinEdit's inner TextBox, the way typing would, rather
                // than into the edit's value.
                Descendants<TextBox>(Find<SpinEdit>(form, "nudQty")).Single().Text = typed;
                Find<SimpleButton>(form, "btnAsk").PerformClick();
            }

            // Each order carries the quantity typed just before its click, 5 then 3, not the 10
            // the form opened with.
            Assert.Equal(new[] { 5m, 3m }, framework.OrderManager.Orders.Select(p => p.Qty));
        }

        /// <summary>
        /// The type and quantity the form is opened with are those of the order it sends, also
        /// for an instrument with a minimum order size.
        /// </summary>
        [Fact]
        public void NewOrderFormSendsTheConfiguredTypeAndQuantity()
        {
            msft.MinimumOrderSize = 1;
            var form = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(form);
            host.Show();
            form.Init(framework, null);
            form.SetArgs(new NewOrderFormEventArgs(msft, stream.Id) { Type = OrderType.Limit, Qty = 10 });

            // The limit price set here, 101.5, is the price the sent order carries.
            form.SetPrice(101.5);
            Find<SimpleButton>(form, "btnAsk").PerformClick();

            var order = framework.OrderManager.Orders.Single();
            Assert.Equal((OrderType.Limit, 10m, 101.5), (order.Type, order.Qty, order.Price));

            // a data provider that executes no orders sends none and says so
            var feed = new BrireTo.FIN.FinancialsAPI(framework);
            framework.ProviderManager.AddProvider(feed);
            var feedForm = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(feedForm);
            feedForm.Init(framework, null);
            feedForm.SetArgs(new NewOrderFormEventArgs(msft, feed.Id) { Type = OrderType.Limit, Qty = 10 });
            // AnswerMessageBox dismisses the box the click raises and returns its text.
            Assert.StartsWith("Cannot send the order", BrireTo.Tests.Shell.ShellTestSupport.AnswerMessageBox(() => Find<SimpleButton>(feedForm, "btnAsk").PerformClick()));
            // Still only the first order: the data provider's form sent nothing.
            Assert.Single(framework.OrderManager.Orders);
        }

        [Fact]
        public void PersistentPortfolioShowsPositionsTransactionsPerformanceAndStatistics()
        {
            var portfolio = new PersistentPortfolio { Dock = DockStyle.Fill };
            host.Controls.Add(portfolio);
            host.Show();
            portfolio.Init(framework, null);
            portfolio.Init(new PermanentQueue<Event>());
            // 100,000 of cash before the buy.
            framework.PersistentPortfolioManager.Deposit(DateTime.Now, 100000);

            // A market buy of 100 that StreamVenue fills at once at 100.25, costing 10,025.
            framework.OrderManager.Send(new Order(stream, msft, OrderType.Market, OrderSide.Buy, 100));
            // A trade tick at 101.25 sets the market price for MSFT, which gives an unrealised
            // profit of 100 × (101.25 − 100.25) = 100.
            stream.EmitData(new Trade(DateTime.Now, stream.Id, msft.Id, 101.25, 10, 0));

            var position = Table(Find<Composition>(portfolio, "composition")).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "MSFT", "100.00", "100.00", "0.00", "100.25", "101.25" }, position.ItemArray.Skip(1).Take(6));
            Assert.Equal("100.00", position[8]);   // unrealised profit: 100 x 1.00
            var values = Table(Find<Composition>(portfolio, "composition"), DockStyle.Top).Rows[0];
            Assert.Equal("100,100.00", values[3]);   // equity: 100,000 - 10,025 paid + 10,125 held
            var transaction = Table(Find<Transactions>(portfolio, "transactions")).Rows.Cast<DataRow>().Single();
            Assert.Equal(("MSFT", "Buy", 100m, 100.25), ((string)transaction["Symbol"], (string)transaction["Side"], (decimal)transaction["Qty"], (double)transaction["Price"]));
            Assert.Equal(1, Table(Find<AccountTransactions>(portfolio, "accountTransactions")).Rows.Count);

            framework.PersistentPortfolioManager.RequestPerformance(DateTime.MinValue, DateTime.MaxValue);
            framework.PersistentPortfolioManager.RequestStatistics();
            var chart = Descendants<ChartControl>(Find<PerformanceWindow>(portfolio, "performance")).Single();
            Assert.Equal(new[] { "Equity", "Drawdown" }, chart.Series.Cast<Series>().Select(p => p.Name));
            Assert.Equal(new[] { 100000.0, 100000.0, 100100.0 }, ((IList)chart.Series[0].DataSource).Cast<PortfolioPerformanceRecord>().Select(p => p.Equity));
            var statistics = Find<Statistics>(portfolio, "statistics");
            var rows = Table(statistics).Rows.Cast<DataRow>().Select(p => (string)p[0]).ToList();
            Assert.Equal(new[] { "Summary", "Net Profit", "Realized PnL" }, rows.Take(3));
            // Net profit is 100.00, the same as the unrealised profit of the position.
            Assert.Equal("100.00", Table(statistics).Rows[1][1]);

            // Paints the chart and statistics once into a bitmap; any exception thrown while
            // painting fails the test.
            foreach (var view in new Control[] { chart, statistics })
                using (var bitmap = new Bitmap(view.Width, view.Height))
                    view.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            // Closes the portfolio control once the checks are done.
            portfolio.Close(new CancelEventArgs());
        }
    }
}
