/*
 * Defines the messages that pass between an order and its execution provider, and the order that
 * applies them. An ExecutionCommand is built from an Order's current terms, and an ExecutionReport
 * from an order or from the command it answers. Both fill the shared ExecutionMessage fields
 * through CopyOrder. The copy constructors go through CopyFrom, which covers only the base class's
 * fields, so each subclass copies its own fields afterwards. Order.OnExecutionReport folds a
 * report back into the order: it records the report, then updates the status, quantities and
 * average price. AccountReport reuses the base fields for cash movements that have no order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrireTo
{
    /// <summary>
    /// Base of the order messages (commands, reports, account reports). The [DataMember] fields
    /// are the ones OdbcOrderServer stores, matched by field name.
    /// </summary>
    public class ExecutionMessage : DataObject
    {
        [DataMember] internal int id;
        [DataMember] internal int orderId;
        [DataMember] internal string clOrderId;
        [DataMember] internal string providerOrderId;
        [DataMember] internal int providerId;
        [DataMember] internal int routeId;
        [DataMember] internal int algoId;
        [DataMember] internal int instrumentId;
        [DataMember] internal int portfolioId;
        [DataMember] internal int clientId;
        [DataMember] internal int currencyId;
        [DataMember] internal string account;
        [DataMember] internal string text;
        [DataMember] internal string symbol;
        [DataMember] internal string clientID;

        /// <summary>
        /// These two are not data members, so a stored message is read back with no order or
        /// instrument object; OrderManager.OnExecutionReport finds the order again by OrderId.
        /// </summary>
        internal Order order;
        internal Instrument instrument;

        public ExecutionMessage()
        {
        }

        /// <summary>
        /// Subclasses pass their own TypeId constant here, together with the message time.
        /// </summary>
        protected ExecutionMessage(byte typeId, DateTime dateTime) : base(typeId, dateTime)
        {
        }

        /// <summary>
        /// The order's ids, route, account and instrument, as commands and reports both carry them.
        /// </summary>
        protected void CopyOrder(Order order)
        {
            // Copies the order's identity so that a message can be matched to its order by
            // OrderId, even when it is read back without its Order object.
            orderId = order.Id;
            clOrderId = order.ClOrderId;
            providerOrderId = order.ProviderOrderId;
            providerId = order.ProviderId;
            routeId = order.RouteId;
            algoId = order.AlgoId;
            portfolioId = order.PortfolioId;
            clientId = order.ClientId;
            clientID = order.ClientID;
            account = order.Account;
            // Goes through the Instrument property, whose setter also fills instrumentId and
            // symbol; with no instrument, those two and currencyId keep their previous values.
            Instrument = order.Instrument;
            if (order.Instrument != null)
                currencyId = order.Instrument.CurrencyId;
        }

        /// <summary>
        /// True for messages read back from an order server.
        /// </summary>
        public bool IsLoaded { get; set; }

        public int Id { get { return id; } set { id = value; } }
        public int OrderId { get { return orderId; } set { orderId = value; } }
        public string ClOrderId { get { return clOrderId; } set { clOrderId = value; } }
        public string ProviderOrderId { get { return providerOrderId; } set { providerOrderId = value; } }
        public int ProviderId { get { return providerId; } set { providerId = value; } }
        public int RouteId { get { return routeId; } set { routeId = value; } }
        public int AlgoId { get { return algoId; } set { algoId = value; } }
        public int InstrumentId { get { return instrumentId; } set { instrumentId = value; } }
        public int PortfolioId { get { return portfolioId; } set { portfolioId = value; } }
        public int ClientId { get { return clientId; } set { clientId = value; } }
        public string ClientID { get { return clientID; } set { clientID = value; } }
        public int CurrencyId { get { return currencyId; } set { currencyId = value; } }
        public string Account { get { return account; } set { account = value; } }
        public string Text { get { return text; } set { text = value; } }
        public string Symbol { get { return symbol; } set { symbol = value; } }

        /// <summary>
        /// The message's numbered extra values (Fields).
        /// </summary>
        public object this[int index]
        {
            // Forwards to the Fields table inherited from DataObject.
            get { return Fields[index]; }
            set { Fields[index] = value; }
        }

        public Order Order
        {
            get { return order; }
            set { order = value; }
        }

        public Instrument Instrument
        {
            // Falls back to the order's instrument when none was set on the message itself, so a
            // message tied to an order still resolves an instrument.
            get { return instrument ?? order?.Instrument; }
            set
            {
                instrument = value;
                // Setting null clears only the reference: instrumentId and symbol keep the last
                // instrument's values, so the message still carries them.
                if (value != null)
                {
                    instrumentId = value.Id;
                    symbol = value.Symbol;
                }
            }
        }

        protected void CopyFrom(ExecutionMessage message)
        {
            // DeclaredOnly limits the loop to the fields ExecutionMessage itself declares. These
            // are the data members plus the order and instrument references, which end up shared
            // with the source rather than duplicated. Fields of the subclasses are not reached,
            // which is why each copy constructor assigns its own afterwards.
            foreach (var field in typeof(ExecutionMessage).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                field.SetValue(this, field.GetValue(message));
            // dateTime belongs to the base class, outside the DeclaredOnly set, so it is copied by
            // hand.
            dateTime = message.dateTime;
            // An empty table is not cloned, and this message keeps its own Fields.
            if (message.Fields.Size > 0)
                Fields = message.Fields.Clone();
        }
    }

    public class ExecutionCommand : ExecutionMessage
    {
        /// <summary>
        /// new hides the inherited TypeId constant, so ExecutionCommand.TypeId names this message
        /// type.
        /// </summary>
        public new const byte TypeId = EventTypeId.ExecutionCommand;

        [DataMember] internal ExecutionCommandType type;
        [DataMember] internal OrderType ordType;
        [DataMember] internal OrderSide side;
        [DataMember] internal decimal qty;
        [DataMember] internal double price;
        [DataMember] internal double stopPx;
        [DataMember] internal TimeInForce timeInForce;
        [DataMember] internal DateTime expireTime;
        [DataMember] internal DateTime transactTime;
        [DataMember] internal string oCA;
        [DataMember] internal decimal minQty;
        [DataMember] internal double pegDifference;
        [DataMember] internal string execInst;

        /// <summary>
        /// Every field stays at its default and the time is DateTime.MinValue, for a command whose
        /// fields are set afterwards.
        /// </summary>
        public ExecutionCommand() : base(TypeId, DateTime.MinValue)
        {
        }

        /// <summary>
        /// Takes the order's terms at the moment of the call; later changes to the order do not
        /// reach the command. A null order gives a command with only its type and time. Otherwise
        /// the command's Id is the order's Id.
        /// </summary>
        public ExecutionCommand(ExecutionCommandType type, Order order) : base(TypeId, DateTime.Now)
        {
            this.type = type;
            Order = order;
            if (order != null)
            {
                id = order.Id;
                CopyOrder(order);
                text = order.Text;
                ordType = order.Type;
                side = order.Side;
                qty = order.Qty;
                price = order.Price;
                stopPx = order.StopPx;
                timeInForce = order.TimeInForce;
                expireTime = order.ExpireTime;
                transactTime = order.TransactTime;
                oCA = order.OCA;
                minQty = order.MinQty;
                pegDifference = order.PegDifference;
                execInst = order.ExecInst;
                SubSide = order.SubSide;
                // The command gets a clone of the order's extra values, not the order's own table;
                // an empty table is left alone.
                if (order.Fields.Size > 0)
                    Fields = order.Fields.Clone();
            }
        }

        /// <summary>
        /// A full copy: CopyFrom takes the base fields, the time and the extra values, and the
        /// lines below take the command's own terms.
        /// </summary>
        public ExecutionCommand(ExecutionCommand command) : base(TypeId, command.DateTime)
        {
            CopyFrom(command);
            type = command.type;
            ordType = command.ordType;
            side = command.side;
            qty = command.qty;
            price = command.price;
            stopPx = command.stopPx;
            timeInForce = command.timeInForce;
            expireTime = command.expireTime;
            transactTime = command.transactTime;
            oCA = command.oCA;
            minQty = command.minQty;
            pegDifference = command.pegDifference;
            execInst = command.execInst;
            SubSide = command.SubSide;
        }

        public ExecutionCommandType Type { get { return type; } set { type = value; } }
        public OrderType OrdType { get { return ordType; } set { ordType = value; } }
        public OrderSide Side { get { return side; } set { side = value; } }
        public decimal Qty { get { return qty; } set { qty = value; } }
        public double Price { get { return price; } set { price = value; } }
        public double StopPx { get { return stopPx; } set { stopPx = value; } }
        public TimeInForce TimeInForce { get { return timeInForce; } set { timeInForce = value; } }
        public DateTime ExpireTime { get { return expireTime; } set { expireTime = value; } }
        public DateTime TransactTime { get { return transactTime; } set { transactTime = value; } }
        public string OCA { get { return oCA; } set { oCA = value; } }
        public decimal MinQty { get { return minQty; } set { minQty = value; } }
        public double PegDifference { get { return pegDifference; } set { pegDifference = value; } }
        public string ExecInst { get { return execInst; } set { execInst = value; } }
        public SubSide SubSide { get; set; }

        public override string ToString()
        {
            return string.Format("ExecutionCommand {0} OrderId={1} {2} {3} {4} {5} @ {6}", type, orderId, symbol, side, ordType, qty, price);
        }
    }

    public class ExecutionReport : ExecutionMessage
    {
        public new const byte TypeId = EventTypeId.ExecutionReport;

        [DataMember] internal ExecType execType;
        [DataMember] internal OrderStatus ordStatus;
        [DataMember] internal OrderType ordType;
        [DataMember] internal OrderSide side;
        [DataMember] internal TimeInForce timeInForce;
        [DataMember] internal DateTime expireTime;
        [DataMember] internal DateTime transactTime;
        [DataMember] internal double lastPx;
        [DataMember] internal double avgPx;
        [DataMember] internal decimal ordQty;
        [DataMember] internal decimal cumQty;
        [DataMember] internal decimal lastQty;
        [DataMember] internal decimal leavesQty;
        [DataMember] internal double price;
        [DataMember] internal double stopPx;
        [DataMember] internal double commission;
        [DataMember] internal string execId;

        /// <summary>
        /// For a report whose fields are set one by one afterwards; its time is DateTime.MinValue
        /// until set.
        /// </summary>
        public ExecutionReport() : base(TypeId, DateTime.MinValue)
        {
        }

        /// <summary>
        /// A report on an order, starting from the order's current state.
        /// </summary>
        public ExecutionReport(Order order) : base(TypeId, DateTime.Now)
        {
            // ExecType, LastQty, LastPx, TransactTime and ExecId stay at their defaults, for the
            // caller to set for the event being reported. With a null order, only the type and
            // time are set.
            Order = order;
            if (order != null)
            {
                CopyOrder(order);
                ordStatus = order.Status;
                ordType = order.Type;
                side = order.Side;
                timeInForce = order.TimeInForce;
                expireTime = order.ExpireTime;
                price = order.Price;
                stopPx = order.StopPx;
                ordQty = order.Qty;
                cumQty = order.CumQty;
                leavesQty = order.LeavesQty;
                avgPx = order.AvgPx;
                SubSide = order.SubSide;
            }
        }

        /// <summary>
        /// A report answering a command, with the command's order terms.
        /// </summary>
        public ExecutionReport(ExecutionCommand command) : base(TypeId, command.DateTime)
        {
            // Takes the command's ids, account, instrument and extra values through CopyFrom, Id
            // included. CumQty, LeavesQty and ExecType stay zero or default for the caller to
            // fill.
            CopyFrom(command);
            ordType = command.OrdType;
            side = command.Side;
            timeInForce = command.TimeInForce;
            expireTime = command.ExpireTime;
            price = command.Price;
            stopPx = command.StopPx;
            ordQty = command.Qty;
            // A command that has no Order object leaves the status at its default.
            if (command.Order != null)
                ordStatus = command.Order.Status;
        }

        public ExecutionReport(ExecutionReport report) : base(TypeId, report.DateTime)
        {
            // Copies another report field for field; the Order and Instrument references are
            // shared through CopyFrom.
            CopyFrom(report);
            execType = report.execType;
            ordStatus = report.ordStatus;
            ordType = report.ordType;
            side = report.side;
            timeInForce = report.timeInForce;
            expireTime = report.expireTime;
            transactTime = report.transactTime;
            lastPx = report.lastPx;
            avgPx = report.avgPx;
            ordQty = report.ordQty;
            cumQty = report.cumQty;
            lastQty = report.lastQty;
            leavesQty = report.leavesQty;
            price = report.price;
            stopPx = report.stopPx;
            commission = report.commission;
            execId = report.execId;
            SubSide = report.SubSide;
        }

        public ExecType ExecType { get { return execType; } set { execType = value; } }
        public OrderStatus OrdStatus { get { return ordStatus; } set { ordStatus = value; } }
        public OrderType OrdType { get { return ordType; } set { ordType = value; } }
        public OrderSide Side { get { return side; } set { side = value; } }
        public TimeInForce TimeInForce { get { return timeInForce; } set { timeInForce = value; } }
        public DateTime ExpireTime { get { return expireTime; } set { expireTime = value; } }
        public DateTime TransactTime { get { return transactTime; } set { transactTime = value; } }
        public double LastPx { get { return lastPx; } set { lastPx = value; } }
        public double AvgPx { get { return avgPx; } set { avgPx = value; } }
        public decimal OrdQty { get { return ordQty; } set { ordQty = value; } }
        public decimal CumQty { get { return cumQty; } set { cumQty = value; } }
        /// <summary>
        /// Only the property setters (LastQty and LastShares) set IsSetLastShares. Writing lastQty
        /// directly, as the constructors do, leaves the flag as it was, and the flag is not a data
        /// member.
        /// </summary>
        public decimal LastQty { get { return lastQty; } set { lastQty = value; IsSetLastShares = true; } }
        public decimal LeavesQty { get { return leavesQty; } set { leavesQty = value; } }
        public double Price { get { return price; } set { price = value; } }
        public double StopPx { get { return stopPx; } set { stopPx = value; } }
        public double Commission { get { return commission; } set { commission = value; } }
        public string ExecId { get { return execId; } set { execId = value; } }
        public SubSide SubSide { get; set; }

        /// <summary>
        /// The FIX 4.2 name of LastQty.
        /// </summary>
        public decimal LastShares { get { return LastQty; } set { LastQty = value; } }

        public bool IsSetLastShares { get; private set; }

        public override string ToString()
        {
            // Shows progress as cumulative over ordered quantity, e.g. 30/100 after fills of 30 on
            // an order of 100.
            return string.Format("ExecutionReport {0} {1} OrderId={2} {3} {4}/{5} @ {6} {7}", execType, ordStatus, orderId, symbol, cumQty, ordQty, lastPx, text);
        }
    }

    /// <summary>
    /// A cash movement on an account (deposit, withdrawal, fee...).
    /// </summary>
    public class AccountReport : ExecutionMessage
    {
        public new const byte TypeId = EventTypeId.AccountReport;

        [DataMember] internal double amount;
        [DataMember] internal bool isAccountCurrencyChanged;
        [DataMember] internal TxType txType;

        public AccountReport() : base(TypeId, DateTime.MinValue)
        {
        }

        /// <summary>
        /// A cash movement has no order: only the portfolio, currency, amount, type and text are
        /// set, and isAccountCurrencyChanged stays false.
        /// </summary>
        public AccountReport(DateTime dateTime, int portfolioId, int currencyId, double amount, TxType txType, string text)
            : base(TypeId, dateTime)
        {
            this.portfolioId = portfolioId;
            this.currencyId = currencyId;
            this.amount = amount;
            this.txType = txType;
            this.text = text;
        }

        public double Amount { get { return amount; } set { amount = value; } }
        public bool IsAccountCurrencyChanged { get { return isAccountCurrencyChanged; } set { isAccountCurrencyChanged = value; } }
        public TxType TxType { get { return txType; } set { txType = value; } }
    }

    public class Order
    {
        /// <summary>
        /// A new order is unregistered (Id -1) and PendingNew. The three lists start empty and only
        /// grow. Messages holds commands and reports in the order they were added.
        /// </summary>
        public Order()
        {
            Commands = new List<ExecutionCommand>();
            Reports = new List<ExecutionReport>();
            Messages = new List<ExecutionMessage>();
            Status = OrderStatus.PendingNew;
            TimeInForce = TimeInForce.Day;
        }

        public Order(IExecutionProvider provider, Instrument instrument, OrderType type, OrderSide side, decimal qty,
            double price = 0, double stopPx = 0, TimeInForce timeInForce = TimeInForce.Day)
            : this()
        {
            Provider = provider;
            Instrument = instrument;
            Type = type;
            Side = side;
            Qty = qty;
            Price = price;
            StopPx = stopPx;
            TimeInForce = timeInForce;
            // Nothing is filled yet, so the whole quantity is left; OrderManager.Send sets
            // LeavesQty to Qty again when the order goes out.
            LeavesQty = qty;
        }

        /// <summary>
        /// An order of a portfolio, sent on a route (the provider id the order goes to at the
        /// venue's end, e.g. 47 for the stream server).
        /// </summary>
        public Order(IExecutionProvider provider, Portfolio portfolio, Instrument instrument, OrderType type, OrderSide side, decimal qty,
            double price, double stopPx, TimeInForce timeInForce, int route, string text)
            : this(provider, instrument, type, side, qty, price, stopPx, timeInForce)
        {
            Portfolio = portfolio;
            RouteId = route;
            Text = text;
        }

        /// <summary>
        /// -1 marks an order that OrderManager.Register has not numbered yet; an id of 0 or more is
        /// kept as given.
        /// </summary>
        public int Id { get; set; } = -1;
        public string ClOrderId { get; set; }
        public string ProviderOrderId { get; set; }
        public IExecutionProvider Provider { get; set; }
        public int ProviderId { get; set; }
        public int RouteId { get; set; }
        public int AlgoId { get; set; }
        public int PortfolioId { get; set; }

        /// <summary>
        /// The portfolio the order's fills go to (sets PortfolioId).
        /// </summary>
        public Portfolio Portfolio
        {
            get { return portfolio; }
            set
            {
                portfolio = value;
                // Setting null keeps the previous PortfolioId.
                if (value != null)
                    PortfolioId = value.Id;
            }
        }

        private Portfolio portfolio;
        public int ClientId { get; set; }
        public string ClientID { get; set; }
        public string Account { get; set; }
        public Instrument Instrument { get; set; }
        public OrderType Type { get; set; }
        public OrderSide Side { get; set; }
        public decimal Qty { get; set; }
        public double Price { get; set; }
        public double StopPx { get; set; }
        public TimeInForce TimeInForce { get; set; }
        public DateTime ExpireTime { get; set; }
        public DateTime TransactTime { get; set; }
        public DateTime DateTime { get; set; }
        public string OCA { get; set; }
        public decimal MinQty { get; set; }
        public double PegDifference { get; set; }
        public string ExecInst { get; set; }
        public string Text { get; set; }
        public SubSide SubSide { get; set; }

        /// <summary>
        /// Marks a take-profit or stop-loss leg that closes the whole position it was opened for.
        /// </summary>
        public bool LTP { get; set; }

        public OrderStatus Status { get; set; }
        public double AvgPx { get; set; }
        public decimal CumQty { get; set; }
        public decimal LeavesQty { get; set; }

        public List<ExecutionCommand> Commands { get; private set; }
        public List<ExecutionReport> Reports { get; private set; }
        public List<ExecutionMessage> Messages { get; private set; }

        /// <summary>
        /// Created once with the order and never replaced; each command built from the order gets a
        /// clone of it.
        /// </summary>
        public ObjectTable Fields { get; } = new ObjectTable();

        /// <summary>
        /// The order's numbered extra values (Fields), sent with its commands.
        /// </summary>
        public object this[int index]
        {
            get { return Fields[index]; }
            set { Fields[index] = value; }
        }

        /// <summary>
        /// The four terminal states; OrderManager.Cancel and Replace do nothing once one of them is
        /// reached.
        /// </summary>
        public bool IsDone => Status == OrderStatus.Filled || Status == OrderStatus.Cancelled || Status == OrderStatus.Rejected || Status == OrderStatus.Expired;

        /// <summary>
        /// Applies an execution report: status, quantities, prices and the provider's id.
        /// </summary>
        public void OnExecutionReport(ExecutionReport report)
        {
            // The report is recorded before the switch, so cancel and replace rejects also appear
            // in Reports and Messages, even though they change nothing else.
            Reports.Add(report);
            Messages.Add(report);
            // Ties the report to this order; PortfolioManager.OnExecutionReport uses that link to
            // find the portfolio.
            report.Order = this;
            // An empty provider order id in a later report does not wipe out the one already
            // known.
            if (!string.IsNullOrEmpty(report.ProviderOrderId))
                ProviderOrderId = report.ProviderOrderId;
            switch (report.ExecType)
            {
                case ExecType.CancelReject:
                case ExecType.ReplaceReject:
                    // the order stays as it was
                    return;
                case ExecType.Replaced:
                    // Zero means the report did not carry the value, so the order keeps its own.
                    // For example, a replace that moves only the price leaves Qty and StopPx
                    // unchanged.
                    if (report.OrdQty != 0)
                        Qty = report.OrdQty;
                    if (report.Price != 0)
                        Price = report.Price;
                    if (report.StopPx != 0)
                        StopPx = report.StopPx;
                    break;
            }
            // Reached only for reports other than the two rejects.
            Status = report.OrdStatus;
            if (!string.IsNullOrEmpty(report.Text))
                Text = report.Text;
            // a fill reported without its average price (none, or the order's own) moves it
            AvgPx = report.LastQty > 0 && (report.AvgPx == 0 || report.AvgPx == AvgPx)
                ? (AvgPx * (double)CumQty + report.LastPx * (double)report.LastQty) / (double)(CumQty + report.LastQty) : report.AvgPx;
            // Assigned after AvgPx on purpose: the weighted average needs the quantity filled
            // before this report. Example: AvgPx 10 on CumQty 100, then LastQty 50 at LastPx 13
            // with AvgPx 0, gives (10*100 + 13*50) / 150 = 11, and CumQty becomes the report's
            // 150. With LastQty 0, the report's AvgPx is taken as it is.
            CumQty = report.CumQty;
            LeavesQty = report.LeavesQty;
        }

        public override string ToString()
        {
            return string.Format("Order {0} {1} {2} {3} {4} @ {5} {6}", Id, Instrument?.Symbol, Side, Type, Qty, Price, Status);
        }
    }

    /// <summary>
    /// What a provider keeps about an order to find it again after a restart.
    /// </summary>
    public class ProviderOrderInfo
    {
        public ProviderOrderInfo()
        {
        }

        public ProviderOrderInfo(int providerId, int orderId, string data)
        {
            ProviderId = providerId;
            OrderId = orderId;
            Data = data;
        }

        public int ProviderId { get; set; }
        public int OrderId { get; set; }
        /// <summary>
        /// Text the provider writes and reads back; this class does not interpret it.
        /// </summary>
        public string Data { get; set; }
    }
}
