/*
 * Tests the FinancialsAPI provider against a server that the ProviderServersTest base runs,
 * reached through Financials.Port. Each test connects a new provider through Connect and adds
 * instruments with AddInstrument. It then either subscribes for polled quotes or issues historical
 * and instrument requests, where Request returns the collected objects and the request's end
 * event. Bar and news counts depend on the clock at run time, so they are checked as ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.FIN;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.Providers
{
    public class FinancialsAPITests : ProviderServersTest
    {
        private FinancialsAPI Connect(string key = "BrireTo")
        {
            // The default key is the one the server accepts; the error test passes another and
            // checks where the refusal appears.
            var provider = Add(new FinancialsAPI(Framework) { BaseURL = "http://127.0.0.1:" + Financials.Port + "/api/", APIKey = key, ThrottleQuote = 100 });
            Assert.True(provider.Connect(5000));
            return provider;
        }

        [Fact]
        public void PollsQuotesOfStocksAndOfOtherInstruments()
        {
            var provider = Connect();
            var stock = AddInstrument(InstrumentType.Stock, "AAPL");
            var index = AddInstrument(InstrumentType.Index, "^GSPC");
            provider.Subscribe(stock);
            provider.Subscribe(index);

            // Next with a predicate skips events for other instruments. A stock yields both a
            // Trade and an Ask, with the ask 0.001 to 0.1 above the trade price.
            var trade = Quotes.Next(p => p.InstrumentId == stock.Id && p is Trade);
            var ask = (Ask)Quotes.Next(p => p.InstrumentId == stock.Id && p is Ask);
            Assert.Equal(provider.Id, trade.ProviderId);
            Assert.InRange(ask.Price - trade.Price, 0.001, 0.1);
            // The index is quoted differently from the stock, and its first event is a Bid.
            Assert.IsType<Bid>(Quotes.Next(p => p.InstrumentId == index.Id));

            provider.Unsubscribe(stock);
            provider.Unsubscribe(index);
        }

        [Fact]
        public void DailyBarsOpenAtTheirDateAndCloseADayLater()
        {
            var provider = Connect();
            var stock = AddInstrument(InstrumentType.Stock, "MSFT");
            // The bar size is in seconds: 86400 is one day. A 14-day window is expected to give 9
            // to 11 daily bars.
            var (objects, end) = Request(provider, stock, HistoricalDataType.Bar, DateTime.Today.AddDays(-14), DateTime.Today, 86400);

            Assert.Equal(RequestResult.Completed, end.Result);
            var bars = objects.Cast<Bar>().ToArray();
            Assert.InRange(bars.Length, 9, 11);
            Assert.All(bars, p => Assert.Equal(p.OpenDateTime.AddDays(1), p.CloseDateTime));
            Assert.All(bars, p => Assert.True(p.Low <= Math.Min(p.Open, p.Close) && p.High >= Math.Max(p.Open, p.Close)));
            // Assert.Equal compares the sequences element by element, so the bars must arrive
            // oldest first.
            Assert.Equal(bars.OrderBy(p => p.OpenDateTime), bars);
        }

        [Fact]
        public void IntradayBarsEndAtTheirStampAndStayInTheRange()
        {
            var provider = Connect();
            var stock = AddInstrument(InstrumentType.Stock, "IBM");
            var from = DateTime.Now.AddHours(-2);
            // Five-minute bars over two hours give 7200 / 300 = 24 bars, or 23 when the interval
            // at the edge is left out.
            var (objects, end) = Request(provider, stock, HistoricalDataType.Bar, from, DateTime.Now, 300);

            Assert.Equal(RequestResult.Completed, end.Result);
            var bars = objects.Cast<Bar>().ToArray();
            Assert.InRange(bars.Length, 23, 24);
            Assert.All(bars, p => Assert.Equal(p.OpenDateTime.AddMinutes(5), p.CloseDateTime));
            // Bars are kept by their close stamp, so a bar that opens just before from still
            // counts if it ends inside the range.
            Assert.All(bars, p => Assert.True(p.CloseDateTime >= from));
        }

        [Fact]
        public void SnapshotsAndNewsComeOfTheChosenKinds()
        {
            var provider = Connect();
            var stock = AddInstrument(InstrumentType.Stock, "AAPL");
            // With no snapshot kinds chosen, the request completes with no objects.
            var (none, noneEnd) = Request(provider, stock, HistoricalDataType.Snapshot, DateTime.Today, DateTime.Now);
            Assert.Empty(none);
            Assert.Equal(RequestResult.Completed, noneEnd.Result);

            // Profile turns on one snapshot kind, and StockNews is set now for the news request
            // below.
            provider.SnapshotFilter.Profile = true;
            provider.NewsFilter.StockNews = true;
            var snapshot = Assert.IsType<Snapshot>(Assert.Single(Request(provider, stock, HistoricalDataType.Snapshot, DateTime.Today, DateTime.Now).Objects));
            // Snapshot.Data is read as a dictionary of named fields.
            Assert.Equal("Apple Inc.", ((IDictionary<string, object>)snapshot.Data)["companyName"]);

            var from = DateTime.Today.AddDays(-7);
            var news = Request(provider, stock, HistoricalDataType.News, from, DateTime.Now).Objects.Cast<News>().ToArray();
            // News from the last 7 days is expected to hold 4 to 6 items, each headline starting
            // with the ticker and a space.
            Assert.InRange(news.Length, 4, 6);
            Assert.All(news, p => Assert.StartsWith("AAPL ", p.Headline));
            Assert.All(news, p => Assert.True(p.DateTime >= from));
        }

        [Fact]
        public void ListsStocksWithoutTheETFs()
        {
            var provider = Connect();
            var instruments = new List<Instrument>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => instruments.AddRange(definition.Instruments);
            var ends = new System.Collections.Concurrent.BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);

            // The Stock filter leaves the ETFs out. Distinct and OrderBy make the check ignore
            // duplicates across definitions and their arrival order.
            provider.Send(new InstrumentDefinitionRequest { FilterType = InstrumentType.Stock });

            Assert.Equal(RequestResult.Completed, ends.Next().Result);
            Assert.Equal(new[] { "AAPL", "IBM", "MSFT" }, instruments.Select(p => p.Symbol).Distinct().OrderBy(p => p));
        }

        [Fact]
        public void AWrongKeyOrBarSizeEndsTheRequestWithTheError()
        {
            // Connect still succeeds with the wrong key, so the key is only refused when a request
            // is made, and the request's end event carries the error.
            var stock = AddInstrument(InstrumentType.Stock, "AAPL");
            var provider = Connect("wrong");
            var end = Request(provider, stock, HistoricalDataType.Bar, DateTime.Today.AddDays(-3), DateTime.Today, 86400).End;
            Assert.Equal(RequestResult.Error, end.Result);
            Assert.StartsWith("Invalid API KEY", end.Text);

            provider.APIKey = "BrireTo";
            // A 7-second bar size is refused, and the end text names the size.
            end = Request(provider, stock, HistoricalDataType.Bar, DateTime.Today.AddDays(-3), DateTime.Today, 7).End;
            Assert.Equal(RequestResult.Error, end.Result);
            Assert.Equal("Unsupported bar size - 7", end.Text);
        }
    }
}
