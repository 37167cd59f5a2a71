/*
 * Gives each test its own stream server on a port chosen at start and a fresh framework. xUnit
 * builds one instance per test and calls Dispose afterwards. Provider errors from the dispatcher
 * are collected as text in Errors. CreateProvider registers a BriretoStream for the server's port,
 * and Connect also asserts that the login succeeds. WaitFor and the Next extension bound every
 * wait to five seconds, so a missing event fails the test instead of hanging it.
 */
using System;
using System.Collections.Concurrent;
using BrireTo.ST;
using StreamServer;
using Xunit;

namespace BrireTo.Tests.Stream
{
    /// <summary>
    /// A stream server stand-in on a free port and a framework for each test.
    /// </summary>
    public abstract class StreamServerTest : IDisposable
    {
        protected StreamServerTest()
        {
            // Port 0 lets the server take a free port, which is read back through Server.Port.
            // Quotes are sent every 50 milliseconds.
            Server = new Server(new Settings { Port = 0, QuoteIntervalMs = 50 });
            Server.Start();
            Framework = new Framework("StreamTests");
            // Subscribed before any provider exists, so errors raised during connecting are kept.
            Framework.EventManager.Dispatcher.ProviderError += (sender, error) => Errors.Add(error.Text);
        }

        protected Server Server { get; }
        protected Framework Framework { get; }
        protected BlockingCollection<string> Errors { get; } = new BlockingCollection<string>();

        protected BriretoStream CreateProvider(string username = "BrireTo", string password = "BrireTo")
        {
            var provider = new BriretoStream(Framework) { Host = "127.0.0.1", Port = Server.Port, Username = username, Password = password };
            Framework.ProviderManager.AddProvider(provider);
            return provider;
        }

        protected BriretoStream Connect(string username = "BrireTo", string password = "BrireTo")
        {
            var provider = CreateProvider(username, password);
            // Enumerating Errors for the message does not remove its items, so tests can still
            // read them.
            Assert.True(provider.Connect(5000), "not connected: " + string.Join("; ", Errors));
            return provider;
        }

        protected static void WaitFor(Func<bool> condition)
        {
            // Polls every 10 milliseconds and throws once the condition is still false after five
            // seconds.
            var until = DateTime.Now.AddSeconds(5);
            while (!condition())
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("condition not met");
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            // The framework and its providers are closed before the server stops.
            Framework.Dispose();
            Server.Stop();
        }
    }

    internal static class BlockingCollectionExtensions
    {
        /// <summary>
        /// The next item that matches, waiting up to five seconds.
        /// </summary>
        public static T Next<T>(this BlockingCollection<T> items, Func<T, bool> match = null)
        {
            // One deadline covers all takes, so skipped items never extend the wait. Math.Max
            // keeps the timeout from going negative: −1 would wait forever. Once the deadline
            // passes, a timeout of 0 returns only an item already queued. Items that fail the
            // match are removed and lost.
            var until = DateTime.Now.AddSeconds(5);
            while (items.TryTake(out T item, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
            {
                if (match == null || match(item))
                    return item;
            }
            throw new TimeoutException("no " + typeof(T).Name + " came");
        }
    }
}
