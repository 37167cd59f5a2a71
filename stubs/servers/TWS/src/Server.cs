using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TwsServer
{
    /// <summary>
    /// Listens on 127.0.0.1, serves each client connection in a <see cref="Session"/> and moves the
    /// quotes on a timer: every move goes to the sessions subscribed to the contract and works the
    /// resting orders against the new quote.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// The server version sent in the handshake; the client writes its requests in the form
        /// this version takes, and the sessions read them so.
        /// </summary>
        public const int ServerVersion = 62;

        private readonly TcpListener listener;
        private readonly Settings settings;
        private readonly List<Session> sessions = new List<Session>();
        private Timer timer;

        public Server(Settings settings)
        {
            this.settings = settings;
            State = new State(settings);
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
        }

        public State State { get; }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "TwsServer" }.Start();
            timer = new Timer(_ => Move(), null, settings.QuoteIntervalMs, settings.QuoteIntervalMs);
        }

        public void Stop()
        {
            timer?.Dispose();
            listener.Stop();
            foreach (var session in Sessions)
                session.Close();
        }

        internal Session[] Sessions
        {
            get { lock (sessions) return sessions.ToArray(); }
        }

        internal void Remove(Session session)
        {
            lock (sessions)
                sessions.Remove(session);
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new Session(this, client);
                lock (sessions)
                    sessions.Add(session);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        private void Move()
        {
            lock (State)
            {
                foreach (var contract in State.Contracts)
                {
                    double step = (State.Random.NextDouble() - 0.5) * 0.002 * contract.Last;
                    contract.Quote(contract.Last + step, State.Random);
                    foreach (var session in Sessions)
                        session.SendTicks(contract);
                }
                foreach (var order in State.Orders.Values.Where(p => p.Working).ToList())
                    Work(order);
            }
        }

        /// <summary>
        /// Fills the order when the current quote reaches it, and tells its client and every
        /// session following its account. Callers lock the state.
        /// </summary>
        internal void Work(Order order)
        {
            double? price = order.FillPrice();
            if (price == null)
                return;
            var execution = State.Fill(order, price.Value, DateTime.Now, out Position position);
            foreach (var session in Sessions)
            {
                if (session.ClientId == order.ClientId)
                {
                    session.SendExecution(-1, execution);
                    session.SendOrderStatus(order);
                }
                session.SendAccountUpdate(order.Account, position);
            }
        }
    }
}
