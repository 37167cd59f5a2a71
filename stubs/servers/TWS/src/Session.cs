/*
 * Serves one client of the TWS API wire protocol over a socket. Run reads the client version and
 * client id, answers with the server version and time, then the next order id and the account
 * list, and then loops: it reads a message id and version and dispatches to a handler while
 * holding the lock on the shared State. Replies all go through Send, which locks the stream so
 * that messages never interleave. An unknown message id ends the session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace TwsServer
{
    /// <summary>
    /// One client connection: the handshake (client version in, server version and time out,
    /// client id in, then the next valid order id and the managed accounts), then one request
    /// after another, each read field by field in the form the server version gives it.
    /// </summary>
    public class Session
    {
        private readonly Server server;
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly Dictionary<int, Contract> quotes = new Dictionary<int, Contract>();
        private string followedAccount;

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        public int ClientId { get; private set; } = -1;

        private State State => server.State;

        public void Close()
        {
            client.Close();
        }

        public void Run()
        {
            try
            {
                var reader = new FieldReader(stream);
                reader.Int();
                Send(new Message().Add(Server.ServerVersion, DateTime.Now.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture)));
                ClientId = reader.Int();
                lock (State)
                {
                    Send(new Message(9, 1).Add(State.NextOrderId(ClientId)));
                    Send(new Message(15, 1).Add(string.Join(",", State.Accounts.Select(p => p.Name))));
                }
                while (true)
                {
                    int id = reader.Int();
                    reader.Int();
                    lock (State)
                    {
                        if (!Handle(id, reader))
                        {
                            SendError(-1, 505, "Fatal Error: Unknown message id " + id + ".");
                            break;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                server.Remove(this);
                client.Close();
            }
        }

        private bool Handle(int id, FieldReader reader)
        {
            switch (id)
            {
                case 1: RequestMarketData(reader); return true;
                case 2: quotes.Remove(reader.Int()); return true;
                case 3: PlaceOrder(reader); return true;
                case 4: CancelOrder(reader.Int()); return true;
                case 5: OpenOrders(); return true;
                case 6: Follow(reader.Bool(), reader.String()); return true;
                case 7: Executions(reader); return true;
                case 9: ContractDetails(reader); return true;
                case 10: RequestMarketDepth(reader); return true;
                case 11: reader.Int(); return true;
                case 18: AdvisorData(reader.Int()); return true;
                case 20: HistoricalData(reader); return true;
                case 25: reader.Int(); return true;
                default: return false;
            }
        }

        #region Market data

        private void RequestMarketData(FieldReader reader)
        {
            int tickerId = reader.Int();
            int conId = reader.Int();
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(6); // expiry, strike, right, multiplier, exchange, primaryExch
            string currency = reader.String();
            reader.String(); // localSymbol
            SkipComboLegs(reader, secType, 4);
            SkipUnderComp(reader);
            reader.String(); // generic tick list
            // The snapshot flag and the generic tick list are read and then dropped, so every
            // request keeps streaming here. TWS instead sends a single set of ticks and a
            // snapshot-end message when snapshot is true, and it adds the requested generic ticks.
            reader.Bool();   // snapshot
            var contract = State.Find(conId, symbol, secType, currency);
            if (contract == null)
            {
                SendError(tickerId, 200, "No security definition has been found for the request");
                return;
            }
            quotes[tickerId] = contract;
            SendTicks(tickerId, contract);
        }

        private void RequestMarketDepth(FieldReader reader)
        {
            int tickerId = reader.Int();
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(5); // expiry, strike, right, multiplier, exchange
            string currency = reader.String();
            reader.String(); // localSymbol
            reader.Int();    // rows
            // When the contract is found, nothing at all is sent here. TWS streams depth rows for
            // it.
            if (State.Find(0, symbol, secType, currency) == null)
                SendError(tickerId, 200, "No security definition has been found for the request");
        }

        internal void SendTicks(Contract contract)
        {
            foreach (var quote in quotes.Where(p => p.Value == contract).ToList())
                SendTicks(quote.Key, contract);
        }

        /// <summary>
        /// Only bid, ask and last are sent, each with its size. TWS also sends other ticks, such as
        /// volume, high, low and close.
        /// </summary>
        private void SendTicks(int tickerId, Contract contract)
        {
            Send(new Message(1, 3).Add(tickerId, 1, contract.Bid, contract.BidSize, true));
            Send(new Message(1, 3).Add(tickerId, 2, contract.Ask, contract.AskSize, true));
            Send(new Message(1, 3).Add(tickerId, 4, contract.Last, contract.LastSize, false));
        }

        #endregion

        #region Orders

        private void PlaceOrder(FieldReader reader)
        {
            int orderId = reader.Int();
            int conId = reader.Int();
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(6); // expiry, strike, right, multiplier, exchange, primaryExch
            string currency = reader.String();
            reader.Skip(3); // localSymbol, secIdType, secId
            var order = new Order
            {
                ClientId = ClientId, OrderId = orderId, Action = reader.String(), Quantity = reader.Int(), OrderType = reader.String(),
                LmtPrice = reader.DoubleMax(), AuxPrice = reader.DoubleMax(), Tif = reader.String(),
            };
            reader.String(); // oca group
            order.Account = reader.String();
            reader.Skip(2); // open/close, origin
            order.OrderRef = reader.String();
            reader.Skip(7); // transmit, parent id, block order, sweep to fill, display size, trigger method, outside RTH
            reader.Bool();  // hidden
            SkipComboLegs(reader, secType, 8);
            if (secType == "BAG")
            {
                reader.Skip(reader.Int());     // order combo leg prices
                reader.Skip(reader.Int() * 2); // smart combo routing params
            }
            reader.Skip(8);  // deprecated, discretionary amount, good after, good till, FA group, method, percentage, profile
            reader.Skip(3);  // short sale slot, designated location, exempt code
            reader.Skip(15); // oca type ... stock range upper
            reader.Bool();   // override percentage constraints
            reader.Skip(2);  // volatility, volatility type
            string deltaNeutralOrderType = reader.String();
            reader.String(); // delta neutral aux price
            if (!string.IsNullOrEmpty(deltaNeutralOrderType))
                reader.Skip(4);
            reader.Skip(2);  // continuous update, reference price type
            reader.Skip(2);  // trail stop price, trailing percent
            reader.Skip(2);  // scale init and subs level size
            double scalePriceIncrement = reader.DoubleMax();
            if (scalePriceIncrement > 0 && scalePriceIncrement != double.MaxValue)
                reader.Skip(7);
            if (!string.IsNullOrEmpty(reader.String())) // hedge type
                reader.String();
            reader.Bool();   // opt out smart routing
            reader.Skip(2);  // clearing account, intent
            reader.Bool();   // not held
            SkipUnderComp(reader);
            if (!string.IsNullOrEmpty(reader.String())) // algo strategy
                reader.Skip(reader.Int() * 2);
            reader.Bool();   // what if

            order.Contract = State.Find(conId, symbol, secType, currency);
            State.Orders.TryGetValue(Tuple.Create(ClientId, orderId), out Order placed);
            string refusal = Refusal(order, placed != null);
            if (refusal != null)
            {
                int code = placed != null ? 201 : refusal.StartsWith("No security") ? 200 : refusal.StartsWith("The order size") ? 434
                    : refusal.StartsWith("The price does not") ? 110 : 201;
                SendError(orderId, code, code == 201 ? "Order rejected - reason:" + refusal : refusal);
                return;
            }
            order.Account = State.FindAccount(order.Account).Name;
            if (placed != null)
            {
                if (!placed.Working)
                {
                    SendError(orderId, 104, "Can't modify a filled order");
                    return;
                }
                placed.Quantity = order.Quantity;
                placed.OrderType = order.OrderType;
                placed.LmtPrice = order.LmtPrice;
                placed.AuxPrice = order.AuxPrice;
                placed.Tif = order.Tif;
                order = placed;
            }
            else
            {
                order.PermId = State.NewPermId();
                State.Orders.Add(Tuple.Create(ClientId, orderId), order);
            }
            SendOpenOrder(order);
            SendOrderStatus(order);
            server.Work(order);
        }

        /// <summary>
        /// Why the stand-in refuses an order, or null when it takes it.
        /// </summary>
        private string Refusal(Order order, bool modify)
        {
            if (order.Contract == null)
                return "No security definition has been found for the request";
            if (order.Quantity <= 0)
                return "The order size cannot be zero";
            if (State.FindAccount(order.Account) == null)
                return "Account " + order.Account + " is not known";
            if (order.Action != "BUY" && order.Action != "SELL")
                return "Action " + order.Action + " is not supported";
            // Only these four order types are accepted here. TWS accepts many more, such as
            // trailing stops, which this stub refuses.
            if (order.OrderType != "MKT" && order.OrderType != "LMT" && order.OrderType != "STP" && order.OrderType != "STPLMT")
                return "Order type " + order.OrderType + " is not supported";
            var limit = order.OrderType == "LMT" || order.OrderType == "STPLMT";
            var stop = order.OrderType == "STP" || order.OrderType == "STPLMT";
            if ((limit && (order.LmtPrice == double.MaxValue || order.LmtPrice <= 0)) || (stop && (order.AuxPrice == double.MaxValue || order.AuxPrice <= 0)))
                return "The order has no price";
            if ((limit && !order.Contract.OnTick(order.LmtPrice)) || (stop && !order.Contract.OnTick(order.AuxPrice)))
                return "The price does not conform to the minimum price variation for this contract.";
            if (modify && State.Orders[Tuple.Create(ClientId, order.OrderId)].Filled > order.Quantity)
                return "The quantity is below the filled quantity";
            return null;
        }

        private void CancelOrder(int orderId)
        {
            if (!State.Orders.TryGetValue(Tuple.Create(ClientId, orderId), out Order order))
            {
                SendError(orderId, 135, "Can't find order with id =" + orderId);
                return;
            }
            if (!order.Working)
            {
                SendError(orderId, 10148, string.Format("OrderId {0} that needs to be cancelled can not be cancelled, state: {1}.", orderId, order.Status));
                return;
            }
            order.Status = "Cancelled";
            SendOrderStatus(order);
        }

        private void OpenOrders()
        {
            foreach (var order in State.Orders.Values.Where(p => p.ClientId == ClientId && p.Working))
            {
                SendOpenOrder(order);
                SendOrderStatus(order);
            }
            Send(new Message(53, 1));
        }

        /// <summary>
        /// The executions that match the filter; no end message follows, as the provider takes none.
        /// </summary>
        private void Executions(FieldReader reader)
        {
            int reqId = reader.Int();
            int clientId = reader.Int();
            string account = reader.String();
            // The time, exchange and side of the filter are read but never applied here. TWS
            // filters executions by them.
            reader.String(); // time
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(2);  // exchange, side
            foreach (var execution in State.Executions.Where(p => (clientId == 0 || p.Order.ClientId == clientId)
                && (account == null || p.Order.Account == account) && (symbol == null || p.Order.Contract.Symbol == symbol)
                && (secType == null || p.Order.Contract.SecType == secType)))
            {
                SendExecution(reqId, execution);
            }
        }

        internal void SendOrderStatus(Order order)
        {
            Send(new Message(3, 6).Add(order.OrderId, order.Status, order.Filled, order.Working ? order.Remaining : 0, order.AvgFillPrice,
                order.PermId, 0, order.LastFillPrice, order.ClientId, null));
        }

        /// <summary>
        /// An open order in message version 16: the fields the client reads at that version, most of
        /// them unset.
        /// </summary>
        private void SendOpenOrder(Order order)
        {
            var c = order.Contract;
            var message = new Message(5, 16).Add(order.OrderId, c.Symbol, c.SecType, c.Expiry, 0.0, null, c.Exchange, c.Currency, c.Symbol);
            message.Add(order.Action, order.Quantity, order.OrderType, order.LmtPrice, order.AuxPrice, order.Tif, null, order.Account, null, 0, order.OrderRef);
            message.Add(order.ClientId, order.PermId, false, 0, 0.0); // client id; perm id, outside RTH, hidden, discretionary amount
            message.Add(null, null, null, null, null, null, null);   // good after; shares allocation; FA group, method, percentage, profile; good till
            message.Add(null, double.MaxValue, null, 0, null, 0);    // rule 80A, percent offset, settling firm, short sale slot, designated location, auction strategy
            message.Add(double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, 0); // starting, stock ref, delta, range lower, upper; display size
            message.Add(false, false, false, false, int.MaxValue, 0, false, false, double.MaxValue); // (before v18) outside RTH, block, sweep, all or none, min qty, oca type, e-trade, firm quote, NBBO cap
            message.Add(0, 0);                                       // parent id, trigger method
            message.Add(double.MaxValue, 0, null, double.MaxValue, 0, 0); // volatility, type, delta neutral type, aux price, continuous update, reference price type
            message.Add(double.MaxValue);                            // trail stop price
            message.Add(double.MaxValue, int.MaxValue, null);        // basis points, type, combo legs description
            message.Add(int.MaxValue, int.MaxValue, double.MaxValue); // (before v20) level size, init level size, price increment
            message.Add(false, order.Status, null, null, null, double.MaxValue, double.MaxValue, double.MaxValue, null, null);
            Send(message);
        }

        internal void SendExecution(int reqId, Execution execution)
        {
            var order = execution.Order;
            var c = order.Contract;
            Send(new Message(11, 9).Add(reqId, order.OrderId, c.ConId, c.Symbol, c.SecType, c.Expiry, 0.0, null, c.Multiplier, c.Exchange, c.Currency, c.Symbol,
                execution.ExecId, execution.Time.ToString("yyyyMMdd  HH:mm:ss", CultureInfo.InvariantCulture), order.Account, c.PrimaryExch ?? c.Exchange,
                order.Buy ? "BOT" : "SLD", execution.Shares, execution.Price, order.PermId, order.ClientId, 0, execution.CumQty, execution.AvgPrice,
                order.OrderRef, null, double.MaxValue));
        }

        #endregion

        #region Accounts

        private void Follow(bool subscribe, string account)
        {
            if (!subscribe)
            {
                followedAccount = null;
                return;
            }
            var followed = State.FindAccount(account);
            if (followed == null)
            {
                SendError(-1, 321, "Error validating request: account " + account + " is not known");
                return;
            }
            followedAccount = followed.Name;
            foreach (var position in followed.Positions.Values)
                SendAccountUpdate(followed.Name, position);
            if (followed.Positions.Count == 0)
                SendAccountUpdate(followed.Name, null);
            Send(new Message(54, 1).Add(followed.Name));
        }

        /// <summary>
        /// The account's values, then the position that changed (if any) and the update time, to a
        /// session that follows the account.
        /// </summary>
        internal void SendAccountUpdate(string account, Position position)
        {
            if (followedAccount != account)
                return;
            foreach (var value in State.FindAccount(account).Values())
                Send(new Message(6, 2).Add(value.Key, value.Value.ToString("0.00", CultureInfo.InvariantCulture), "USD", account));
            if (position != null)
            {
                var c = position.Contract;
                Send(new Message(7, 7).Add(c.ConId, c.Symbol, c.SecType, c.Expiry, 0.0, null, c.Multiplier, c.PrimaryExch, c.Currency, c.Symbol,
                    position.Quantity, c.Last, position.MarketValue, position.AverageCost, position.UnrealizedPnL, position.RealizedPnL, account));
            }
            Send(new Message(8, 1).Add(DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The advisor data computed from the accounts: one group of all of them, one profile
        /// sharing equally between them, and each account's alias.
        /// </summary>
        private void AdvisorData(int type)
        {
            var accounts = State.Accounts;
            string xml;
            switch (type)
            {
                case 1:
                    xml = "<groups><Group><name>All</name><ListOfAccts>" + string.Concat(accounts.Select(p => "<String>" + p.Name + "</String>"))
                        + "</ListOfAccts><defaultMethod>AvailableEquity</defaultMethod></Group></groups>";
                    break;
                case 2:
                    xml = "<profiles><AllocationProfile><name>Equal</name><type>2</type><ListOfAllocations>"
                        + string.Concat(accounts.Select(p => "<Allocation><acct>" + p.Name + "</acct><amount>1</amount></Allocation>"))
                        + "</ListOfAllocations></AllocationProfile></profiles>";
                    break;
                case 3:
                    xml = "<aliases>" + string.Concat(accounts.Select(p => "<AccountAlias><account>" + p.Name + "</account><alias>" + p.Name + "</alias></AccountAlias>"))
                        + "</aliases>";
                    break;
                default:
                    SendError(-1, 321, "Error validating request: FA data type " + type + " is not known");
                    return;
            }
            Send(new Message(16, 1).Add(type, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml));
        }

        #endregion

        #region Contracts and history

        private void ContractDetails(FieldReader reader)
        {
            int reqId = reader.Int();
            int conId = reader.Int();
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(4); // expiry, strike, right, multiplier
            string exchange = reader.String(), currency = reader.String();
            reader.String(); // localSymbol
            reader.Bool();   // include expired
            reader.Skip(2);  // sec id type, sec id
            var found = State.Contracts.Where(p => (conId == 0 || p.ConId == conId)
                && (symbol == null || string.Equals(p.Symbol, symbol, StringComparison.OrdinalIgnoreCase))
                && (secType == null || p.SecType == secType) && (currency == null || p.Currency == currency)
                && (exchange == null || exchange == "SMART" || p.Exchange == exchange || p.PrimaryExch == exchange)).ToList();
            if (found.Count == 0)
            {
                SendError(reqId, 200, "No security definition has been found for the request");
                return;
            }
            foreach (var c in found)
            {
                // The list of order types and the EST time zone are the same for every contract
                // here. TWS reports each contract's own.
                Send(new Message(10, 8).Add(reqId, c.Symbol, c.SecType, c.Expiry, 0.0, null, c.Exchange, c.Currency, c.Symbol, c.Symbol, c.Symbol,
                    c.ConId, c.MinTick, c.Multiplier, "LMT,MKT,STP,STPLMT", c.PrimaryExch == null ? c.Exchange : c.Exchange + "," + c.PrimaryExch, 1, 0,
                    c.LongName, c.PrimaryExch, c.Expiry?.Substring(0, 6), null, null, null, "EST", null, null, null, double.MaxValue, 0));
            }
            Send(new Message(52, 1).Add(reqId));
        }

        private void HistoricalData(FieldReader reader)
        {
            int tickerId = reader.Int();
            string symbol = reader.String(), secType = reader.String();
            reader.Skip(6); // expiry, strike, right, multiplier, exchange, primaryExch
            string currency = reader.String();
            reader.String(); // localSymbol
            reader.Bool();   // include expired
            string end = reader.String(), barSize = reader.String(), duration = reader.String();
            bool useRTH = reader.Bool();
            // What to show and the date format are both ignored here. TWS honours them; for
            // example, date format 2 gives bar times as epoch seconds.
            reader.String(); // what to show
            reader.Int();    // date format
            SkipComboLegs(reader, secType, 4);

            var contract = State.Find(0, symbol, secType, currency);
            if (contract == null)
            {
                SendError(tickerId, 200, "No security definition has been found for the request");
                return;
            }
            var history = new History(contract, end, duration, barSize, useRTH);
            if (history.Error != null)
            {
                SendError(tickerId, 321, "Error validating request: " + history.Error);
                return;
            }
            var bars = history.Bars();
            if (bars == null || bars.Count > History.MaxBars)
            {
                SendError(tickerId, 162, "Historical Market Data Service error message:Historical data request for too many bars");
                return;
            }
            if (bars.Count == 0)
            {
                SendError(tickerId, 162, "Historical Market Data Service error message:HMDS query returned no data");
                return;
            }
            var message = new Message(17, 3).Add(tickerId, history.Start.ToString(History.TimeFormat, CultureInfo.InvariantCulture),
                history.End.ToString(History.TimeFormat, CultureInfo.InvariantCulture), bars.Count);
            foreach (var bar in bars)
                message.Add(bar);
            Send(message);
        }

        #endregion

        private static void SkipComboLegs(FieldReader reader, string secType, int fields)
        {
            if (secType == "BAG")
                reader.Skip(reader.Int() * fields);
        }

        private static void SkipUnderComp(FieldReader reader)
        {
            if (reader.Bool())
                reader.Skip(3);
        }

        internal void SendError(int id, int code, string text)
        {
            Send(new Message(4, 2).Add(id, code, text));
        }

        private void Send(Message message)
        {
            lock (stream)
            {
                try
                {
                    message.WriteTo(stream);
                }
                catch (IOException)
                {
                    client.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
