/*
 * Drives one provider end to end from the command line, printing every quote, execution report and
 * instrument reply the dispatcher raises. Main sets up the provider and its settings, connects,
 * and samples quotes if it is a data provider. It then sends a buy order and, if that fills, a
 * resting limit order that it replaces and cancels, and finally asks for instrument definitions.
 * Each wait is a polling loop bounded at 15 seconds, and every exit after connecting goes through
 * Exit so the provider is disconnected.
 */
using System;
using System.IO;
using System.Threading;
using BrireTo;
using BrireTo.Installation;

namespace FixHost
{
    /// <summary>
    /// FixHost "provider type" settings.xml symbol [order type [time in force]]: creates the
    /// framework, adds the provider with its settings file, connects, subscribes the symbol (a data
    /// provider), prints quotes, sends an order (a limit at the ask, at the market without quotes),
    /// replaces and cancels a limit order resting below its fill, requests the venue's instruments
    /// and prints what comes back.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Returns 2 on missing arguments, before anything is created.
            if (args.Length < 3)
            {
                Console.WriteLine("FixHost \"provider type\" settings.xml symbol [order type [time in force]]");
                return 2;
            }
            var framework = new Framework("FixHost");
            // Type.GetType with true throws when the type name cannot be resolved, and the
            // provider type needs a constructor that takes the framework.
            var provider = (Provider)Activator.CreateInstance(Type.GetType(args[0], true), framework);
            Directory.CreateDirectory(AppDataFolders.Config.FullName);
            // The settings file is copied, overwriting any earlier copy, into the config folder as
            // provider.<Id>.xml before the provider is added and LoadSettings is called.
            File.Copy(args[1], Path.Combine(AppDataFolders.Config.FullName, "provider." + provider.Id + ".xml"), true);
            framework.ProviderManager.AddProvider(provider);
            framework.ProviderManager.LoadSettings(provider);

            Ask lastAsk = null;
            var quotes = 0;
            var dispatcher = framework.EventManager.Dispatcher;
            dispatcher.ProviderError += (s, e) => Console.WriteLine("error: " + e.Text);
            // Handlers may run on provider threads, so quotes is counted with Interlocked; the
            // main thread only polls it and lastAsk.
            dispatcher.Bid += (s, e) => { Interlocked.Increment(ref quotes); Console.WriteLine("bid " + e.Price); };
            dispatcher.Ask += (s, e) => { lastAsk = e; Interlocked.Increment(ref quotes); Console.WriteLine("ask " + e.Price); };
            dispatcher.ExecutionReport += (s, e) => Console.WriteLine($"report {e.ExecType} {e.OrdStatus} qty {e.CumQty}/{e.OrdQty} at {e.AvgPx} {e.Text}");
            dispatcher.InstrumentDefinition += (s, e) => Console.WriteLine("instruments " + string.Join(" ", Array.ConvertAll(e.Instruments, i => i.Symbol)));
            InstrumentDefinitionEnd end = null;
            dispatcher.InstrumentDefinitionEnd += (s, e) => { end = e; Console.WriteLine($"instruments end {e.Result} {e.Text}"); };
            // Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name.
            // Without a fourth argument the order type is chosen later from the quotes; without a
            // fifth the time in force is Day.
            var orderType = args.Length > 3 ? (OrderType?)Enum.Parse(typeof(OrderType), args[3]) : null;
            var timeInForce = args.Length > 4 ? (TimeInForce)Enum.Parse(typeof(TimeInForce), args[4]) : TimeInForce.Day;

            Console.WriteLine("connecting " + provider.Name);
            if (!provider.Connect(15000))
            {
                Console.WriteLine("not connected");
                return Exit(1);
            }
            var instrument = new Instrument(InstrumentType.FX, args[2]) { Id = 1 };
            DateTime until;
            if (provider is IDataProvider dataProvider)
            {
                dataProvider.Subscribe(instrument);
                until = DateTime.Now.AddSeconds(15);
                // Waits up to 15 seconds for at least six quotes, one of them an ask; a run with
                // only bids, or with fewer than six quotes, spends the full time.
                while ((quotes < 6 || lastAsk == null) && DateTime.Now < until)
                    Thread.Sleep(50);
                dataProvider.Unsubscribe(instrument);
                if (lastAsk == null)
                {
                    Console.WriteLine("no quotes");
                    return Exit(1);
                }
            }

            // With no type given, the order is a limit when an ask was seen, priced at that ask,
            // and a market order otherwise. The cast throws InvalidCastException if the provider
            // is not an execution provider.
            var order = new Order((IExecutionProvider)provider, instrument, orderType ?? (lastAsk == null ? OrderType.Market : OrderType.Limit), OrderSide.Buy, 100000, 0, 0, timeInForce);
            if (order.Type == OrderType.Limit)
                order.Price = lastAsk.Price;
            Console.WriteLine($"order buy 100000 {args[2]} {order.Type} {order.Price}");
            framework.OrderManager.Send(order);
            WaitFor(() => order.IsDone);
            Console.WriteLine("order " + order.Status);

            if (order.Status == OrderStatus.Filled)
            {
                // The resting order is priced 10% under the fill and the replace 9% under, both
                // rounded to 5 decimals: an AvgPx of 1.085 gives 0.9765, then 0.98735.
                var resting = new Order((IExecutionProvider)provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, Math.Round(order.AvgPx * 0.9, 5), 0, timeInForce);
                Console.WriteLine($"order buy 100000 {args[2]} limit {resting.Price}");
                framework.OrderManager.Send(resting);
                // Waits only until the order leaves PendingNew; if it is already done by then, the
                // replace and cancel are skipped.
                WaitFor(() => resting.Status != OrderStatus.PendingNew);
                if (!resting.IsDone)
                {
                    Console.WriteLine($"replace at {Math.Round(order.AvgPx * 0.91, 5)}");
                    framework.OrderManager.Replace(resting, Math.Round(order.AvgPx * 0.91, 5), 0, 100000);
                    Thread.Sleep(1000);
                    Console.WriteLine("cancel");
                    framework.OrderManager.Cancel(resting);
                    WaitFor(() => resting.IsDone);
                }
                Console.WriteLine("order " + resting.Status);
            }

            Console.WriteLine("instruments request");
            provider.Send(new InstrumentDefinitionRequest());
            WaitFor(() => end != null);

            // The exit code is 0 when the first order reached IsDone, whatever its status, even if
            // later steps timed out.
            return Exit(order.IsDone ? 0 : 1);

            // each end disconnects the provider, whose sessions would otherwise keep the program running
            int Exit(int code)
            {
                provider.Disconnect();
                // Waits up to 15 seconds for Disconnected before returning the code.
                WaitFor(() => provider.Status == ProviderStatus.Disconnected);
                return code;
            }
        }

        /// <summary>
        /// Polls every 50 ms for up to 15 seconds and returns silently on timeout, so callers have
        /// to check the state themselves afterwards.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < until)
                Thread.Sleep(50);
        }
    }
}
