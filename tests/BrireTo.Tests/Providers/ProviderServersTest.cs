/*
 * Gives each test three local provider servers sharing one Market, plus a fresh Framework. Its
 * dispatcher fills blocking collections with errors, historical data, request ends and ticks.
 * xUnit makes a new instance per test and calls Dispose afterwards. Dispose disconnects every
 * registered provider, disposes the framework and then stops the servers. Subclasses read each
 * server's Port to aim their providers at it, and use Request to run one historical request to
 * completion.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using ProviderServers;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.Providers
{
    /// <summary>
    /// The stand-ins of providers 68, 67 and 76 on free ports, and a framework, for each test.
    /// </summary>
    public abstract class ProviderServersTest : IDisposable
    {
        protected ProviderServersTest()
        {
            // The one Market instance is passed to all three servers.
            var market = new Market();
            Financials = new FinancialsServer(0, "BrireTo", market);
            Indicators = new IndicatorsServer(0, "guest:guest", market, 50);
            // Both ports are 0, so each is chosen on Start and read back later as Port and
            // PushPort. Key and secret are both "BrireTo", the defaults LivexTests connects with.
            Livex = new LivexServer(0, 0, "BrireTo", "BrireTo", market, 100);
            Financials.Start();
            Indicators.Start();
            Livex.Start();
            // The framework is created only once the servers are running.
            Framework = new Framework("ProviderTests");
            var dispatcher = Framework.EventManager.Dispatcher;
            // Bid, ask and trade ticks all go into Quotes in arrival order, so tests pick them out
            // by type or instrument.
            dispatcher.ProviderError += (sender, error) => Errors.Add(error.Text);
            dispatcher.HistoricalData += (sender, data) => Historical.Add(data);
            dispatcher.HistoricalDataEnd += (sender, end) => Ends.Add(end);
            dispatcher.Bid += (sender, bid) => Quotes.Add(bid);
            dispatcher.Ask += (sender, ask) => Quotes.Add(ask);
            dispatcher.Trade += (sender, trade) => Quotes.Add(trade);
        }

        protected FinancialsServer Financials { get; }
        protected IndicatorsServer Indicators { get; }
        protected LivexServer Livex { get; }
        protected Framework Framework { get; }
        protected BlockingCollection<string> Errors { get; } = new BlockingCollection<string>();
        protected BlockingCollection<HistoricalData> Historical { get; } = new BlockingCollection<HistoricalData>();
        protected BlockingCollection<HistoricalDataEnd> Ends { get; } = new BlockingCollection<HistoricalDataEnd>();
        protected BlockingCollection<Tick> Quotes { get; } = new BlockingCollection<Tick>();

        /// <summary>
        /// Counts instruments per test instance, so the first AddInstrument gets Id 1.
        /// </summary>
        private int instruments;

        protected T Add<T>(T provider) where T : Provider
        {
            Framework.ProviderManager.AddProvider(provider);
            return provider;
        }

        /// <summary>
        /// A currencyId of 0 leaves the instrument's own currency in place.
        /// </summary>
        protected Instrument AddInstrument(InstrumentType type, string symbol, byte currencyId = 0)
        {
            var instrument = new Instrument(type, symbol) { Id = ++instruments };
            if (currencyId != 0)
                instrument.CurrencyId = currencyId;
            return instrument;
        }

        /// <summary>
        /// Sends the request through the provider and answers what came back before its end.
        /// </summary>
        protected (DataObject[] Objects, HistoricalDataEnd End) Request(IHistoricalDataProvider provider, Instrument instrument, HistoricalDataType type, DateTime from, DateTime to, long? barSize = null)
        {
            // With no bar size, BarType stays null. Otherwise Time bars are asked for at that
            // size, for example 86400 for the daily bars in the tests.
            var request = new HistoricalDataSingleInstrumentRequest
            {
                Instrument = instrument,
                DataType = type,
                DateTime1 = from,
                DateTime2 = to,
                BarType = barSize == null ? (BarType?)null : BarType.Time,
                BarSize = barSize,
            };
            ((Provider)provider).Send(request);
            // This waits for the end with this request's id and only then gathers matching data,
            // so any data dispatched after the end would be missed.
            var end = Ends.Next(p => p.RequestId == request.RequestId);
            var objects = Historical.Where(p => p.RequestId == request.RequestId).SelectMany(p => p.Objects).ToArray();
            return (objects, end);
        }

        public void Dispose()
        {
            // A copy of the provider list is iterated, and only connected providers are
            // disconnected, all before the framework is disposed and the servers are stopped.
            foreach (var provider in Framework.ProviderManager.Providers.OfType<Provider>().ToArray())
                if (!provider.IsDisconnected)
                    provider.Disconnect();
            Framework.Dispose();
            Financials.Stop();
            Indicators.Stop();
            Livex.Stop();
        }
    }
}
