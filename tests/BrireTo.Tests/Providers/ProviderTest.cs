/*
 * Gives each test its own Framework and collects the provider errors and execution reports it
 * dispatches. Dispose disposes the framework first and then runs the subclass's stop action for
 * its server. WaitFor lets tests wait out asynchronous state changes.
 */
using System;
using System.Collections.Concurrent;
using Xunit;

namespace BrireTo.Tests.Providers
{
    /// <summary>
    /// A framework for each test, with the provider errors and execution reports it dispatches;
    /// the test's stand-in server stops with it.
    /// </summary>
    public abstract class ProviderTest : IDisposable
    {
        /// <summary>
        /// Supplied by the subclass and run once, after the framework is disposed.
        /// </summary>
        private readonly Action stopServer;

        protected ProviderTest(string name, Action stopServer)
        {
            this.stopServer = stopServer;
            Framework = new Framework(name);
            Framework.EventManager.Dispatcher.ProviderError += (sender, error) => Errors.Add(error.Text);
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => Reports.Add(report);
        }

        protected Framework Framework { get; }
        protected BlockingCollection<string> Errors { get; } = new BlockingCollection<string>();
        protected BlockingCollection<ExecutionReport> Reports { get; } = new BlockingCollection<ExecutionReport>();

        /// <summary>
        /// Polls every 10 ms for up to 5 seconds, then asserts the condition once more, so a
        /// timeout fails the test instead of passing silently.
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < until)
                System.Threading.Thread.Sleep(10);
            Assert.True(condition());
        }

        public void Dispose()
        {
            Framework.Dispose();
            stopServer();
        }
    }
}
