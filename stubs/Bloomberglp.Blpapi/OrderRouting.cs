// Stand-in for Bloomberglp.Blpapi (the blpapi session library, not served): the order service
// (//blp/emapisvc and _beta). Orders are created and routed to the one broker it knows, filled
// against the quotes of their security's random walk (market orders at once, limit orders when
// the quote reaches their price, each fill at most the quoted size), and cancelled; their changes
// go to the order and route subscriptions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bloomberglp.Blpapi
{
    internal class OrderRouting
    {
        public const string EMAPISVC = "//blp/emapisvc";
        public const string EMAPISVC_BETA = "//blp/emapisvc_beta";
        public const string CREATE = "CreateOrderAndRouteEx";
        public const string CANCEL = "CancelRoute";
        public const string BROKERS = "GetBrokersWithAssetClass";

        private const string BROKER = "SIM";
        private const int NEW_ORDER_ROUTE = 6;
        private const int UPD_ORDER_ROUTE = 7;

        private class Order
        {
            public int Sequence;
            public int RouteID = 1;
            public string OrdRefID, Ticker, Side, OrderType, Status;
            public int Amount, Filled;
            public double? LimitPrice;
            public int Working => Status == "CANCEL" ? 0 : Amount - Filled;
        }

        private static readonly string[] assetClasses = { "EQTY", "FUT", "OPT" };
        private readonly Session session;
        private readonly Dictionary<int, Order> orders = new Dictionary<int, Order>();
        private CorrelationID orderSubscription, routeSubscription;
        private int nextSequence, nextFillID;

        public OrderRouting(Session session)
        {
            this.session = session;
        }

        public IEnumerable<string> WorkingTickers => Working.Select(p => p.Ticker);

        private IEnumerable<Order> Working => orders.Values.Where(p => p.Status == "WORKING" || p.Status == "PARTFILL");

        public bool Subscribe(CorrelationID cid, string topic)
        {
            // A subscription here starts with no init paint of existing orders (EVENT_STATUS 4),
            // no end of init paint (11) and no heartbeats, all of which the EMSX order and route
            // subscriptions send. A second subscription to a topic replaces the first, which then
            // gets no more data.
            if (topic == "order")
                orderSubscription = cid;
            else if (topic == "route")
                routeSubscription = cid;
            else
                return false;
            return true;
        }

        public bool Unsubscribe(CorrelationID cid)
        {
            if (cid.Equals(orderSubscription))
                orderSubscription = null;
            else if (cid.Equals(routeSubscription))
                routeSubscription = null;
            else
                return false;
            return true;
        }

        public void Answer(Request request, CorrelationID cid)
        {
            Element element = request.Element;
            switch (element.Name.ToString())
            {
                case BROKERS:
                    string assetClass = element.ValueOf("EMSX_ASSET_CLASS") as string;
                    if (!assetClasses.Contains(assetClass))
                        Error(cid, 1, $"Unknown asset class {assetClass}");
                    else
                    {
                        var message = new Message(Name.GetName(BROKERS), cid);
                        // Every known asset class gets the one broker SIM. The order service lists
                        // the brokers set up for the user instead.
                        message.Element.Add("EMSX_BROKERS").AppendValue(BROKER);
                        session.Post(new Event(Event.EventType.RESPONSE, message));
                    }
                    break;
                case CREATE:
                    Create(element, cid);
                    break;
                case CANCEL:
                    Cancel(element, cid);
                    break;
            }
        }

        private void Create(Element request, CorrelationID cid)
        {
            var order = new Order
            {
                OrdRefID = request.ValueOf("EMSX_ORDER_REF_ID") as string,
                Ticker = request.ValueOf("EMSX_TICKER") as string,
                Side = request.ValueOf("EMSX_SIDE")?.ToString(),
                OrderType = request.ValueOf("EMSX_ORDER_TYPE")?.ToString(),
                Amount = Convert.ToInt32(request.ValueOf("EMSX_AMOUNT") ?? 0),
                LimitPrice = request.ValueOf("EMSX_LIMIT_PRICE") as double?,
                Status = "NEW",
            };
            string broker = request.ValueOf("EMSX_BROKER") as string;
            string tif = request.ValueOf("EMSX_TIF")?.ToString();

            string error = null;
            if (string.IsNullOrWhiteSpace(order.Ticker))
                error = "Invalid EMSX_TICKER";
            else if (order.Side != "BUY" && order.Side != "SELL")
                error = $"Invalid EMSX_SIDE {order.Side}";
            else if (order.Amount <= 0)
                error = $"Invalid EMSX_AMOUNT {order.Amount}";
            else if (order.OrderType != "MKT" && order.OrderType != "LMT")
                error = $"Invalid EMSX_ORDER_TYPE {order.OrderType}";
            else if (order.OrderType == "LMT" && !(order.LimitPrice > 0))
                error = "Invalid EMSX_LIMIT_PRICE";
            else if (tif != "DAY")
                error = $"Invalid EMSX_TIF {tif}";
            else if (!string.IsNullOrEmpty(broker) && broker != BROKER)
                error = $"Unknown EMSX_BROKER {broker}";
            if (error != null)
            {
                Error(cid, 2, error);
                return;
            }

            order.Sequence = ++nextSequence;
            orders.Add(order.Sequence, order);
            session.Post(Event.EventType.RESPONSE, Name.GetName(CREATE), cid, p => p
                .Set("EMSX_SEQUENCE", order.Sequence).Set("EMSX_ROUTE_ID", order.RouteID).Set("MESSAGE", "Order created and routed"));
            PostOrder(order, NEW_ORDER_ROUTE);
            order.Status = "WORKING";
            PostOrder(order, UPD_ORDER_ROUTE);
            Match(order.Ticker, session.GetMarket(order.Ticker));
        }

        private void Cancel(Element request, CorrelationID cid)
        {
            object[] routes = request.ValueOf("ROUTES") as object[] ?? new object[0];
            foreach (Element route in routes)
            {
                int sequence = Convert.ToInt32(route.ValueOf("EMSX_SEQUENCE") ?? 0);
                if (!orders.TryGetValue(sequence, out Order order) || !Working.Contains(order))
                {
                    Error(cid, 3, order == null ? $"No route of sequence {sequence}" : $"Route of sequence {sequence} is {order.Status}");
                    continue;
                }
                order.Status = "CANCEL";
                session.Post(Event.EventType.RESPONSE, Name.GetName(CANCEL), cid, p => p.Set("STATUS", 0).Set("MESSAGE", "Route cancelled"));
                PostOrder(order, UPD_ORDER_ROUTE);
            }
        }

        /// <summary>
        /// Fills the working orders of a security that the quotes reach.
        /// </summary>
        public void Match(string ticker, Market market)
        {
            // Fills come from the simulated quotes, at most the quoted size each, rather than from
            // a broker. Orders live only in this object's memory.
            foreach (Order order in Working.Where(p => p.Ticker == ticker).ToArray())
            {
                bool buy = order.Side == "BUY";
                double price = buy ? market.Ask : market.Bid;
                if (order.OrderType == "LMT" && (buy ? price > order.LimitPrice : price < order.LimitPrice))
                    continue;
                int shares = (int)Math.Min(order.Amount - order.Filled, buy ? market.AskSize : market.BidSize);
                order.Filled += shares;
                order.Status = order.Filled == order.Amount ? "FILLED" : "PARTFILL";
                int fillID = ++nextFillID;
                if (routeSubscription != null)
                    session.Post(Event.EventType.SUBSCRIPTION_DATA, Name.GetName("OrderRouteFields"), routeSubscription, p =>
                        Fields(p, "R", UPD_ORDER_ROUTE, order).Set("EMSX_ROUTE_ID", order.RouteID).Set("EMSX_FILL_ID", fillID)
                            .Set("EMSX_LAST_PRICE", price).Set("EMSX_LAST_SHARES", shares));
                PostOrder(order, UPD_ORDER_ROUTE);
            }
        }

        private void PostOrder(Order order, int eventStatus)
        {
            if (orderSubscription == null)
                return;
            session.Post(Event.EventType.SUBSCRIPTION_DATA, Name.GetName("OrderRouteFields"), orderSubscription, p =>
            {
                Fields(p, "O", eventStatus, order).Set("EMSX_ORD_REF_ID", order.OrdRefID).Set("EMSX_TICKER", order.Ticker)
                    .Set("EMSX_SIDE", order.Side).Set("EMSX_AMOUNT", order.Amount).Set("EMSX_ORDER_TYPE", order.OrderType);
                if (order.LimitPrice.HasValue)
                    p.Set("EMSX_LIMIT_PRICE", order.LimitPrice.Value);
            });
        }

        private static Element Fields(Element element, string msgSubType, int eventStatus, Order order) => element
            .Set("MSG_SUB_TYPE", msgSubType).Set("EVENT_STATUS", eventStatus).Set("EMSX_SEQUENCE", order.Sequence)
            .Set("EMSX_STATUS", order.Status).Set("EMSX_FILLED", order.Filled).Set("EMSX_WORKING", order.Working);

        private void Error(CorrelationID cid, int code, string text)
        {
            session.Post(Event.EventType.RESPONSE, Name.GetName("ErrorInfo"), cid, p => p.Set("ERROR_CODE", code).Set("ERROR_MESSAGE", text));
        }
    }
}
