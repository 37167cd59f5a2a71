/*
 * Checks the portfolio, account-data, data-manager and instrument-data windows against a Framework
 * with StreamVenue registered as provider and MSFT as instrument. Fills and account data come from
 * the venue and stored series from the DataManager. Each test then builds a control, calls Init
 * and reads its grids, list views or trees. Helpers find a named child control, flatten list view
 * rows to pipe-joined text, and fire protected event methods such as OnDoubleClick by reflection,
 * so user actions are simulated without input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.Controls.Data;
using BrireTo.Controls.Portfolios;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using Xunit;

namespace BrireTo.Tests.Controls
{
    using AccountDataControl = BrireTo.Controls.Data.Account.AccountData;
    using DataManager = BrireTo.Controls.Data.DataManager;
    using Portfolio = BrireTo.Controls.Portfolios.Portfolio;
    using PortfolioList = BrireTo.Controls.Portfolios.PortfolioList;

    [Collection("Controls")]
    public class PortfolioDataControlsTests : IDisposable
    {
        /// <summary>
        /// A fresh Framework, venue and host form for each test, torn down in Dispose with the form
        /// first.
        /// </summary>
        private readonly Framework framework = new Framework("PortfolioDataControlsTest");
        private readonly StreamVenue venue;
        private readonly Instrument msft = new Instrument(InstrumentType.Stock, "MSFT");
        /// <summary>
        /// Controls that need a visible parent are docked on this form, which is shown before they
        /// are inspected.
        /// </summary>
        private readonly Form host = new Form { Size = new Size(900, 700) };

        public PortfolioDataControlsTests()
        {
            venue = new StreamVenue(framework);
            framework.ProviderManager.AddProvider(venue);
            framework.InstrumentManager.Add(msft);
        }

        public void Dispose()
        {
            host.Dispose();
            framework.Dispose();
        }

        /// <summary>
        /// Searches all descendants and demands exactly one match, so a missing or duplicated name
        /// fails the test here.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control => (T)control.Controls.Find(name, true).Single();

        /// <summary>
        /// Each row becomes its subitem texts joined by '|', for example StreamVenue|A1|MSFT|10.
        /// </summary>
        private static string[] Rows(ListView list) => list.Items.Cast<ListViewItem>().Select(p => string.Join("|", p.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        /// <summary>
        /// Looks up Control's protected On… method that takes an EventArgs and invokes it, raising
        /// the event as a user action would.
        /// </summary>
        private static void Raise(Control control, string method) => typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null).Invoke(control, new object[] { EventArgs.Empty });

        [Fact]
        public void PortfolioWindowsShowPositionsAndTransactionsAfterAFill()
        {
            // the program's portfolio event queue
            var queue = new PermanentQueue<Event>();
            // Keeps only execution reports, account reports and account data, the events the
            // portfolio windows read; the queue fills before any window exists, so the windows
            // must rebuild their state from it.
            framework.EventManager.Dispatcher.NewEvent += (s, e) => { if (e is ExecutionReport || e is AccountReport || e is BrireTo.AccountData) queue.Enqueue(e); };
            venue.Connect();
            framework.OrderManager.Send(new Order(venue, msft, OrderType.Market, OrderSide.Buy, 100) { Account = "A1" });
            // The order has already filled at the venue's 100.25; this trade at 101.25 sets the
            // last price used for market value.
            venue.EmitData(new Trade(DateTime.Now, venue.Id, msft.Id, 101.25, 10));

            var list = new PortfolioList { Dock = DockStyle.Left };
            var portfolio = new Portfolio { Dock = DockStyle.Fill };
            host.Controls.Add(portfolio);
            host.Controls.Add(list);
            host.Show();
            list.Init(framework, null);
            // The second Init hands over the event queue; the first attaches the framework.
            list.Init(queue);
            string viewed = null;
            list.ViewPortfolio += (s, e) => viewed = e.PortfolioName;
            var treeList = Find<TreeList>(list, "treeList");
            // The only node is account A1; focusing it and double-clicking raises ViewPortfolio
            // with that name.
            treeList.FocusedNode = treeList.Nodes.Single();
            Raise(treeList, "OnDoubleClick");
            Assert.Equal("A1", viewed);

            portfolio.Init(framework, null);
            portfolio.Init(queue);
            var position = ((DataTable)Find<GridControl>(portfolio, "gcPositions").DataSource).Rows.Cast<DataRow>().Single();
            // 100 bought at 100.25 and marked at 101.25: market value 100 × 101.25 = 10,125.00 and
            // unrealised profit 100 × 1.00 = 100.00.
            Assert.Equal(new object[] { "MSFT", "100", "100", "0", "100.25", "101.25", "10,125.00", "100.00", "100.00" }, position.ItemArray);
            var values = ((DataTable)Find<GridControl>(portfolio, "gcValues").DataSource).Rows[0];
            // Cash is -10,025.00 (100 × 100.25 paid), holdings 10,125.00, and their sum 100.00.
            Assert.Equal(new object[] { "USD", "-10,025.00", "10,125.00", "100.00" }, values.ItemArray);
            var transaction = Find<DataGridView>(portfolio, "dgvTransactions").Rows.Cast<DataGridViewRow>().Single();
            // Cells 2 to 5 hold the symbol, side, fill price and quantity of the one fill.
            Assert.Equal(new object[] { "MSFT", OrderSide.Buy, "100.25", "100.00" }, new[] { 2, 3, 4, 5 }.Select(i => transaction.Cells[i].Value));

            // a sell of half realises its profit on the same position
            framework.OrderManager.Send(new Order(venue, msft, OrderType.Market, OrderSide.Sell, 50) { Account = "A1" });
            // The sell fills as soon as it is sent; UpdateGUI pulls its reports into the grids
            // before they are read.
            portfolio.UpdateGUI();
            // The same DataRow is updated in place: 50 held, 100 bought, 50 sold, average price
            // still 100.25.
            Assert.Equal(new object[] { "50", "100", "50", "100.25" }, position.ItemArray.Skip(1).Take(4));
            Assert.Equal(2, Find<DataGridView>(portfolio, "dgvTransactions").Rows.Count);
            portfolio.Close(new CancelEventArgs());
            list.Close(new CancelEventArgs());
        }

        [Fact]
        public void AccountDataShowsTheProvidersAccountValues()
        {
            var control = new AccountDataControl();
            control.Init(framework, null);
            // venue.Id ties the data to the venue whose name appears in the first column of each
            // row.
            var data = new BrireTo.AccountData(DateTime.Now, AccountDataType.AccountValue, "A1", venue.Id, 0);
            data.Fields.Add("NetLiquidation", "USD", 1000.5);
            venue.EmitAccountData(data);
            data = new BrireTo.AccountData(DateTime.Now, AccountDataType.AccountValue, "A1", venue.Id, 0);
            data.Fields.Add("NetLiquidation", "USD", 1200.0);
            venue.EmitAccountData(data);
            var position = new BrireTo.AccountData(DateTime.Now, AccountDataType.AccountPosition, "A1", venue.Id, 0);
            position.Fields.Add("Symbol", "MSFT");
            position.Fields.Add("Position.Qty", 10);
            venue.EmitAccountData(position);

            // the newer value replaces the row of the same name and currency
            Assert.Equal(new[] { "StreamVenue|A1|NetLiquidation|USD|1200" }, Rows(Find<ListView>(control, "lvValues")));
            Assert.Equal(new[] { "StreamVenue|A1|MSFT|10" }, Rows(Find<ListView>(control, "lvPositions")));

            // A Reset for the account clears both its values and its positions.
            venue.EmitAccountData(new BrireTo.AccountData(DateTime.Now, AccountDataType.Reset, "A1", venue.Id, 0));
            Assert.Empty(Rows(Find<ListView>(control, "lvValues")));
            Assert.Empty(Rows(Find<ListView>(control, "lvPositions")));
            control.Close(new CancelEventArgs());
        }

        [Fact]
        public void DataManagerListsStoredSeries()
        {
            var ibm = new Instrument(InstrumentType.Stock, "IBM");
            framework.InstrumentManager.Add(ibm);
            var time = new DateTime(2024, 1, 2, 10, 0, 0);
            framework.DataManager.Save(msft, new Trade(time, venue.Id, msft.Id, 100, 10));
            framework.DataManager.Save(msft, new Trade(time.AddMinutes(1), venue.Id, msft.Id, 101, 10));
            framework.DataManager.Save(ibm, new Trade(time, venue.Id, ibm.Id, 150, 5));
            // The bar is stored under bar type Time with size 60, which gives it its own series
            // type, "Bar Time 60".
            framework.DataManager.Save(msft, new Bar(time, time.AddMinutes(1), msft.Id, BarType.Time, 60, 100, 101, 99, 101, 20, 0), BarType.Time, 60);

            var control = new DataManager();
            control.Init(framework, null);
            var types = Find<TreeList>(control, "trvDataTypes");
            // One type node per stored kind; Trade is focused first, so the series list below
            // shows the trade series.
            Assert.Equal(new[] { "Trade", "Bar Time 60" }, types.Nodes.Cast<BrireTo.Controls.TreeNodeBase>().Select(p => p.Text));
            // Only symbol and count are compared, sorted, because the remaining columns hold times
            // and the listing order is not relied on: IBM has 1 trade, MSFT 2.
            Assert.Equal(new[] { "IBM|1", "MSFT|2" }, Rows(Find<ListView>(control, "lvSeries")).Select(p => string.Join("|", p.Split('|').Take(2))).OrderBy(p => p));

            host.Controls.Add(control);
            host.Show();
            // Focusing the bar type lists MSFT's single bar, shown with the bar's end time as both
            // first and last time.
            types.FocusedNode = types.Nodes[1];
            var series = Find<ListView>(control, "lvSeries");
            Assert.Equal(new[] { "MSFT|1|" + time.AddMinutes(1) + "|" + time.AddMinutes(1) }, Rows(series));
            Instrument viewed = null;
            control.ViewData += (s, e) => viewed = e.Instrument;
            series.Items[0].Selected = true;
            // With the row selected, a double-click raises ViewData for its instrument.
            Raise(series, "OnDoubleClick");
            Assert.Same(msft, viewed);

            // a series stored while the manager is open shows
            framework.DataManager.Save(ibm, new Bid(time, venue.Id, ibm.Id, 149, 5));
            // The new Bid type appears asynchronously, so the test polls until a third type node
            // exists rather than asserting at once.
            Assert.True(BrireTo.Tests.Shell.ShellTestSupport.WaitFor(() => types.Nodes.Count == 3, 5));
        }

        [Fact]
        public void InstrumentDataShowsTheFocusedSeriesInTheViewerOfItsType()
        {
            var time = new DateTime(2024, 1, 2, 10, 0, 0);
            framework.DataManager.Save(msft, new News(time, venue.Id, msft.Id, 0, "http://127.0.0.1/1", "MSFT rises", "MSFT opened at 100"));
            framework.DataManager.Save(msft, new Snapshot(time, venue.Id, msft.Id, SnapshotType.Market, new Dictionary<string, object> { { "price", 100.5 }, { "volume", 20 } }));
            var control = new InstrumentData { Dock = DockStyle.Fill };
            host.Controls.Add(control);
            host.Show();
            // The third Init argument fixes the instrument whose stored series are listed.
            control.Init(framework, null, msft);

            var series = Find<TreeList>(control, "trvSeries");
            // Focuses the series node of the given data type and returns the first row of the
            // viewer then shown; the control must hold exactly one viewer.
            Func<byte, string[]> shown = dataType =>
            {
                series.FocusedNode = series.Nodes.Cast<DataSeriesViewItem>().Single(p => p.DataType == dataType);
                return BrireTo.Tests.Shell.ShellTestSupport.Descendants(control).OfType<DataObjectViewer>().Single().GetRow(0);
            };
            // Columns: row number, time, headline and text of the news item.
            Assert.Equal(new[] { "1", time.ToString(), "MSFT rises", "MSFT opened at 100" }, shown(BrireTo.Data.DataType.News));
            // Snapshot values are flattened to name=value pairs separated by spaces.
            Assert.Equal(new[] { "1", time.ToString(), "Market", "price=100.5 volume=20" }, shown(EventTypeId.Snapshot));
        }
    }
}
