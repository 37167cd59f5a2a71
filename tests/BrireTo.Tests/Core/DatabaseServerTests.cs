/*
 * Checks that each database server keeps its data from one framework to the next. Every test
 * builds a framework over the SQLite file that DatabaseTest creates, changes instruments, orders
 * or portfolios through the framework's managers and disposes it. It then opens a second framework
 * on the same connection string and checks what that framework loads. NewFramework gives the
 * instrument, order and portfolio servers one connection string, so all three share the test's
 * file. The first using block ends before the second begins, so the reload sees only what the
 * first framework left in the database.
 */
using System;
using System.Linq;
using BrireTo.Tests.DataAccess;
using Xunit;

namespace BrireTo.Tests.Core
{
    /// <summary>
    /// The database instrument, order and portfolio servers on SQLite: what one framework saves,
    /// the next framework on the same database loads.
    /// </summary>
    public class DatabaseServerTests : DatabaseTest
    {
        /// <summary>
        /// Builds a framework whose three servers all point at this test's database, so both
        /// frameworks of a test read and write the same stored data.
        /// </summary>
        private Framework NewFramework()
        {
            var framework = new Framework("Test", FrameworkMode.Normal, true, null, true);
            framework.SetServers(new DatabaseInstrumentServer(framework, ConnectionString),
                new DatabaseOrderServer(framework, ConnectionString),
                new DatabasePortfolioServer(framework, ConnectionString));
            return framework;
        }

        [Fact]
        public void Instruments_AreSavedUpdatedDeletedAndLoaded()
        {
            using (var framework = NewFramework())
            {
                var abc = new Instrument(InstrumentType.Stock, "ABC", "ABC Corp", CurrencyId.EUR);
                abc.AltId.Add(new AltId(200, "ABC.X", "XETRA"));
                framework.InstrumentManager.Add(abc);
                framework.InstrumentManager.Add(new Instrument(InstrumentType.Stock, "XYZ"));
                // TickSize changes after Add, so only the explicit Save below can carry 0.05 to
                // the second framework.
                abc.TickSize = 0.05;
                framework.InstrumentManager.Server.Save(abc);
                // XYZ is added and then deleted, so the reload must find ABC alone.
                framework.InstrumentManager.Delete(framework.InstrumentManager["XYZ"]);
            }

            using (var framework = NewFramework())
            {
                // Single proves the delete reached the database, and the checks below prove that
                // the description, tick size, currency and the alternate symbol under provider id
                // 200 were stored with ABC.
                var abc = Assert.Single(framework.InstrumentManager.Instruments);
                Assert.Equal("ABC Corp", abc.Description);
                Assert.Equal(0.05, abc.TickSize);
                Assert.Equal(CurrencyId.EUR, abc.CurrencyId);
                Assert.Equal("ABC.X", abc.GetSymbol(200));
            }
        }

        [Fact]
        public void OrderMessages_AreSavedAndLoadedInOrder()
        {
            using (var framework = NewFramework())
            {
                var provider = new TestProvider(framework);
                var instrument = new Instrument(InstrumentType.Stock, "ABC");
                framework.InstrumentManager.Add(instrument);
                // TestProvider fills by default, so this send yields one command and two reports,
                // New and then Filled: the three messages the reload expects.
                framework.OrderManager.Send(new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 10, 1.2));
            }

            using (var framework = NewFramework())
            {
                var messages = framework.OrderManager.Server.Load();

                Assert.Equal(3, messages.Count);
                Assert.All(messages, p => Assert.True(p.IsLoaded));
                var command = Assert.IsType<ExecutionCommand>(messages[0]);
                Assert.Equal(10m, command.Qty);
                Assert.Equal("ABC", command.Symbol);
                Assert.Equal(new[] { OrderStatus.New, OrderStatus.Filled }, messages.Skip(1).Cast<ExecutionReport>().Select(p => p.OrdStatus).ToArray());
                // These messages belong to the series that Load() reads, so the named series
                // "other" holds none of them.
                Assert.Empty(framework.OrderManager.Server.Load("other"));

                // the orders of this run are numbered after the stored ones
                var order = new Order(new TestProvider(framework), framework.InstrumentManager.Get("ABC"), OrderType.Market, OrderSide.Sell, 10);
                framework.OrderManager.Send(order);
                // If the stored command had order id 1, this new order gets id 2, which shows that
                // the order manager continues the numbering from the database.
                Assert.Equal(command.OrderId + 1, order.Id);
            }
        }

        /// <summary>
        /// The orders of a simulated run (back test, optimization) are not stored.
        /// </summary>
        [Fact]
        public void OrdersOfASimulatedRun_AreNotStored()
        {
            using (var framework = NewFramework())
            {
                // Mode is switched before the send so the order manager treats the run as
                // simulated; the order still fills through the provider, and only the storing is
                // skipped.
                framework.Mode = FrameworkMode.Simulation;
                var instrument = new Instrument(InstrumentType.Stock, "ABC");
                framework.InstrumentManager.Add(instrument);
                var order = new Order(new TestProvider(framework), instrument, OrderType.Limit, OrderSide.Buy, 10, 1.2);
                framework.OrderManager.Send(order);
                Assert.Equal(OrderStatus.Filled, order.Status);
            }

            using (var framework = NewFramework())
                Assert.Empty(framework.OrderManager.Server.Load());
        }

        [Fact]
        public void Portfolios_AreSavedAndLoaded()
        {
            using (var framework = NewFramework())
            {
                framework.PortfolioManager.Add(new Portfolio("Main") { Account = "A1", Description = "first" });
                var main = framework.PortfolioManager["Main"];
                // The description changes on the managed instance after Add, so only the explicit
                // Save makes "changed" the stored value.
                main.Description = "changed";
                framework.PortfolioManager.Server.Save(main);
            }

            using (var framework = NewFramework())
            {
                var main = Assert.Single(framework.PortfolioManager.Portfolios);
                Assert.Equal("A1", main.Account);
                Assert.Equal("changed", main.Description);
                // Loading by name gives null for a portfolio never saved and the stored portfolio
                // for "Main".
                Assert.Null(framework.PortfolioManager.Server.Load("Other"));
                Assert.Equal("Main", framework.PortfolioManager.Server.Load("Main").Name);
            }
        }
    }
}
