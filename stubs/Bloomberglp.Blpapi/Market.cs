// Stand-in for Bloomberglp.Blpapi (the blpapi session library, not served): the quotes of one
// security on a random walk, and the refdata service's intraday bars and ticks made from such a walk.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bloomberglp.Blpapi
{
    internal class Market
    {
        private const double TICK = 0.01;
        private readonly Random random;

        /// <summary>
        /// Starts between 20 and 220, the same for the same security.
        /// </summary>
        public Market(string security)
        {
            int seed = security.Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) & 0x7fffffff;
            random = new Random(seed);
            Last = 20 + seed % 20000 * TICK;
            LastSize = 100;
            Quote();
        }

        public double Bid { get; private set; }
        public double Ask { get; private set; }
        public double Last { get; private set; }
        public long BidSize { get; private set; }
        public long AskSize { get; private set; }
        public long LastSize { get; private set; }

        /// <summary>
        /// Moves the price by up to 0.05% and quotes around it; true when a trade took place.
        /// </summary>
        public bool Step()
        {
            double price = Math.Max(TICK, Math.Round(Last * (1 + (random.NextDouble() - 0.5) * 0.001) / TICK) * TICK);
            Quote(price);
            if (random.Next(2) == 0)
                return false;
            Last = random.Next(2) == 0 ? Bid : Ask;
            LastSize = random.Next(1, 11) * 100;
            return true;
        }

        private void Quote(double? mid = null)
        {
            double price = mid ?? Last;
            int halfSpread = random.Next(1, 4);
            Bid = Math.Round(price - halfSpread * TICK, 2);
            Ask = Math.Round(price + halfSpread * TICK, 2);
            BidSize = random.Next(1, 11) * 100;
            AskSize = random.Next(1, 11) * 100;
        }
    }

    /// <summary>
    /// IntradayBarRequest and IntradayTickRequest: a walk of the security over the asked period,
    /// one step a minute, sent in parts of at most CHUNK items.
    /// </summary>
    internal static class IntradayData
    {
        private const int CHUNK = 100;
        private const int MAX_ITEMS = 20000;

        public static void Answer(Session session, Request request, CorrelationID cid)
        {
            Element element = request.Element;
            string operation = element.Name.ToString();
            bool bars = operation == "IntradayBarRequest";
            string responseType = bars ? "IntradayBarResponse" : "IntradayTickResponse";
            string security = element.ValueOf("security") as string;
            DateTime? start = (element.ValueOf("startDateTime") as Datetime)?.ToSystemDateTime();
            DateTime? end = (element.ValueOf("endDateTime") as Datetime)?.ToSystemDateTime();
            // Bars ignore eventType: every bar is built from the walk's last price. The refdata
            // service builds bars from the event type it is given, and uses TRADE when none is
            // given.
            int interval = bars ? Convert.ToInt32(element.ValueOf("interval") ?? 0) : 1;
            string[] eventTypes = ((object[])element.ValueOf("eventTypes") ?? new object[0]).Select(p => p.ToString()).ToArray();

            string error = null;
            if (string.IsNullOrWhiteSpace(security))
                error = "No security";
            else if (start == null || end == null || start >= end)
                error = "startDateTime must be before endDateTime";
            else if (interval < 1 || interval > 1440)
                error = "interval must be 1 to 1440 minutes";
            else if (!bars && eventTypes.Length == 0)
                error = "No eventTypes";
            if (error != null)
            {
                session.Post(Event.EventType.RESPONSE, Name.GetName(responseType), cid, p => p.Add("responseError").Set("code", 1).Set("message", error));
                return;
            }

            // The data come from a fresh walk seeded from the security's name rather than from
            // recorded history, so the same request always gives the same bars or ticks.
            var market = new Market(security);
            var items = new List<Action<Element>>();
            for (DateTime time = start.Value; time.AddMinutes(interval) <= end.Value && items.Count < MAX_ITEMS; time = time.AddMinutes(interval))
            {
                DateTime at = time;
                if (bars)
                {
                    double open = market.Last, high = open, low = open;
                    long volume = 0;
                    for (int i = 0; i < interval; i++)
                    {
                        if (market.Step())
                            volume += market.LastSize;
                        high = Math.Max(high, market.Last);
                        low = Math.Min(low, market.Last);
                    }
                    double close = market.Last;
                    // Each bar carries only time, open, high, low, close and volume. The refdata
                    // service's bars also carry numEvents and value.
                    items.Add(p => p.Set("time", new Datetime(at)).Set("open", open).Set("high", high).Set("low", low).Set("close", close).Set("volume", volume));
                }
                else
                {
                    bool traded = market.Step();
                    foreach (string type in eventTypes)
                    {
                        if (type == "TRADE" && !traded)
                            continue;
                        double value = type == "BID" ? market.Bid : type == "ASK" ? market.Ask : market.Last;
                        long size = type == "BID" ? market.BidSize : type == "ASK" ? market.AskSize : market.LastSize;
                        items.Add(p => p.Set("time", new Datetime(at)).Set("type", type).Set("value", value).Set("size", size));
                    }
                }
            }

            string data = bars ? "barData" : "tickData", rows = bars ? "barTickData" : "tickData";
            for (int first = 0; first == 0 || first < items.Count; first += CHUNK)
            {
                var message = new Message(Name.GetName(responseType), cid);
                Element list = message.Element.Add(data).Add(rows);
                foreach (Action<Element> item in items.Skip(first).Take(CHUNK))
                {
                    var row = new Element(list.Name, false);
                    item(row);
                    list.AppendValue(row);
                }
                session.Post(new Event(first + CHUNK >= items.Count ? Event.EventType.RESPONSE : Event.EventType.PARTIAL_RESPONSE, message));
            }
        }
    }
}
