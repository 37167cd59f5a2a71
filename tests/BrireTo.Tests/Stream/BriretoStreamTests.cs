/*
 * Drives the single-connection stream provider against the test server. It covers login and
 * account data, a refused password, instrument lists, quote subscriptions, limit and market
 * orders, the order info commands, imported instrument ids, rejects and switching accounts. Each
 * test hooks dispatcher events into blocking collections before connecting, so nothing raised
 * during login is missed. It then reads them in order with Next. The assertions show BRT-001
 * starting with 100000 USD and BRT-002 kept in EUR.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.LastPrices;
using BrireTo.ST;
using Xunit;

namespace BrireTo.Tests.Stream
{
    public class BriretoStreamTests : StreamServerTest
    {
        [Fact]
        public void LogsInAndReadsTheAccount()
        {
            var accountData = new BlockingCollection<AccountData>();
            // Account data arrives during login, so the handler must exist before Connect.
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);

            var provider = Connect();

            Assert.Equal("BRT-001", provider.Account);
            // The provider lists every account of the user and selects the first one after login.
            Assert.Equal(new[] { "BRT-001", "BRT-002" }, provider.Accounts);
            var data = accountData.Next();
            Assert.Equal("BRT-001", data.Account);
            Assert.Equal(47, data.ProviderId);
            Assert.Equal("USD", data.Fields["Currency"]);
            Assert.Equal(100000m, data.Fields["Equity"]);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var provider = CreateProvider(password: "wrong");

            // A refused login makes Connect return false rather than throw; the reason goes to the
            // provider error event.
            Assert.False(provider.Connect(1000));

            Assert.Contains("Invalid username or password", Errors.Next());
            // The status can still be changing when Connect returns, so it is polled.
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
        }

        [Fact]
        public void ListsInstrumentsOfTheRequestedType()
        {
            var definitions = new BlockingCollection<InstrumentDefinition>();
            var ends = new BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => definitions.Add(definition);
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);
            var provider = Connect();
            var request = new InstrumentDefinitionRequest { FilterType = InstrumentType.FX };

            provider.Send(request);

            var definition = definitions.Next();
            // The definition carries the request's Id, which is how replies are matched to
            // requests.
            Assert.Equal(request.Id, definition.RequestId);
            Assert.Equal(new[] { "EURUSD", "GBPUSD", "USDJPY" }, definition.Instruments.Select(p => p.Symbol));
            Assert.Equal(CurrencyId.EUR, definition.Instruments[0].CCY1);
            // The end event follows the definitions and closes the request as completed.
            Assert.Equal(RequestResult.Completed, ends.Next().Result);
        }

        [Fact]
        public void SubscribedInstrumentGetsLastPriceAndQuotesUntilUnsubscribed()
        {
            var lastPrices = new BlockingCollection<LastPrice>();
            var bids = new BlockingCollection<Bid>();
            var asks = new BlockingCollection<Ask>();
            // LastPrice events are picked out of the generic NewEvent by their type.
            Framework.EventManager.Dispatcher.NewEvent += (sender, e) => { if (e is LastPrice lastPrice) lastPrices.Add(lastPrice); };
            Framework.EventManager.Dispatcher.Bid += (sender, bid) => bids.Add(bid);
            Framework.EventManager.Dispatcher.Ask += (sender, ask) => asks.Add(ask);
            var provider = Connect();
            var instrument = new Instrument(InstrumentType.Stock, "AAPL") { Id = 7 };

            provider.Subscribe(instrument);

            var last = lastPrices.Next();
            Assert.Equal(7, last.InstrumentId);
            var bid = bids.Next();
            var ask = asks.Next();
            Assert.Equal(7, bid.InstrumentId);
            Assert.Equal(47, bid.ProviderId);
            // The spread must be 0.02 to six decimal places; for example, a bid of 99.99 with an
            // ask of 100.01.
            Assert.Equal(0.02, ask.Price - bid.Price, 6);
            Assert.Equal(last.Bid, bid.Price);
            // Reading a second bid shows quotes keep coming after the first one.
            bids.Next();

            provider.Unsubscribe(instrument);
            // Quotes already in flight may still arrive. The test drains them, waits again, and
            // then expects no bid. A bid during the second wait means the unsubscribe did not stop
            // the feed.
            System.Threading.Thread.Sleep(200);
            while (bids.TryTake(out _))
            {
            }
            System.Threading.Thread.Sleep(200);
            Assert.Empty(bids);

            provider.Subscribe(new Instrument(InstrumentType.Stock, "NOPE") { Id = 8 });
            // An unknown symbol is reported as a provider error, not as an exception from
            // Subscribe.
            Assert.Equal("Unknown symbol NOPE", Errors.Next());
        }

        [Fact]
        public void LimitOrderWorksUntilCancelled()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var provider = Connect();
            // The test relies on a buy limit at 1.00 not filling, so the order stays working until
            // it is cancelled.
            var order = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Limit, OrderSide.Buy, 10, 1.00);

            Framework.OrderManager.Send(order);

            var report = reports.Next();
            Assert.Equal(ExecType.New, report.ExecType);
            Assert.Equal(order.Id, report.OrderId);
            Assert.Equal(OrderStatus.New, order.Status);

            Framework.OrderManager.Cancel(order);

            report = reports.Next();
            Assert.Equal(ExecType.Cancelled, report.ExecType);
            Assert.Equal(OrderStatus.Cancelled, order.Status);
            // Cancelling clears the remaining quantity to zero.
            Assert.Equal(0m, order.LeavesQty);
        }

        /// <summary>
        /// The orders window's commands: 48 lists the account's working orders or those of a
        /// range, 49 subscribes to each change of them.
        /// </summary>
        [Fact]
        public void OrderInfoListsTheAccountsOrdersAndFollowsTheirChanges()
        {
            var lists = new BlockingCollection<BrireTo.StreamInfo.StreamOrderInfoList>();
            var changes = new BlockingCollection<BrireTo.StreamInfo.StreamOrderInfo>();
            Framework.EventManager.Dispatcher.StreamOrderInfoList += (sender, list) => lists.Add(list);
            Framework.EventManager.Dispatcher.StreamOrderInfo += (sender, info) => changes.Add(info);
            var provider = Connect();
            var order = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Limit, OrderSide.Buy, 10, 1.00);
            Framework.OrderManager.Send(order);

            // As these calls use the command, [0] and [1] bound a date range and [2] = true asks
            // for working orders only.
            provider.Send(new Command_(48) { [2] = true });
            var working = lists.Next().OrderInfo.Single();
            // The tuple lets one assert cover symbol, account, status and open quantity. The
            // listed order is still in Sent status.
            Assert.Equal(("AAPL", "BRT-001", OrderStatus.Sent, 10m), (working.Symbol, working.AccountName, working.OrderStatus, working.OrderLeavesQty));

            provider.Send(new Command_(49) { [0] = false });
            provider.Send(new Command_(48) { [2] = true });
            // Takes this list reply off the queue, so the next lists.Next reads the reply to the
            // request at 289.
            lists.Next();
            Framework.OrderManager.Cancel(order);
            var cancelled = changes.Next();
            Assert.Equal((working.OrderId, OrderStatus.Cancelled), (cancelled.OrderId, cancelled.OrderStatus));
            // Each change carries the execution report that caused it, as Message.
            Assert.Equal(ExecType.Cancelled, ((ExecutionReport)cancelled.Message).ExecType);

            provider.Send(new Command_(48) { [2] = true });
            Assert.Empty(lists.Next().OrderInfo);
            // With [2] = false and a range from today to tomorrow, the already cancelled order is
            // listed again.
            provider.Send(new Command_(48) { [0] = DateTime.Today, [1] = DateTime.Today.AddDays(1), [2] = false });
            Assert.Equal(OrderStatus.Cancelled, lists.Next().OrderInfo.Single().OrderStatus);
            // The cancel was the only change raised; no other notice followed.
            Assert.Empty(changes);
        }

        [Fact]
        public void MarketOrderFillsAtTheAskAndMovesTheAccount()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            var asks = new BlockingCollection<Ask>();
            var accountData = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            Framework.EventManager.Dispatcher.Ask += (sender, ask) => asks.Add(ask);
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);
            var provider = Connect();
            // Takes the login's account data off the queue, so the update after the fill is read
            // below.
            accountData.Next();
            var instrument = new Instrument(InstrumentType.Stock, "MSFT") { Id = 3 };
            var order = new Order(provider, instrument, OrderType.Market, OrderSide.Buy, 10);

            Framework.OrderManager.Send(order);

            reports.Next(p => p.ExecType == ExecType.New);
            var fill = reports.Next();
            Assert.Equal(ExecType.Trade, fill.ExecType);
            Assert.Equal(OrderStatus.Filled, order.Status);
            Assert.Equal(10m, order.CumQty);
            var data = accountData.Next();
            Assert.Equal(10m, data.Fields["Position.MSFT"]);
            // Cash falls by quantity times fill price, converted to decimal. A LastPx of 250.5
            // gives 100000 − 2505 = 97495.
            Assert.Equal(100000m - 10 * (decimal)fill.LastPx, data.Fields["Cash"]);
        }

        /// <summary>
        /// An instrument imported from the stream (server id 1) beside another provider's, numbered
        /// locally from 0: each keeps an id of its own and the stream's fills name its instrument.
        /// </summary>
        [Fact]
        public void ImportedInstrumentsKeepApartFromAnotherProvidersAndGetTheirFills()
        {
            var definitions = new BlockingCollection<InstrumentDefinition>();
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => definitions.Add(definition);
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var qqq = new Instrument(InstrumentType.Stock, "QQQ");
            var spy = new Instrument(InstrumentType.Stock, "SPY");
            Framework.InstrumentManager.Add(qqq);
            // These two are numbered locally before the stream provider connects.
            Framework.InstrumentManager.Add(spy);
            var provider = Connect();
            provider.Send(new InstrumentDefinitionRequest { FilterSymbol = "EURUSD" });
            var eurusd = definitions.Next().Instruments.Single();

            Framework.InstrumentManager.Add(eurusd);
            Framework.OrderManager.Send(new Order(provider, eurusd, OrderType.Market, OrderSide.Buy, 1));

            // If the imported id clashed with a local one, GetById would return one object for
            // both, and one of these Assert.Same checks would fail.
            Assert.Same(spy, Framework.InstrumentManager.GetById(spy.Id));
            Assert.Same(eurusd, Framework.InstrumentManager.GetById(eurusd.Id));
            // The fill must name the imported instrument's local id.
            Assert.Equal(eurusd.Id, reports.Next(p => p.ExecType == ExecType.Trade).InstrumentId);
        }

        [Fact]
        public void OrdersTheServerCannotTakeAreRejected()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var provider = Connect();

            var unknown = new Order(provider, new Instrument(InstrumentType.Stock, "NOPE"), OrderType.Market, OrderSide.Sell, 1);
            Framework.OrderManager.Send(unknown);
            // The server refuses the order through an execution report whose Text gives the
            // reason, and the order ends Rejected.
            Assert.Equal("Unknown symbol NOPE", reports.Next().Text);
            Assert.Equal(OrderStatus.Rejected, unknown.Status);

            // never sent through the provider: refused locally
            var foreign = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Limit, OrderSide.Buy, 1, 1.00);
            Framework.OrderManager.Register(foreign);
            Framework.OrderManager.Cancel(foreign);
            var report = reports.Next();
            Assert.Equal(ExecType.CancelReject, report.ExecType);
            // The reject names the local order id that the provider does not know.
            Assert.Equal("Unknown OrderId=" + foreign.Id, report.Text);
        }

        [Fact]
        public void AccountSwitchReconnectsUnderTheChosenAccount()
        {
            var accountData = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);
            IProvider provider = Connect();
            // The provider is held as IProvider, so Account and Accounts are reached by
            // reflection.
            var account = provider.GetType().GetProperty("Account");
            var accounts = provider.GetType().GetProperty("Accounts");
            accountData.Next();

            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            // Account is changed only after the disconnect has finished, choosing the second
            // listed account, BRT-002.
            account.SetValue(provider, ((string[])accounts.GetValue(provider))[1]);
            Assert.True(provider.Connect(5000));

            Assert.Equal("BRT-002", account.GetValue(provider));
            var data = accountData.Next();
            Assert.Equal("BRT-002", data.Account);
            Assert.Equal("EUR", data.Fields["Currency"]);
            // The whole switch must raise no provider error.
            Assert.Empty(Errors);
        }
    }
}
