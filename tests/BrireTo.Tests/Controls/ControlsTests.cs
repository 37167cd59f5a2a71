/*
 * Each test builds one WinForms or DevExpress control on a fresh framework holding TestVenue and
 * MSFT. It drives the control through Init, emitted data or orders, and reads the result back from
 * the control's ListView or GridView. The export tests write a grid or a list to an Excel
 * worksheet or to CSV held in memory, and they compare the exact output, built with the culture's
 * list separator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Controls.Instruments;
using BrireTo.Controls.Orders;
using BrireTo.Controls.Providers;
using BrireTo.Controls.Tools;
using BrireTo.Controls.TradingTools;
using BrireTo.ExcelLib;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireTo.Tests.Controls
{
    using InstrumentList = BrireTo.Controls.Instruments.InstrumentList;
    using OrderBook = BrireTo.Controls.TradingTools.OrderBook;

    /// <summary>
    /// A venue written for the tests: subscriptions are recorded, orders are accepted on send and
    /// cancelled on cancel, each through an execution report.
    /// </summary>
    public class TestVenue : Provider, IDataProvider, IExecutionProvider
    {
        /// <summary>
        /// Subscribe appends and Unsubscribe removes one matching entry, so a test can compare this
        /// list with the instruments a control subscribed.
        /// </summary>
        public readonly List<Instrument> Subscribed = new List<Instrument>();

        public TestVenue(Framework framework) : base(framework)
        {
            // The tests stamp the data they emit with venue.Id, and the quote monitor test relies
            // on data carrying another id being left out.
            id = 90;
            name = "TestVenue";
        }

        public override void Subscribe(Instrument instrument) => Subscribed.Add(instrument);

        public override void Unsubscribe(Instrument instrument) => Subscribed.Remove(instrument);

        /// <summary>
        /// Every command gets exactly one report for its order: Send makes it New, and Cancel makes
        /// it Cancelled with nothing left. Any other command type emits the report with the
        /// ExecType and status the constructor gave it.
        /// </summary>
        public override void Send(ExecutionCommand command)
        {
            var report = new ExecutionReport(command.Order);
            if (command.Type == ExecutionCommandType.Send)
            {
                report.ExecType = ExecType.New;
                report.OrdStatus = OrderStatus.New;
            }
            else if (command.Type == ExecutionCommandType.Cancel)
            {
                report.ExecType = ExecType.Cancelled;
                report.OrdStatus = OrderStatus.Cancelled;
                report.LeavesQty = 0;
            }
            EmitExecutionReport(report);
        }
    }

    /// <summary>
    /// Tests in the Controls collection, from this class and from any other class that names it,
    /// run one after another rather than in parallel.
    /// </summary>
    [Collection("Controls")]
    public class ControlsTests : IDisposable
    {
        private readonly Framework framework = new Framework("ControlsTest");
        private readonly TestVenue venue;
        private readonly Instrument msft = new Instrument(InstrumentType.Stock, "MSFT");

        public ControlsTests()
        {
            venue = new TestVenue(framework);
            framework.ProviderManager.AddProvider(venue);
            framework.InstrumentManager.Add(msft);
        }

        public void Dispose() => framework.Dispose();

        /// <summary>
        /// Single throws unless the control has exactly one ListView among its direct children.
        /// </summary>
        private static ListView List(Control control) => control.Controls.OfType<ListView>().Single();

        private static string[] Row(ListViewItem item) => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(p => p.Text).ToArray();

        [Fact]
        public void InstrumentListAddsAndRemovesInstruments()
        {
            var list = new InstrumentList();
            // Init fills the list from the framework's instruments, so MSFT, added in the
            // constructor, is the only row.
            list.Init(framework, null);
            Assert.Equal(new[] { "MSFT" }, List(list).Items.Cast<ListViewItem>().Select(p => p.Text));

            var ibm = list.AddInstrument(InstrumentType.Stock, "IBM", "International Business Machines");
            Assert.Same(ibm, framework.InstrumentManager["IBM"]);
            Assert.Contains(List(list).Items.Cast<ListViewItem>(), p => p.Tag == ibm && Row(p)[3] == "International Business Machines");
            // Adding a symbol the framework already holds throws instead of making a second
            // instrument.
            Assert.Throws<ArgumentException>(() => list.AddInstrument(InstrumentType.Stock, "IBM"));

            list.RemoveInstrument(ibm);
            Assert.Null(framework.InstrumentManager["IBM"]);
            Assert.DoesNotContain(List(list).Items.Cast<ListViewItem>(), p => p.Tag == ibm);
        }

        [Fact]
        public void QuoteMonitorShowsBidsAndAsksAsTheyArrive()
        {
            var monitor = new QuoteMonitor();
            monitor.Init(framework, null);
            // The second Init, given the venue and a list holding MSFT, subscribes MSFT at once.
            monitor.Init(venue, venue, null, new BrireTo.InstrumentList { msft }, false);
            Assert.Equal(new[] { msft }, venue.Subscribed);

            venue.EmitData(new Bid(DateTime.Now, venue.Id, msft.Id, 99.5, 300));
            venue.EmitData(new Ask(DateTime.Now, venue.Id, msft.Id, 100.25, 200));
            venue.EmitData(new Bid(DateTime.Now, venue.Id + 1, msft.Id, 1, 1));   // another provider's bid is not shown

            var row = Row(List(monitor).Items[0]);
            // The first five columns are symbol, bid size, bid, ask and ask size, with prices
            // shown to two decimals, so 99.5 appears as 99.50.
            Assert.Equal(new[] { "MSFT", "300", "99.50", "100.25", "200" }, row.Take(5));

            monitor.Close(new CancelEventArgs());
            Assert.Empty(venue.Subscribed);
        }

        [Fact]
        public void OrderBookShowsLevel2()
        {
            var book = new OrderBook();
            book.Init(framework, null, new OrderBookEventArgs(msft, venue.Id));
            venue.EmitData(new Level2Snapshot(DateTime.Now, venue.Id, msft.Id,
                new[] { new Bid(DateTime.Now, venue.Id, msft.Id, 99, 10), new Bid(DateTime.Now, venue.Id, msft.Id, 98, 20) },
                new[] { new Ask(DateTime.Now, venue.Id, msft.Id, 101, 5), new Ask(DateTime.Now, venue.Id, msft.Id, 102, 7) }));

            var view = (GridView)book.Controls.OfType<GridControl>().Single().MainView;
            // the book refreshes on a thread-pool timer, late while other tests keep the pool busy
            for (int i = 0; i < 150 && view.RowCount < 4; i++)
                Thread.Sleep(100);
            book.Close(new CancelEventArgs());

            // asks from the highest down, then bids from the highest down
            Assert.Equal(new object[] { 102.0, 101.0, 99.0, 98.0 }, Enumerable.Range(0, 4).Select(i => view.GetRowCellValue(i, "Price")));
            // Row 0 is the 102 ask with size 7 and row 3 is the 98 bid with size 20; sizes read
            // back as decimals.
            Assert.Equal(7m, view.GetRowCellValue(0, "AskSize"));
            Assert.Equal(20m, view.GetRowCellValue(3, "BidSize"));
        }

        [Fact]
        public void OrderManagerCancelsAnOrder()
        {
            // The window reads execution reports from this queue, which the dispatcher's handler
            // fills.
            var queue = new PermanentQueue<Event>();
            framework.EventManager.Dispatcher.ExecutionReport += (s, report) => queue.Enqueue(report);
            var control = new OrderManagerWindow();
            control.Init(framework, null);
            control.Init(queue);

            var order = new Order(venue, msft, OrderType.Limit, OrderSide.Buy, 100, 99.5);
            framework.OrderManager.Send(order);
            // The row is checked after UpdateGUI, and column 9 holds the order status.
            control.UpdateGUI();
            Assert.Equal(OrderStatus.New.ToString(), Row(List(control).Items[0])[9]);

            control.Cancel(order);
            control.UpdateGUI();
            Assert.Equal(OrderStatus.Cancelled, order.Status);
            // The cancel updates the order's existing row instead of adding one, so the list still
            // has a single item.
            Assert.Equal(OrderStatus.Cancelled.ToString(), Row(List(control).Items.Cast<ListViewItem>().Single())[9]);
        }

        [Fact]
        public void ProviderErrorListShowsAProviderError()
        {
            var list = new ProviderErrorList();
            list.Init(framework, null);
            venue.EmitError(7, 502, "Market closed");
            // The error does not appear until UpdateGUI runs.
            Assert.Empty(List(list).Items);

            list.UpdateGUI();
            var row = Row(List(list).Items.Cast<ListViewItem>().Single());
            // The first column is skipped; the rest are the provider name, the error type, the two
            // numbers passed and the text.
            Assert.Equal(new[] { "TestVenue", "Error", "7", "502", "Market closed" }, row.Skip(1));
        }

        [Fact]
        public void OutputShowsWhatIsWrittenToTheConsole()
        {
            var before = Console.Out;
            // Output takes over Console.Out while it is open, and Close puts the previous writer
            // back, which Assert.Same checks.
            var output = new Output();
            output.Init(framework, null);
            Console.WriteLine("strategy started");
            output.Close(new CancelEventArgs());

            Assert.Equal("strategy started" + Environment.NewLine, output.Controls.OfType<TextBox>().Single().Text);
            Assert.Same(before, Console.Out);
        }

        /// <summary>
        /// A strategy with a single parameter, enough to build an InstrumentsNode from.
        /// </summary>
        public class PerInstrumentStrategy : InstrumentStrategy
        {
            [Parameter]
            public int Qty = 1;

            public PerInstrumentStrategy(Framework framework) : base(framework, "PerInstrument") { }
        }

        [Fact]
        public void AnInstrumentRemovedFromAnInstrumentStrategyCanBeAddedAgain()
        {
            var instruments = new InstrumentsNode(new PerInstrumentStrategy(framework));
            instruments.Add(new InstrumentNode(msft));
            // The same instrument is removed and then added again; the second Add must succeed and
            // leave exactly one node.
            instruments.Remove(instruments.InstrumentNodes[0]);

            instruments.Add(new InstrumentNode(msft));
            Assert.Same(msft, instruments.InstrumentNodes.Single().Instrument);
        }

        /// <summary>
        /// Grid columns bind to these properties by name, and Date is the value the exports' date
        /// range filters on.
        /// </summary>
        public class ExportRow
        {
            public string Symbol { get; set; }
            public DateTime Date { get; set; }
            public double Price { get; set; }
        }

        /// <summary>
        /// The data type names the data windows show agree with the core's objects' type ids.
        /// </summary>
        [Fact]
        public void DataTypeNamesAgreeWithTheCoreTypeIds()
        {
            var objects = new DataObject[] { new Trade(), new Quote(), new Bid(), new Ask(), new Bar(), new Fundamental(), new Financing(), new Snapshot(), new News() };
            Assert.Equal(new[] { "Trade", "Quote", "Bid", "Ask", "Bar", "Fundamental", "Financing", "Snapshot", "News" },
                objects.Select(p => BrireTo.Controls.Data.DataTypeConverter.Convert(p.TypeId)));
        }

        [Fact]
        public void GridExportsToAnExcelWorksheet()
        {
            var grid = new GridControl();
            var view = new GridView(grid);
            grid.MainView = view;
            view.Columns.AddVisible("Symbol");
            view.Columns.AddVisible("Date");
            // Price is shown under the caption Last Price, and the header row takes the captions
            // rather than the field names.
            view.Columns.AddVisible("Price", "Last Price");
            grid.DataSource = new List<ExportRow>
            {
                new ExportRow { Symbol = "MSFT", Date = new DateTime(2024, 1, 2), Price = 1.5 },
                new ExportRow { Symbol = "IBM", Date = new DateTime(2024, 3, 1), Price = 2.5 },
            };

            var excel = new Excel();
            var sheet = excel.Workbooks.Add().Worksheets[1];
            // Only rows whose date falls in the given range are written, and MSFT's row does.
            view.CopyDataToWorksheet(sheet, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));

            Assert.Equal(new object[] { "Symbol", "Date", "Last Price" }, new[] { 1, 2, 3 }.Select(c => sheet.GetRange(1, c).Value));
            Assert.Equal("MSFT", sheet.GetRange(2, 1).Value);
            // The price is written as text in the current culture's format, hence the comparison
            // with 1.5.ToString().
            Assert.Equal(1.5.ToString(), sheet.GetRange(2, 3).Value);
            // IBM falls outside the dates and leaves its row empty
            Assert.Null(sheet.GetRange(3, 1).Value);
        }

        private static string Csv(Action<StreamWriter> export)
        {
            var stream = new MemoryStream();
            // The writer is disposed, which flushes it, before the bytes are read; ToArray still
            // works on the closed MemoryStream.
            using (var writer = new StreamWriter(stream))
                export(writer);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// A value holding the list separator or a quote is quoted, and the empty new row at the
        /// bottom of a grid that allows adding rows is left out of a date-filtered export.
        /// </summary>
        [Fact]
        public void GridsExportToCsvWithQuotedValuesAndWithoutTheNewRow()
        {
            // The list separator depends on the culture, so the expected text is built from it
            // rather than written out fixed.
            string sep = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            var date = new DateTime(2024, 1, 2);
            // With a comma separator the value A, "B" is written as "A, ""B""", that is, wrapped
            // in quotes with each inner quote doubled. The export ends with an extra line end
            // after the last row.
            string expected = "Symbol" + sep + "Date\r\n\"A" + sep + " \"\"B\"\"\"" + sep + date + "\r\n" + Environment.NewLine;

            var dataGrid = new DataGridViewBase();
            dataGrid.Columns.Add("Symbol", "Symbol");
            dataGrid.Columns.Add("Date", "Date");
            dataGrid.Rows.Add("A" + sep + " \"B\"", date);
            // The DataGridView's last row is the empty new row, which the export must skip.
            Assert.True(dataGrid.Rows[dataGrid.RowCount - 1].IsNewRow);
            Assert.Equal(expected, Csv(w => dataGrid.WriteDataToCsv(w, 1, date, date)));

            var grid = new GridControl();
            var view = new GridView(grid);
            view.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            grid.MainView = view;
            view.Columns.AddVisible("Symbol");
            view.Columns.AddVisible("Date");
            grid.DataSource = new List<ExportRow> { new ExportRow { Symbol = "A" + sep + " \"B\"", Date = date } };
            Assert.Equal(2, view.RowCount);
            Assert.Equal(expected, Csv(w => view.WriteDataToCsv(w, 1, date, date)));
        }

        [Fact]
        public void ListExportsToCsvOneLinePerItem()
        {
            string sep = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            var list = new ListViewBase();
            list.Columns.Add("Symbol");
            list.Columns.Add("Price");
            list.Columns.Add("Text");
            // MSFT has no third subitem, so its line is written with an empty last field.
            list.Items.Add(new ListViewItem(new[] { "MSFT", "1.5" }));
            list.Items.Add(new ListViewItem(new[] { "IBM", "2.5", "a" + sep + "b" }));

            // With the widest date range every item is written, and the value that holds the
            // separator is quoted.
            Assert.Equal("Symbol" + sep + "Price" + sep + "Text\r\n" + "MSFT" + sep + "1.5" + sep + "\r\n" + "IBM" + sep + "2.5" + sep + "\"a" + sep + "b\"\r\n" + Environment.NewLine,
                Csv(w => list.WriteDataToCsv(w, -1, DateTime.MinValue, DateTime.MaxValue)));
        }
    }
}
