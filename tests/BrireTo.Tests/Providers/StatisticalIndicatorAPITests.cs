/*
 * Checks the StatisticalIndicatorAPI provider against the local indicators server from the base
 * class. It covers streaming over a websocket, a refused password, historical bars, snapshots and
 * news through the base class's Request helper, and instrument definitions narrowed by a filter.
 * Historical requests need no Connect; the provider is only created and registered. Each test
 * waits on the framework's dispatched events, and ticks are told apart by instrument id and type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.SI;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.Providers
{
    public class StatisticalIndicatorAPITests : ProviderServersTest
    {
        /// <summary>
        /// The default password matches the "guest:guest" credentials the server was started with.
        /// REST and stream share the server's one port, one over http and one over ws.
        /// </summary>
        private StatisticalIndicatorAPI Create(string password = "guest")
        {
            return Add(new StatisticalIndicatorAPI(Framework)
            {
                RestURL = "http://127.0.0.1:" + Indicators.Port + "/",
                StreamURL = "ws://127.0.0.1:" + Indicators.Port + "/",
                Password = password,
                RequestMinInterval = 0,
            });
        }

        [Fact]
        public void StreamsBidAskAndTradeOfSubscribedSymbols()
        {
            var provider = Create();
            Assert.True(provider.Connect(5000), string.Join("; ", Errors));
            var index = AddInstrument(InstrumentType.Index, "INDU:IND");
            provider.Subscribe(index);

            // The trade and the bid are each the first of their kind for this index, with ticks of
            // other instruments skipped.
            var trade = (Trade)Quotes.Next(p => p.InstrumentId == index.Id && p is Trade);
            var bid = (Bid)Quotes.Next(p => p.InstrumentId == index.Id && p is Bid);
            Assert.Equal(provider.Id, trade.ProviderId);
            // The bid must sit at or below the trade price, and by at most 1%.
            Assert.InRange(bid.Price / trade.Price, 0.99, 1.0);

            // Disconnect is only confirmed by waiting, since IsDisconnected is polled rather than
            // checked at once.
            provider.Disconnect();
            WaitFor(() => provider.IsDisconnected);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            var provider = Create("wrong");
            Assert.False(provider.Connect(1000));
            // A wrong password fails the connect with an error containing "Unable to connect", and
            // the provider stays disconnected.
            Assert.Contains("Unable to connect", Errors.Next());
            Assert.True(provider.IsDisconnected);
        }

        [Fact]
        public void DailyAndIntradayBarsOfTheRange()
        {
            var provider = Create();
            var index = AddInstrument(InstrumentType.Index, "UKX:IND");

            // Worked: from 9 days back to today at 86400 gives 10 daily bars, so both ends are
            // included. The first opens 9 days back and each closes one day after it opens.
            var (daily, end) = Request(provider, index, HistoricalDataType.Bar, DateTime.Today.AddDays(-9), DateTime.Today, 86400);
            Assert.Equal(RequestResult.Completed, end.Result);
            var bars = daily.Cast<Bar>().ToArray();
            Assert.Equal(10, bars.Length);
            Assert.Equal(DateTime.Today.AddDays(-9), bars[0].OpenDateTime);
            Assert.All(bars, p => Assert.Equal(p.OpenDateTime.AddDays(1), p.CloseDateTime));

            // Worked: from 21:00 yesterday to midnight at 3600 gives four bars, opening at 21:00,
            // 22:00, 23:00 and 00:00, so the end hour is included.
            var from = DateTime.Today.AddHours(-3);
            var intraday = Request(provider, index, HistoricalDataType.Bar, from, DateTime.Today, 3600).Objects.Cast<Bar>().ToArray();
            Assert.Equal(new[] { from, from.AddHours(1), from.AddHours(2), from.AddHours(3) }, intraday.Select(p => p.OpenDateTime));
        }

        [Fact]
        public void SnapshotAndNewsOfTheSymbol()
        {
            var provider = Create();
            var stock = AddInstrument(InstrumentType.Stock, "AAPL:US");

            // A snapshot request yields exactly one Snapshot, whose Data reads as a dictionary of
            // named fields.
            var snapshot = Assert.IsType<Snapshot>(Assert.Single(Request(provider, stock, HistoricalDataType.Snapshot, DateTime.Today, DateTime.Now).Objects));
            Assert.Equal("Apple", ((IDictionary<string, object>)snapshot.Data)["Name"]);

            var from = DateTime.Today.AddDays(-5);
            // Five days back to now yields five news items, each a closing headline for the
            // symbol.
            var (objects, end) = Request(provider, stock, HistoricalDataType.News, from, DateTime.Now);
            Assert.Equal(RequestResult.Completed, end.Result);
            var news = objects.Cast<News>().ToArray();
            Assert.Equal(5, news.Length);
            Assert.All(news, p => Assert.StartsWith("AAPL:US closes at ", p.Headline));
        }

        [Fact]
        public void ListsCountriesTheirMarketsCurrenciesAndCommodities()
        {
            var provider = Create();
            // The wildcard "United*" is expected to keep only the two countries starting with it,
            // along with their markets, currencies and commodities.
            provider.InstrumentFilterStr = "{\"Countries\":[\"United*\"]}";
            var instruments = new List<Instrument>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => instruments.AddRange(definition.Instruments);
            var ends = new System.Collections.Concurrent.BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);

            // Definitions may arrive in several events, so they are gathered into one list until
            // the end event.
            provider.Send(new InstrumentDefinitionRequest());

            Assert.Equal(RequestResult.Completed, ends.Next().Result);
            Assert.Equal(new[] { "United Kingdom", "United States" }, instruments.Where(p => p.Type == InstrumentType.Country).Select(p => p.Symbol).OrderBy(p => p));
            var bond = instruments.Single(p => p.Type == InstrumentType.Bond);
            Assert.Equal("USGG10YR", bond.Symbol);
            // The bond's plain Symbol drops the ":IND" that its symbol for this provider keeps.
            Assert.Equal("USGG10YR:IND", bond.GetSymbol(provider.Id));
            Assert.Equal(new[] { "EURJPY", "EURUSD", "GBPJPY", "GBPUSD" }, instruments.Where(p => p.Type == InstrumentType.Currency).Select(p => p.Symbol).OrderBy(p => p));
            Assert.Equal("CL1", instruments.Single(p => p.Type == InstrumentType.Commodity).Symbol);
        }

        [Fact]
        public void AnUnsupportedBarSizeFails()
        {
            // A 120-second bar size is not accepted, so the request ends as Fail with the reason
            // in its text rather than raising.
            var end = Request(Create(), AddInstrument(InstrumentType.Index, "UKX:IND"), HistoricalDataType.Bar, DateTime.Today, DateTime.Now, 120).End;
            Assert.Equal(RequestResult.Fail, end.Result);
            Assert.Equal("Unsupported BarSize - 120", end.Text);
        }

        /// <summary>
        /// Same polling as ProviderTest.WaitFor: every 10 ms for up to 5 seconds, then one final
        /// assertion.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < until)
                System.Threading.Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
