/*
 * Gives each test, since xUnit builds a new instance per test, its own TwsServer server on a port
 * the system picks and sending quotes every 50 ms, plus a new Framework. Every ProviderError is
 * collected in Errors. Dispose disposes the framework first, then stops the server.
 */
using System;
using System.Collections.Concurrent;
using BrireTo.IB;
using Xunit;

namespace BrireTo.Tests.IB
{
    /// <summary>
    /// A TWS stand-in on a free port and a framework for each test.
    /// </summary>
    public abstract class TwsServerTest : IDisposable
    {
        protected TwsServerTest()
        {
            Server = new TwsServer.Server(new TwsServer.Settings { Port = 0, QuoteIntervalMs = 50 });
            Server.Start();
            Framework = new Framework("IBTests");
            Framework.EventManager.Dispatcher.ProviderError += (sender, error) => Errors.Add(error);
        }

        protected TwsServer.Server Server { get; }
        protected Framework Framework { get; }
        protected BlockingCollection<ProviderError> Errors { get; } = new BlockingCollection<ProviderError>();

        protected IBTWS CreateProvider()
        {
            var provider = new IBTWS(Framework) { Host = "127.0.0.1", Port = Server.Port };
            Framework.ProviderManager.AddProvider(provider);
            return provider;
        }

        protected IBTWS Connect()
        {
            var provider = CreateProvider();
            // A failed connection lists the collected errors in the assertion message.
            Assert.True(provider.Connect(5000), "not connected: " + string.Join("; ", Errors));
            return provider;
        }

        public void Dispose()
        {
            Framework.Dispose();
            Server.Stop();
        }
    }
}
