/*
 * Opens the shell's windows through a real dock manager on a shown form and works them as a user
 * would. It uses context menu items, buttons and dialogs, while two test venues feed data, fill
 * orders and raise errors into a shared framework. The constructor wires the framework, venues,
 * dock manager, timer and data loader into Global before the host is shown, and Dispose closes the
 * windows and clears those globals. Lists and grids refresh on the timer, so most checks poll with
 * WaitFor rather than reading once. Small helpers search a window's control tree and read list
 * cells by column index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls.Orders;
using BrireTo.Controls.PersistentPortfolios;
using BrireTo.Controls.Providers;
using BrireTo.Controls.Tools;
using BrireTo.Controls.TradingTools;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Tests.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireTo.Tests.Shell
{
    using OrderManagerWindow = BrireTo.Shared.OrderManagerWindow;
    using Transactions = BrireTo.Controls.PersistentPortfolios.Transactions;

    /// <summary>
    /// The windows' jobs, each through the 026 window the dock manager opens, with the framework
    /// and the test venues; the windows refresh on the shell's timer.
    /// </summary>
    [Collection("Shell")]
    public class WindowsTests : IDisposable
    {
        private readonly Framework framework = new Framework("WindowsTest");
        private readonly Form host = new Form { Size = new Size(1000, 800) };
        private readonly DockManager manager;
        private readonly TestVenue venue;
        private readonly StreamVenue stream;
        private readonly Instrument msft = new Instrument(InstrumentType.Stock, "MSFT");

        /// <summary>
        /// Both venues are registered and MSFT is added before any window opens. The stream venue
        /// is connected here because the order test sends its order through it.
        /// </summary>
        public WindowsTests()
        {
            venue = new TestVenue(framework);
            stream = new StreamVenue(framework);
            framework.ProviderManager.AddProvider(venue);
            framework.ProviderManager.AddProvider(stream);
            framework.InstrumentManager.Add(msft);
            stream.Connect();
            manager = new DockManager(host);
            Global.Framework = framework;
            Global.DockManager = manager;
            Global.TimerManager = new TimerManager();
            Global.DataLoader = new DataLoader(framework);
            host.Show();
        }

        public void Dispose()
        {
            manager.CloseAll(true);
            host.Dispose();
            framework.Dispose();
            Global.Framework = null;
            Global.DockManager = null;
            Global.DataLoader = null;
        }

        /// <summary>
        /// Opens the window of that type and key, or returns it if already open, and casts it to T.
        /// </summary>
        private T Open<T>(object key = null) where T : DockControl => (T)manager.Open(typeof(T), key);

        /// <summary>
        /// The search is depth-first with each parent before its children, so the first match in
        /// that order wins. First throws if nothing matches.
        /// </summary>
        private static T Find<T>(Control control, string name = null) where T : Control =>
            Descendants(control).OfType<T>().First(p => name == null || p.Name == name);

        /// <summary>
        /// Returns every control below the given one, each followed by its own descendants; the
        /// given control itself is left out.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control) => control.Controls.Cast<Control>().SelectMany(p => new[] { p }.Concat(Descendants(p)));

        private static IEnumerable<ListViewItem> Items(Control control) => Find<ListView>(control).Items.Cast<ListViewItem>();

        /// <summary>
        /// Index 0 is the item's own text, and later indexes are its subitems.
        /// </summary>
        private static string Cell(ListViewItem item, int index) => item.SubItems[index].Text;

        [Fact]
        public void MarketDataWindowsListInstrumentsQuotesAndDepth()
        {
            var list = Open<InstrumentListWindow>();
            var instruments = Assert.IsType<BrireTo.Controls.Instruments.InstrumentList>(list.Control);
            // the list's Add item asks for the symbol of a new stock
            ShellTestSupport.Answer<Form>(dialog =>
            {
                // The padded symbol is expected to be trimmed, since the instrument is then found
                // as "IBM".
                Find<TextBox>(dialog).Text = " IBM ";
                dialog.DialogResult = DialogResult.OK;
            }, dialog => dialog.Text == "Add Instrument");
            // Item 3 of the list's context menu is the one that adds an instrument.
            Find<ListView>(instruments).ContextMenuStrip.Items[3].PerformClick();
            var ibm = framework.InstrumentManager["IBM"];
            Assert.Equal(InstrumentType.Stock, ibm.Type);
            Assert.Contains(Items(instruments), p => p.Tag == ibm);
            // Removing the instrument takes it out of both the framework and the list.
            instruments.RemoveInstrument(ibm);
            Assert.Null(framework.InstrumentManager["IBM"]);
            Assert.DoesNotContain(Items(instruments), p => p.Tag == ibm);

            // The monitor is keyed by the venue and titled with the venue's name.
            var monitor = Open<QuoteMonitorWindow>(venue);
            var quotes = Assert.IsType<QuoteMonitor>(monitor.Control);
            Assert.Equal("TestVenue", monitor.Text);
            quotes.AddInstrument(msft);
            venue.EmitData(new Bid(DateTime.Now, venue.Id, msft.Id, 99.5, 300));
            venue.EmitData(new Ask(DateTime.Now, venue.Id, msft.Id, 100.25, 200));
            var row = Items(quotes).Single();
            // Columns 1 to 4 read bid size, bid, ask and ask size, with prices shown to two
            // decimals.
            Assert.Equal(new[] { "300", "99.50", "100.25", "200" }, new[] { 1, 2, 3, 4 }.Select(i => Cell(row, i)));

            // the monitor's Order Book item opens the depth window for the selected instrument
            row.Selected = true;
            Find<ListView>(quotes).ContextMenuStrip.Items[0].PerformClick();
            var book = (OrderBookWindow)manager.GetDockControls().Single(p => p is OrderBookWindow);
            Assert.Equal("MSFT Depth", book.Text);
            venue.EmitData(new Level2Snapshot(DateTime.Now, venue.Id, msft.Id,
                new[] { new Bid(DateTime.Now, venue.Id, msft.Id, 99, 10) },
                new[] { new Ask(DateTime.Now, venue.Id, msft.Id, 101, 5) }));
            var view = (GridView)Find<GridControl>(book.Control).MainView;
            // One bid and one ask give two rows. The grid fills on the timer, hence the wait, and
            // lists the ask at 101 above the bid at 99.
            Assert.True(ShellTestSupport.WaitFor(() => view.RowCount == 2, 5));
            Assert.Equal(new object[] { 101.0, 99.0 }, new[] { 0, 1 }.Select(i => view.GetRowCellValue(i, "Price")));

            // its New Order item opens the order form for the selected instrument
            Find<ListView>(quotes).ContextMenuStrip.Items[2].PerformClick();
            var newOrder = manager.GetDockControls().OfType<NewOrderWindow>().Single();
            // The title is the symbol followed by '#' and more, so only the part before '#' is
            // checked.
            Assert.Equal("MSFT", newOrder.Text.Split('#')[0]);

            // the order form floats: closing its window closes the form, which gives up its quotes;
            // the monitor's row keeps the instrument subscribed
            Assert.True(framework.SubscriptionManager.IsSubscribed(venue, msft));
            newOrder.FindForm().Close();
            // The window leaves the dock manager's list only after the form has closed, so the
            // test waits for it.
            Assert.True(ShellTestSupport.WaitFor(() => !manager.GetDockControls().Contains(newOrder), 5));
            Assert.True(framework.SubscriptionManager.IsSubscribed(venue, msft));
        }

        [Fact]
        public void OrderWindowsSendReportAndCancelOrders()
        {
            var orders = Open<OrderManagerWindow>();
            var accountOrders = Open<AccountDataOrdersWindow>();
            var portfolio = Open<PersistentPortfolioWindow>();
            var newOrder = Open<NewOrderWindow>();
            newOrder.SetArgs(new NewOrderFormEventArgs(msft, stream.Id) { Qty = 100 });
            // The Ask button sends a 100-share buy, which the stream venue fills.
            Find<SimpleButton>(newOrder.Control, "btnAsk").PerformClick();

            var order = framework.OrderManager.Orders.Single();
            Assert.Equal((OrderStatus.Filled, OrderSide.Buy, 100m), (order.Status, order.Side, order.Qty));
            var orderList = orders.Control;
            // Column 9 holds the status. The row appears once the order list refreshes.
            Assert.True(ShellTestSupport.WaitFor(() => Items(orderList).Any(p => p.Tag == order && Cell(p, 9) == "Filled"), 5));
            var history = (GridView)Find<GridControl>(Find<OrderList>(accountOrders.Control, "ctrOrdersHistory")).MainView;
            Assert.Equal((object)order.Id, history.GetRowCellValue(0, "OrderId"));
            // the order manager shows the id the stream server gives the order
            Assert.Equal(history.GetRowCellValue(0, "OrderId").ToString(), Cell(Items(orderList).Single(p => p.Tag == order), 0));

            // the fill shows in the account window as a position and a transaction
            var composition = Find<Composition>(portfolio.Control, "composition");
            // The composition and transaction tables are the data sources of each panel's
            // Fill-docked grid. The single fill gives one position and one transaction.
            Assert.True(ShellTestSupport.WaitFor(() => ((DataTable)Descendants(composition).OfType<GridControl>().Single(p => p.Dock == DockStyle.Fill).DataSource)?.Rows.Count == 1, 5));
            var transactions = (DataTable)Descendants(Find<Transactions>(portfolio.Control, "transactions")).OfType<GridControl>().Single(p => p.Dock == DockStyle.Fill).DataSource;
            Assert.Equal("MSFT", transactions.Rows.Cast<DataRow>().Single()["Symbol"]);

            // an order the venue only accepts is cancelled from the order manager's menu
            var open = new Order(venue, msft, OrderType.Limit, OrderSide.Buy, 100, 99.5);
            framework.OrderManager.Send(open);
            Assert.True(ShellTestSupport.WaitFor(() => Items(orderList).Any(p => p.Tag == open), 5));
            Items(orderList).Single(p => p.Tag == open).Selected = true;
            // Item 0 of the order list menu cancels the selected order. The order's status changes
            // at once, and the list shows it on a later refresh.
            Find<ListView>(orderList).ContextMenuStrip.Items[0].PerformClick();
            Assert.Equal(OrderStatus.Cancelled, open.Status);
            Assert.True(ShellTestSupport.WaitFor(() => Items(orderList).Any(p => p.Tag == open && Cell(p, 9) == "Cancelled"), 5));
        }

        [Fact]
        public void ToolWindowsShowProviderErrorsAndOutput()
        {
            var errors = Open<ProviderErrorListWindow>();
            Assert.IsType<ProviderErrorList>(errors.Control);
            venue.EmitError(7, 502, "Market closed");
            // The error text appears in column 5 of the error list.
            Assert.True(ShellTestSupport.WaitFor(() => Items(errors.Control).Any(p => Cell(p, 5) == "Market closed"), 5));

            var before = Console.Out;
            var output = Open<OutputWindow>();
            Console.WriteLine("strategy started");
            Assert.True(ShellTestSupport.WaitFor(() => Find<TextBox>(output.Control).Text.Contains("strategy started"), 5));
            output.Close(true);
            // The output window redirects Console.Out while it is open and restores the previous
            // writer when it closes.
            Assert.Same(before, Console.Out);
        }
    }
}
