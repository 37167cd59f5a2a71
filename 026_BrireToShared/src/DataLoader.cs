using System;

namespace BrireTo.Shared
{
    /// <summary>
    /// Keeps the framework's order and account events in queues that the order manager and
    /// portfolio windows read from, each at its own pace and from the start, whenever they open.
    /// </summary>
    public class DataLoader
    {
        private readonly Framework framework;

        public DataLoader(Framework framework)
        {
            this.framework = framework;
            OrderManagerQueue = new PermanentQueue<Event>();
            PortfolioEventQueue = new PermanentQueue<Event>();
            PortfolioManagerEventQueue = new PermanentQueue<Event>();

            framework.EventManager.Dispatcher.NewEvent += Dispatcher_NewEvent;
            framework.EventManager.Dispatcher.FrameworkCleared += (s, e) => PortfolioEventQueue.Clear();
        }

        /// <summary>
        /// Execution commands and reports, account data.
        /// </summary>
        public PermanentQueue<Event> OrderManagerQueue { get; private set; }

        /// <summary>
        /// Execution reports, account reports and account data, since the framework was last cleared.
        /// </summary>
        public PermanentQueue<Event> PortfolioEventQueue { get; private set; }

        /// <summary>
        /// Execution messages and account data, from which the portfolio list learns the
        /// portfolios (accounts) in use.
        /// </summary>
        public PermanentQueue<Event> PortfolioManagerEventQueue { get; private set; }

        private void Dispatcher_NewEvent(object sender, Event e)
        {
            if (e is ExecutionCommand || e is ExecutionReport || e is AccountData)
                OrderManagerQueue.Enqueue(e);

            if (e is ExecutionReport || e is AccountReport || e is AccountData)
                PortfolioEventQueue.Enqueue(e);

            if (e is ExecutionMessage || e is AccountData)
                PortfolioManagerEventQueue.Enqueue(e);
        }
    }
}
