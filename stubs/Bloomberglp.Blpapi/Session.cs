// Stand-in for Bloomberglp.Blpapi (the blpapi session library, not served): the session. It needs
// no server: it answers in the process from what it is asked, raising its events on a thread of
// its own in the order they arise. Market data follow a random walk per security (Market.cs);
// intraday bars and ticks are made from such a walk; orders are routed and filled against the
// walk's quotes (OrderRouting.cs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Bloomberglp.Blpapi
{
    public class Session
    {
        public enum StopOption
        {
            SYNC,
            ASYNC,
        }

        internal const string MKTDATA = "//blp/mktdata";
        internal const string REFDATA = "//blp/refdata";

        /// <summary>
        /// How often the quotes of the subscribed securities move.
        /// </summary>
        private const int TICK_MS = 250;

        private readonly SessionOptions options;
        private readonly EventHandler handler;
        private readonly BlockingCollection<Event> events = new BlockingCollection<Event>();
        private readonly object sync = new object();
        private readonly Dictionary<string, Service> services = new Dictionary<string, Service>();
        private readonly Dictionary<string, Market> markets = new Dictionary<string, Market>();
        private readonly Dictionary<CorrelationID, string> quoteSubscriptions = new Dictionary<CorrelationID, string>();
        private readonly OrderRouting routing;
        private Thread dispatcher;
        private Timer timer;
        private long nextId;

        public Session(SessionOptions options, EventHandler handler)
        {
            this.options = options;
            this.handler = handler;
            routing = new OrderRouting(this);
        }

        public void StartAsync()
        {
            dispatcher = new Thread(Dispatch) { IsBackground = true, Name = "blpapi session" };
            dispatcher.Start();
            // No connection is made. The host and port in the options appear only in this status
            // message, unlike blpapi, which connects to that server.
            Post(Event.EventType.SESSION_STATUS, Names.SessionConnectionUp, null, p => p.Set("server", $"{options.ServerHost}:{options.ServerPort}"));
            Post(Event.EventType.SESSION_STATUS, Names.SessionStarted, null);
            timer = new Timer(p => Tick(), null, TICK_MS, TICK_MS);
        }

        public void Stop(StopOption option)
        {
            lock (sync)
            {
                if (events.IsAddingCompleted)
                    return;
                timer?.Dispose();
                Post(Event.EventType.SESSION_STATUS, Names.SessionConnectionDown, null);
                Post(Event.EventType.SESSION_STATUS, Names.SessionTerminated, null);
                events.CompleteAdding();
            }
            if (option == StopOption.SYNC && Thread.CurrentThread != dispatcher)
                dispatcher?.Join();
        }

        public void OpenServiceAsync(string name)
        {
            Service service = null;
            switch (name)
            {
                case MKTDATA:
                    service = new Service(name);
                    break;
                case REFDATA:
                    // Only these four service names open, and any other gives ServiceOpenFailure,
                    // even one the real platform provides.
                    service = new Service(name, "IntradayBarRequest", "IntradayTickRequest");
                    break;
                case OrderRouting.EMAPISVC:
                case OrderRouting.EMAPISVC_BETA:
                    service = new Service(name, OrderRouting.CREATE, OrderRouting.CANCEL, OrderRouting.BROKERS);
                    break;
            }
            lock (sync)
            {
                if (service != null)
                    services[name] = service;
                Post(Event.EventType.SERVICE_STATUS, service != null ? Names.ServiceOpened : Names.ServiceOpenFailure, null, p =>
                {
                    p.Set("serviceName", name);
                    if (service == null)
                        SetReason(p, 1, "Service not found");
                });
            }
        }

        /// <summary>
        /// Null when the service is not opened.
        /// </summary>
        public Service GetService(string name)
        {
            // blpapi throws NotFoundException here for a service that is not open.
            lock (sync)
                return services.TryGetValue(name, out Service service) ? service : null;
        }

        /// <summary>
        /// A topic is "//blp/service/rest" or, for market data, the security alone; an order
        /// service takes "order" and "route" (each with its ?fields=).
        /// </summary>
        public void Subscribe(IList<Subscription> subscriptions)
        {
            foreach (Subscription subscription in subscriptions)
            {
                if (subscription.CorrelationID == null)
                    subscription.CorrelationID = new CorrelationID(Interlocked.Increment(ref nextId), true);
                CorrelationID cid = subscription.CorrelationID;
                string topic = subscription.Topic ?? "";
                string service = MKTDATA;
                if (topic.StartsWith("//"))
                {
                    int slash = topic.IndexOf('/', "//blp/".Length);
                    service = slash < 0 ? topic : topic.Substring(0, slash);
                    topic = slash < 0 ? "" : topic.Substring(slash + 1);
                }
                // The ?fields= part is dropped: every quote event carries the same fixed fields
                // whatever was asked for, whereas blpapi sends the fields that the subscription
                // names.
                topic = topic.Split('?')[0];

                lock (sync)
                {
                    string failure = null;
                    if (!services.ContainsKey(service))
                        failure = $"Service {service} is not opened";
                    else if (service == MKTDATA && topic.Trim() == "")
                        failure = "No security";
                    else if (service == MKTDATA)
                        quoteSubscriptions[cid] = topic;
                    else if (!routing.Subscribe(cid, topic))
                        failure = $"Unknown topic {topic} of {service}";

                    Post(Event.EventType.SUBSCRIPTION_STATUS, failure == null ? Names.SubscriptionStarted : Names.SubscriptionFailure, cid, p =>
                    {
                        p.Set("topic", subscription.Topic);
                        if (failure != null)
                            SetReason(p, 2, failure);
                    });
                    if (failure == null && service == MKTDATA)
                        PostQuote(cid, GetMarket(topic), "SUMMARY", "INITPAINT");
                }
            }
        }

        public void Cancel(CorrelationID correlationID)
        {
            lock (sync)
            {
                if (quoteSubscriptions.Remove(correlationID) || routing.Unsubscribe(correlationID))
                    Post(Event.EventType.SUBSCRIPTION_STATUS, Names.SubscriptionTerminated, correlationID, p => SetReason(p, 0, "Subscription cancelled"));
            }
        }

        public void SendRequest(Request request, CorrelationID correlationID)
        {
            lock (sync)
            {
                if (GetService(request.Service.Name) == null)
                    throw new InvalidOperationException($"Service {request.Service.Name} is not opened");
                if (request.Service.Name == REFDATA)
                    IntradayData.Answer(this, request, correlationID);
                else
                    routing.Answer(request, correlationID);
            }
        }

        internal Market GetMarket(string security)
        {
            if (!markets.TryGetValue(security, out Market market))
                markets.Add(security, market = new Market(security));
            return market;
        }

        /// <summary>
        /// Moves the quotes of every security subscribed or with working orders, sends them to its
        /// subscribers, then fills what the new quotes reach.
        /// </summary>
        private void Tick()
        {
            lock (sync)
            {
                if (events.IsAddingCompleted)
                    return;
                foreach (string security in quoteSubscriptions.Values.Concat(routing.WorkingTickers).Distinct().ToArray())
                {
                    Market market = GetMarket(security);
                    bool traded = market.Step();
                    foreach (CorrelationID cid in quoteSubscriptions.Where(p => p.Value == security).Select(p => p.Key))
                    {
                        PostQuote(cid, market, "QUOTE", "BID");
                        PostQuote(cid, market, "QUOTE", "ASK");
                        if (traded)
                            PostQuote(cid, market, "TRADE", "NEW");
                    }
                    routing.Match(security, market);
                }
            }
        }

        private void PostQuote(CorrelationID cid, Market market, string type, string subType)
        {
            var time = new Datetime(DateTime.Now);
            Post(Event.EventType.SUBSCRIPTION_DATA, Name.GetName("MarketDataEvents"), cid, p =>
            {
                p.Set("MKTDATA_EVENT_TYPE", type).Set("MKTDATA_EVENT_SUBTYPE", subType);
                if (type != "QUOTE" || subType == "BID")
                    p.Set("BID", market.Bid).Set("BID_SIZE", market.BidSize).Set("BID_UPDATE_STAMP_RT", time);
                if (type != "QUOTE" || subType == "ASK")
                    p.Set("ASK", market.Ask).Set("ASK_SIZE", market.AskSize).Set("ASK_UPDATE_STAMP_RT", time);
                if (type != "QUOTE")
                    p.Set("LAST_TRADE", market.Last).Set("SIZE_LAST_TRADE", market.LastSize);
            });
        }

        internal static void SetReason(Element element, int errorCode, string description)
        {
            element.Add("reason").Set("errorCode", errorCode).Set("description", description);
        }

        internal void Post(Event.EventType type, Name messageType, CorrelationID cid, Action<Element> fill = null)
        {
            var message = new Message(messageType, cid);
            fill?.Invoke(message.Element);
            Post(new Event(type, message));
        }

        internal void Post(Event @event)
        {
            lock (sync)
            {
                if (!events.IsAddingCompleted)
                    events.Add(@event);
            }
        }

        private void Dispatch()
        {
            foreach (Event @event in events.GetConsumingEnumerable())
            {
                try
                {
                    handler(@event, this);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("blpapi session: the event handler failed: " + ex);
                }
            }
        }
    }
}
