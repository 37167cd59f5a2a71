/*
 * Starts the framework and providers as the splash screen does, by invoking its private tasks,
 * against a local stream server. It then uses providers 49, 74 and 68 through the program's own
 * forms: a new order form, a quote monitor and the historical data import window. Each test has
 * its own XDG config folder, so only the settings a test saves with a separate Framework before
 * Start are read by the providers. Fills, quotes and stored series are awaited by polling. Stored
 * series are deleted before and after each import so that counts start from nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.BBG.API;
using BrireTo.Controls.TradingTools;
using BrireTo.Docking.WinForms;
using BrireTo.Multi;
using BrireTo.Shared;
using BrireTo.ST;
using BrireTo.Tests.Shell;
using DevExpress.XtraEditors;
using StreamServer;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.Program
{
    /// <summary>
    /// The providers the splash screen registers beside provider 47, used as the program's windows
    /// use them.
    /// </summary>
    [Collection("Shell")]
    public class ProvidersAtStartTests : IDisposable
    {
        /// <summary>
        /// Read at construction, before the constructor replaces it, and restored in Dispose.
        /// </summary>
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly Form host = new Form { Width = 1000, Height = 800 };
        /// <summary>
        /// The providers and saved sessions are given server.Port, read once the server has
        /// started.
        /// </summary>
        private readonly Server server = new Server(new Settings { Port = 0, QuoteIntervalMs = 50 });

        public ProvidersAtStartTests()
        {
            // a user's config folder of its own, so that no provider settings of an earlier run are read
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ShellTestSupport.NewTempFolder().FullName);
            server.Start();
        }

        public void Dispose()
        {
            // Only some tests set a dock manager, hence the null check.
            TorleTor.Global.DockManager?.CloseAll(true);
            TorleTor.Global.DockManager = null;
            host.Dispose();
            if (TorleTor.Global.Framework != null)
            {
                TorleTor.Global.Framework.IsDisposable = true;
                TorleTor.Global.Framework.Dispose();
            }
            server.Stop();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        /// <summary>
        /// The splash screen's framework and provider tasks.
        /// </summary>
        private Framework Start()
        {
            // Must run after a test saves its settings, since Task_AddProviders reads them.
            // StreamPort points the providers at this test's server.
            TorleTor.Global.Setup = new TorleTor.SetupInfo();
            TorleTor.Global.AppSettings = new AppSettings { StreamHost = "127.0.0.1", StreamPort = server.Port };
            var splash = new TorleTor.SplashScreen();
            // Order matters: providers are added to the framework the first task creates.
            foreach (var task in new[] { "Task_InitFramework", "Task_AddProviders" })
                typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
            splash.Dispose();
            host.Show();
            return TorleTor.Global.Framework;
        }

        /// <summary>
        /// Adds the instrument only when none has this symbol, then returns the manager's copy. A
        /// symbol already present keeps its existing instrument and type.
        /// </summary>
        private static Instrument GetInstrument(Framework framework, InstrumentType type, string symbol)
        {
            if (framework.InstrumentManager.Get(symbol) == null)
                framework.InstrumentManager.Add(new Instrument(type, symbol));
            return framework.InstrumentManager.Get(symbol);
        }

        /// <summary>
        /// A new order form on the provider: once it shows an ask, its ask button buys.
        /// </summary>
        private Order BuyFromNewOrderForm(Framework framework, Instrument instrument, int providerId, decimal qty)
        {
            // Docked into the shown host so the form is laid out and displayed like the program's
            // own.
            var form = new NewOrderForm { Dock = DockStyle.Fill };
            host.Controls.Add(form);
            form.Init(framework, null);
            // Targets the instrument and route, with the given quantity, for the buy the ask
            // button sends.
            form.SetArgs(new NewOrderFormEventArgs(instrument, providerId) { Qty = qty });
            var ask = (SimpleButton)form.Controls.Find("btnAsk", true).Single();
            // The ask button's text parses as a number only once a quote has arrived, so the click
            // waits for a live quote.
            Assert.True(ShellTestSupport.WaitFor(() => double.TryParse(ask.Text, out _), 10), "no ask shown");
            ask.PerformClick();
            // Single expects exactly one order on this instrument in the framework, the one just
            // sent.
            var order = framework.OrderManager.Orders.Single(p => p.Instrument == instrument);
            Assert.True(ShellTestSupport.WaitFor(() => order.Status == OrderStatus.Filled, 10), "not filled: " + order.Status);
            // Side, quantity and route are compared as one tuple, so a failure shows all three.
            Assert.Equal((OrderSide.Buy, qty, providerId), (order.Side, order.Qty, order.RouteId));
            return order;
        }

        /// <summary>
        /// Provider 49 and its copies are registered with their saved sessions; 49 is found as a
        /// data and an execution provider, so a new order form on it shows the stream server's
        /// quotes and its order is filled.
        /// </summary>
        [Fact]
        public void MultiProvidersAreRegisteredAndANewOrderGoesThroughProvider49()
        {
            // provider 49's sessions as the program saved them at an earlier exit
            using (var saved = new Framework("ProvidersAtStartTests"))
            {
                // One data and one execution session, both on the stream server. The cast gives
                // the array the Multi element type the Sessions property is assigned from.
                var sessions = new[] { SessionType.DATA, SessionType.EXECUTION }
                    .Select(p => (BrireTo.Multi.SessionInfo)new BrireTo.ST.SessionInfo { Type = p, Host = "127.0.0.1", Port = server.Port, Username = "BrireTo", Password = "BrireTo" });
                // Written under the config home the constructor set, so Start finds these
                // sessions.
                saved.ProviderManager.SaveSettings(new BriretoSTREAMmulti(saved) { Sessions = sessions.ToArray() });
            }
            var framework = Start();
            // Providers 60 and 61 are registered beside 49, each under its own name.
            Assert.Equal(new[] { "Brireto STREAM (multi)", "Brireto Stream 1", "Brireto Stream 2" },
                new[] { 49, 60, 61 }.Select(p => framework.ProviderManager.GetDataProvider(p).Name));
            var multi = framework.ProviderManager.GetExecutionProvider(49);
            // One object serves as both the data and the execution provider, checked by reference.
            Assert.Same(multi, framework.ProviderManager.GetDataProvider(49));
            Assert.True(multi.Connect(5000));
            // Connecting opens one stream session per saved session, two in all.
            Assert.Equal(2, server.StreamSessions.Count());

            BuyFromNewOrderForm(framework, GetInstrument(framework, InstrumentType.FX, "EURUSD"), 49, 1000);
            multi.Disconnect();
        }

        /// <summary>
        /// Provider 74 connects on its stand-in session; its quote monitor shows quotes, a new
        /// order on it is filled, and its intraday bars are imported into the data manager.
        /// </summary>
        [Fact]
        public void Provider74GivesQuotesInAQuoteMonitorFillsAnOrderAndImportsIntradayBars()
        {
            var framework = Start();
            var bloomberg = Assert.IsType<Bloomberg>(framework.ProviderManager.GetExecutionProvider(74));
            Assert.Same(bloomberg, framework.ProviderManager.GetDataProvider(74));
            Assert.True(bloomberg.Connect(5000));
            var ibm = GetInstrument(framework, InstrumentType.Stock, "IBM US Equity");
            var manager = new DockManager(host);
            // The global dock and timer managers are set before any window is opened through them.
            TorleTor.Global.DockManager = manager;
            TorleTor.Global.TimerManager = new TimerManager();

            var monitor = (QuoteMonitor)manager.Open(typeof(QuoteMonitorWindow), bloomberg).Control;
            monitor.AddInstrument(ibm);
            // The monitor's first control is a list with one row per instrument. The wait needs
            // sub-items 2 and 3 of that row filled.
            var row = ((ListView)monitor.Controls[0]).Items.Cast<ListViewItem>().Single();
            Assert.True(ShellTestSupport.WaitFor(() => row.SubItems[2].Text != "" && row.SubItems[3].Text != "", 10), "no quotes shown");

            var order = BuyFromNewOrderForm(framework, ibm, 74, 100);
            // The first execution report of the filled order is New.
            Assert.Equal(ExecType.New, order.Reports.First().ExecType);

            // the bars go to the framework's stored series: one left by an earlier run goes first
            Func<DataSeries> bars = () => framework.DataManager.GetDataSeries(ibm, BrireTo.Data.DataType.Bar, BarType.Time, 60);
            if (bars() != null)
                framework.DataManager.DeleteDataSeries(bars());
            var import = manager.Open(typeof(ImportHistoricalDataWindow), bloomberg);
            var instruments = ShellTestSupport.GetField<ListBox>(import, "lstInstruments");
            instruments.SelectedItem = ibm.Symbol;
            ShellTestSupport.GetField<ComboBox>(import, "cbxDataType").SelectedIndex = 2;
            ShellTestSupport.GetField<NumericUpDown>(import, "numBarSize").Value = 60;
            // 09:30 to 16:00 today is 6.5 hours. At one bar per 60 seconds that gives the 390 bars
            // awaited below.
            ShellTestSupport.GetField<DateTimePicker>(import, "dtpFrom").Value = DateTime.Today.AddHours(9.5);
            ShellTestSupport.GetField<DateTimePicker>(import, "dtpTo").Value = DateTime.Today.AddHours(16);
            ShellTestSupport.GetField<Button>(import, "btnStart").PerformClick();
            // Exactly 390 are required, so bars left over from an earlier run, or duplicated bars,
            // fail the count.
            Assert.True(ShellTestSupport.WaitFor(() => bars()?.Count == 390, 10), "bars stored: " + bars()?.Count);
            // Deleted again so that a later run starts from no stored bars.
            framework.DataManager.DeleteDataSeries(bars());
            bloomberg.Disconnect();
        }

        /// <summary>
        /// Provider 68, with the kinds of news and snapshots its saved settings choose, imports an
        /// instrument's news and snapshot through the import window into the stored series.
        /// </summary>
        [Fact]
        public void Provider68ImportsNewsAndASnapshotIntoTheDataManager()
        {
            // A separate financials server for provider 68, stopped in finally.
            var financials = new ProviderServers.FinancialsServer(0, "BrireTo", new ProviderServers.Market());
            financials.Start();
            try
            {
                using (var saved = new Framework("ProvidersAtStartTests"))
                {
                    // Stock news and profile snapshots are switched on in the saved settings,
                    // which Start reads. The imports below depend on them.
                    var settings = new BrireTo.FIN.FinancialsAPI(saved) { BaseURL = "http://127.0.0.1:" + financials.Port + "/api/", APIKey = "BrireTo" };
                    settings.NewsFilter.StockNews = true;
                    settings.SnapshotFilter.Profile = true;
                    saved.ProviderManager.SaveSettings(settings);
                }
                var framework = Start();
                var fin = Assert.IsType<BrireTo.FIN.FinancialsAPI>(framework.ProviderManager.GetProvider(68));
                Assert.True(fin.Connect(5000));
                var aapl = GetInstrument(framework, InstrumentType.Stock, "AAPL");
                // The stored series of one data type for the instrument, or null when none exists.
                Func<byte, DataSeries> stored = p => framework.DataManager.GetDataSeries(aapl, p);
                // Leftover series are removed first. Where skips the types that have no series
                // yet.
                foreach (var series in new[] { stored(BrireTo.Data.DataType.News), stored(EventTypeId.Snapshot) }.Where(p => p != null))
                    framework.DataManager.DeleteDataSeries(series);
                var manager = new DockManager(host);
                TorleTor.Global.DockManager = manager;

                var import = manager.Open(typeof(ImportHistoricalDataWindow), fin);
                ShellTestSupport.GetField<ListBox>(import, "lstInstruments").SelectedItem = aapl.Symbol;
                ShellTestSupport.GetField<DateTimePicker>(import, "dtpFrom").Value = DateTime.Today.AddDays(-7);
                ShellTestSupport.GetField<DateTimePicker>(import, "dtpTo").Value = DateTime.Now;
                var types = ShellTestSupport.GetField<ComboBox>(import, "cbxDataType");
                // Each type is picked by its display text and imported by its own Start click. The
                // imports may still be running when the loop ends, hence the wait.
                foreach (string type in new[] { "News", "Snapshot" })
                {
                    types.SelectedItem = types.Items.Cast<object>().Single(p => p.ToString() == type);
                    ShellTestSupport.GetField<Button>(import, "btnStart").PerformClick();
                }
                // News needs at least one item, the snapshot exactly one.
                Assert.True(ShellTestSupport.WaitFor(() => stored(BrireTo.Data.DataType.News)?.Count > 0 && stored(EventTypeId.Snapshot)?.Count == 1, 10), "news and snapshot not stored");
                Assert.StartsWith("AAPL ", ((News)stored(BrireTo.Data.DataType.News)[0]).Headline);
                Assert.Contains("companyName=Apple Inc.", stored(EventTypeId.Snapshot)[0].ToString());
                framework.DataManager.DeleteDataSeries(stored(BrireTo.Data.DataType.News));
                framework.DataManager.DeleteDataSeries(stored(EventTypeId.Snapshot));
                fin.Disconnect();
            }
            finally
            {
                financials.Stop();
            }
        }
    }
}
