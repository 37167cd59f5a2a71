using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FixVenue;
using Xunit;

// QuickFIXn keeps its sessions in one registry per process, and every venue stand-in registers the
// same session ids: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// A venue stand-in on a free port and a framework that collects what the providers emit.
    /// </summary>
    public abstract class VenueTest : IDisposable
    {
        protected readonly int Port;
        protected readonly Venue Venue;
        protected readonly Framework Framework;
        protected readonly BlockingCollection<string> Errors = new BlockingCollection<string>();
        protected readonly BlockingCollection<Bid> Bids = new BlockingCollection<Bid>();
        protected readonly BlockingCollection<Ask> Asks = new BlockingCollection<Ask>();
        protected readonly BlockingCollection<ExecutionReport> Reports = new BlockingCollection<ExecutionReport>();
        protected readonly BlockingCollection<InstrumentDefinition> Definitions = new BlockingCollection<InstrumentDefinition>();
        protected readonly BlockingCollection<InstrumentDefinitionEnd> DefinitionEnds = new BlockingCollection<InstrumentDefinitionEnd>();

        protected VenueTest()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
            Port = FreePort();
            var folder = AppContext.BaseDirectory;
            Venue = new Venue(Port, Path.Combine(folder, "FixVenue.sessions.txt"), Path.Combine(folder, "FixVenue.instruments.txt"), folder) { TickInterval = 100 };
            Venue.Start();
            Framework = new Framework("FIX tests");
            var dispatcher = Framework.EventManager.Dispatcher;
            dispatcher.ProviderError += (s, e) => Errors.Add(e.Text);
            dispatcher.Bid += (s, e) => Bids.Add(e);
            dispatcher.Ask += (s, e) => Asks.Add(e);
            dispatcher.ExecutionReport += (s, e) => Reports.Add(e);
            dispatcher.InstrumentDefinition += (s, e) => Definitions.Add(e);
            dispatcher.InstrumentDefinitionEnd += (s, e) => DefinitionEnds.Add(e);
        }

        private static int nextPort = 20000 + Environment.ProcessId % 10000;

        /// <summary>
        /// A free port below the system's range of outgoing ports, so that while a venue is down
        /// no outgoing connection (the provider's own reconnect among them) takes its port.
        /// </summary>
        protected static int FreePort()
        {
            while (true)
            {
                int port = Interlocked.Increment(ref nextPort);
                try
                {
                    var listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    listener.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
        }

        /// <summary>
        /// A session of a provider's own session type (internal to some parts), made and filled as
        /// the settings loader does: "Name=value" settings beside the CompIDs.
        /// </summary>
        protected BrireTo.FIXApplication.SessionInfo NewSession(Type provider, string typeName, BrireTo.FIXBaseProviders.Constants.SessionType type, string senderCompId, string targetCompId, params string[] settings)
        {
            var session = (BrireTo.FIXApplication.SessionInfo)Activator.CreateInstance(provider.Assembly.GetType(typeName));
            session.Type = type;
            session.SenderCompID = senderCompId;
            session.TargetCompID = targetCompId;
            session.SocketConnectHost = "127.0.0.1";
            session.SocketConnectPort = Port;
            foreach (var setting in settings)
                session.GetType().GetProperty(setting.Split('=')[0]).SetValue(session, setting.Split('=')[1]);
            return session;
        }

        protected static string FixFile(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "FIX", name);
        }

        protected static T Next<T>(BlockingCollection<T> items, Func<T, bool> match = null, int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                if (items.TryTake(out var item, 100) && (match == null || match(item)))
                    return item;
            }
            throw new TimeoutException("Nothing came of " + typeof(T).Name + " " + string.Join(";", items.Select(p => p.ToString())));
        }

        protected static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until)
                Thread.Sleep(20);
            return condition();
        }

        public virtual void Dispose()
        {
            Venue.Dispose();
        }
    }
}
