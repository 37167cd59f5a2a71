/*
 * Tests the multi-session provider, which opens separate data and execution sessions to the test
 * server. It checks that the session list survives a round trip through its XML form, that quotes
 * arrive under the multi provider's id, and that orders fill through the execution session. Two
 * providers of one user each get their market order filled. A session with port 0 stops Connect
 * with an error text collected by the base class.
 */
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.Multi;
using BrireTo.ST;
using Xunit;

namespace BrireTo.Tests.Stream
{
    public class BriretoSTREAMmultiTests : StreamServerTest
    {
        /// <summary>
        /// Both imported namespaces define a SessionInfo, so the type is named in full.
        /// </summary>
        private BrireTo.ST.SessionInfo Session(SessionType type, int port)
        {
            return new BrireTo.ST.SessionInfo { Type = type, Host = "127.0.0.1", Port = port, Username = "BrireTo", Password = "BrireTo" };
        }

        [Fact]
        public void DataAndExecutionGoThroughTheirOwnSessions()
        {
            var bids = new BlockingCollection<Bid>();
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.Bid += (sender, bid) => bids.Add(bid);
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var multi = new BriretoSTREAMmulti(Framework);
            Framework.ProviderManager.AddProvider(multi);
            multi.Sessions = new BrireTo.Multi.SessionInfo[] { Session(SessionType.DATA, Server.Port), Session(SessionType.EXECUTION, Server.Port) };
            // the sessions as the program stores and reloads them
            multi.SessionsXml = multi.SessionsXml;
            // The reloaded list still holds both sessions in their order, and the second still has
            // its EXECUTION type.
            Assert.Equal(2, multi.Sessions.Length);
            Assert.Equal(SessionType.EXECUTION, ((TypedSessionInfo)multi.Sessions[1]).Type);

            Assert.True(multi.Connect(5000));
            // One server session is opened for each configured session, both on the same port.
            Assert.Equal(2, Server.StreamSessions.Count());

            var instrument = new Instrument(InstrumentType.FX, "EURUSD") { Id = 1 };
            multi.Subscribe(instrument);
            var bid = bids.Next();
            Assert.Equal(49, bid.ProviderId);
            Assert.Equal(1, bid.InstrumentId);

            // A sell limit one cent below the current bid is marketable. For a bid of 1.1050 the
            // limit is 1.0950, so the order should fill.
            var order = new Order(multi, instrument, OrderType.Limit, OrderSide.Sell, 1000, bid.Price - 0.01);
            Framework.OrderManager.Send(order);
            // Next discards the New report and any other report before the Trade.
            reports.Next(p => p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, order.Status);

            multi.Disconnect();
            WaitFor(() => multi.Status == ProviderStatus.Disconnected);
        }

        [Fact]
        public void TwoProvidersOfOneUserEachHaveTheirOrdersFilled()
        {
            // The second provider, BriretoStream1, takes the same sessions and is driven through
            // the same members in the loop.
            var providers = new[] { new BriretoSTREAMmulti(Framework), new BrireTo.ST.Providers.BriretoStream1(Framework) };
            foreach (var multi in providers)
            {
                Framework.ProviderManager.AddProvider(multi);
                multi.Sessions = new BrireTo.Multi.SessionInfo[] { Session(SessionType.DATA, Server.Port), Session(SessionType.EXECUTION, Server.Port) };
                Assert.True(multi.Connect(5000));
            }

            // each execution session numbers its orders from the id its login gave
            var orders = providers.Select(p => new Order(p, new Instrument(InstrumentType.FX, "EURUSD") { Id = 1 }, OrderType.Market, OrderSide.Buy, 1000)).ToList();
            orders.ForEach(Framework.OrderManager.Send);
            // No execution report handler is registered here, so the orders' own state is polled.
            WaitFor(() => orders.All(p => p.IsDone));
            Assert.Equal(new[] { OrderStatus.Filled, OrderStatus.Filled }, orders.Select(p => p.Status).ToArray());
        }

        [Fact]
        public void WrongPortStopsTheConnect()
        {
            var multi = new BriretoSTREAMmulti(Framework) { Sessions = new BrireTo.Multi.SessionInfo[] { Session(SessionType.DATA, 0) } };

            // Connect is called without a timeout. Status and the error text are checked right
            // after it returns.
            multi.Connect();

            Assert.Equal(ProviderStatus.Disconnected, multi.Status);
            Assert.Equal("Wrong port number.", Errors.Next());
        }
    }
}
