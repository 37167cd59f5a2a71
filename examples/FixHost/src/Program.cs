using System;
using System.IO;
using System.Threading;
using BrireTo;
using BrireTo.Installation;

namespace FixHost
{
    /// <summary>
    /// FixHost "provider type" settings.xml symbol: creates the framework, adds the provider with
    /// its settings file, connects, subscribes the symbol, prints quotes, sends an order at the
    /// ask and prints the execution reports.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("FixHost \"provider type\" settings.xml symbol");
                return 2;
            }
            var framework = new Framework("FixHost");
            var provider = (Provider)Activator.CreateInstance(Type.GetType(args[0], true), framework);
            Directory.CreateDirectory(AppDataFolders.Config.FullName);
            File.Copy(args[1], Path.Combine(AppDataFolders.Config.FullName, "provider." + provider.Id + ".xml"), true);
            framework.ProviderManager.AddProvider(provider);
            framework.ProviderManager.LoadSettings(provider);

            Ask lastAsk = null;
            var quotes = 0;
            var dispatcher = framework.EventManager.Dispatcher;
            dispatcher.ProviderError += (s, e) => Console.WriteLine("error: " + e.Text);
            dispatcher.Bid += (s, e) => { Interlocked.Increment(ref quotes); Console.WriteLine("bid " + e.Price); };
            dispatcher.Ask += (s, e) => { lastAsk = e; Interlocked.Increment(ref quotes); Console.WriteLine("ask " + e.Price); };
            dispatcher.ExecutionReport += (s, e) => Console.WriteLine($"report {e.ExecType} {e.OrdStatus} qty {e.CumQty}/{e.OrdQty} at {e.AvgPx} {e.Text}");

            Console.WriteLine("connecting " + provider.Name);
            if (!provider.Connect(15000))
            {
                Console.WriteLine("not connected");
                return 1;
            }
            var instrument = new Instrument(InstrumentType.FX, args[2]) { Id = 1 };
            ((IDataProvider)provider).Subscribe(instrument);
            var until = DateTime.Now.AddSeconds(15);
            while ((quotes < 6 || lastAsk == null) && DateTime.Now < until)
                Thread.Sleep(50);
            ((IDataProvider)provider).Unsubscribe(instrument);
            if (lastAsk == null)
            {
                Console.WriteLine("no quotes");
                return 1;
            }

            var order = new Order((IExecutionProvider)provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, lastAsk.Price);
            Console.WriteLine($"order buy 100000 {args[2]} limit {lastAsk.Price}");
            framework.OrderManager.Send(order);
            until = DateTime.Now.AddSeconds(15);
            while (!order.IsDone && DateTime.Now < until)
                Thread.Sleep(50);
            Console.WriteLine("order " + order.Status);

            provider.Disconnect();
            until = DateTime.Now.AddSeconds(5);
            while (provider.Status != ProviderStatus.Disconnected && DateTime.Now < until)
                Thread.Sleep(50);
            return order.IsDone ? 0 : 1;
        }
    }
}
