using System.Linq;
using BrireTo.BSN;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The Bosonic provider (005) on the taker base (011) against the venue stand-in.
    /// </summary>
    public class BosonicTests : VenueTest
    {
        private readonly Bosonic provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 7 };

        public BosonicTests()
        {
            provider = new Bosonic(Framework)
            {
                ConfigFile = FixFile("FIX44_BSN.cfg"),
                DataDictionary = FixFile("FIX44_BSN.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "BSN_PRICE"), Session(SessionType.Order, "BSN_ORDER") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private BosonicSessionInfo Session(SessionType type, string senderCompId)
        {
            return new BosonicSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "BSN", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void LogsOnBothSessionsAndGetsQuotes()
        {
            // the sessions as the program stores and reloads them
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var bid = Next(Bids);
            var ask = Next(Asks);
            Assert.Equal(72, bid.ProviderId);
            Assert.Equal(7, bid.InstrumentId);
            Assert.True(ask.Price > bid.Price);
            // the random walk moves the quotes on
            Next(Bids, p => p.Price != bid.Price);

            provider.Unsubscribe(instrument);
        }
    }
}
