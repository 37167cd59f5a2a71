using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// One execution of an order: what was bought or sold, at what price and commission.
    /// </summary>
    public class Fill : Event
    {
        public Fill(DateTime dateTime, Order order, Instrument instrument, OrderSide side, decimal qty, double price, double commission = 0, string text = null)
            : base(EventTypeId.Fill)
        {
            DateTime = dateTime;
            Order = order;
            Instrument = instrument;
            Side = side;
            Qty = qty;
            Price = price;
            Commission = commission;
            Text = text;
            SubSide = order?.SubSide ?? SubSide.Undefined;
        }

        /// <summary>
        /// The fill an execution report tells of (its last quantity and price).
        /// </summary>
        public Fill(ExecutionReport report)
            : this(report.DateTime, report.Order, report.Instrument ?? report.Order?.Instrument, report.Side, report.LastQty, report.LastPx, report.Commission, report.Text)
        {
            OrderId = report.OrderId;
            SubSide = report.SubSide;
        }

        public DateTime DateTime { get; private set; }
        public Order Order { get; private set; }
        public int OrderId { get; private set; }
        public Instrument Instrument { get; private set; }
        public OrderSide Side { get; private set; }
        public SubSide SubSide { get; private set; }
        public decimal Qty { get; private set; }
        public double Price { get; private set; }
        public double Commission { get; private set; }
        public string Text { get; private set; }

        public double Value => Price * (double)Qty * (Instrument.Factor == 0 ? 1 : Instrument.Factor);

        /// <summary>
        /// A fill of a report that tells of one: a trade with a last quantity.
        /// </summary>
        public static bool IsFill(ExecutionReport report)
        {
            return report.LastQty > 0 && (report.ExecType == ExecType.Trade || report.ExecType == ExecType.PartialCancelled);
        }
    }

    /// <summary>
    /// A trade of a portfolio: the fills of one order, with the profit they realised.
    /// </summary>
    public class Transaction
    {
        public Transaction(int txId, Fill fill)
        {
            TxId = txId;
            Fills = new List<Fill> { fill };
        }

        public int TxId { get; private set; }
        public List<Fill> Fills { get; private set; }
        public Order Order => Fills[0].Order;
        public Instrument Instrument => Fills[0].Instrument;
        public DateTime DateTime => Fills[0].DateTime;
        public OrderSide Side => Fills[0].Side;
        public SubSide SubSide => Fills[0].SubSide;
        public decimal Qty => Fills.Sum(p => p.Qty);
        public double Value => Fills.Sum(p => p.Value);
        public double Commission => Fills.Sum(p => p.Commission);
        public string Text => Fills[Fills.Count - 1].Text;

        /// <summary>
        /// The average price of the fills.
        /// </summary>
        public double Price => Qty == 0 ? 0 : Fills.Sum(p => p.Price * (double)p.Qty) / (double)Qty;

        /// <summary>
        /// Profit realised by the fills, after commissions.
        /// </summary>
        public double PnL { get; internal set; }

        /// <summary>
        /// No more fills to come: the order is done (a fill without an order stands alone).
        /// </summary>
        public bool IsDone => Order == null || Order.IsDone;
    }

    /// <summary>
    /// One instrument's position in a portfolio: the signed amount held (longs and shorts apart
    /// when sells open shorts), the average price of the amount held, the last price and the
    /// profit.
    /// </summary>
    public class Position
    {
        public Position(int id, Portfolio portfolio, Instrument instrument)
        {
            Id = id;
            Portfolio = portfolio;
            Instrument = instrument;
        }

        public int Id { get; private set; }
        public Portfolio Portfolio { get; private set; }
        public Instrument Instrument { get; private set; }
        public decimal Amount => LongPositionQty - ShortPositionQty;
        public decimal LongPositionQty { get; private set; }
        public decimal ShortPositionQty { get; private set; }
        public decimal QtyBought { get; private set; }
        public decimal QtySold { get; private set; }
        public double AvgPx { get; private set; }

        /// <summary>
        /// The last price: of the last fill, or of the market when told.
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Profit of the closed part, after commissions.
        /// </summary>
        public double RealizedPnL { get; private set; }

        public PositionSide Side => Amount < 0 ? PositionSide.Short : PositionSide.Long;
        public double Value => (double)Amount * Price * Factor;
        public double UPnL => Amount == 0 ? 0 : (Price - AvgPx) * (double)Amount * Factor;
        public double PnL => RealizedPnL + UPnL;

        private double Factor => Instrument.Factor == 0 ? 1 : Instrument.Factor;

        /// <summary>
        /// Applies a fill and gives back what it realised. A buy covers shorts before it adds to
        /// the long side; a sell marked as a short sale opens a short, any other sell closes
        /// longs first. The average price moves with what is added and resets when flat.
        /// </summary>
        internal double Add(Fill fill)
        {
            double pnl = -fill.Commission;
            decimal qty = fill.Qty;
            bool opensShort = fill.Side == OrderSide.Sell && (fill.SubSide == SubSide.SellShort || fill.SubSide == SubSide.SellShortExempt);
            if (fill.Side == OrderSide.Buy)
            {
                QtyBought += qty;
                decimal covered = Math.Min(ShortPositionQty, qty);
                pnl += (AvgPx - fill.Price) * (double)covered * Factor;
                ShortPositionQty -= covered;
                qty -= covered;
                if (qty > 0)
                    AvgPx = (AvgPx * (double)LongPositionQty + fill.Price * (double)qty) / (double)(LongPositionQty + qty);
                LongPositionQty += qty;
            }
            else
            {
                QtySold += qty;
                if (!opensShort)
                {
                    decimal closed = Math.Min(LongPositionQty, qty);
                    pnl += (fill.Price - AvgPx) * (double)closed * Factor;
                    LongPositionQty -= closed;
                    qty -= closed;
                }
                if (qty > 0)
                    AvgPx = (AvgPx * (double)ShortPositionQty + fill.Price * (double)qty) / (double)(ShortPositionQty + qty);
                ShortPositionQty += qty;
            }
            if (Amount == 0)
                AvgPx = 0;
            Price = fill.Price;
            RealizedPnL += pnl;
            return pnl;
        }
    }

    /// <summary>
    /// The cash account of a portfolio. It reads as the account's name where a name is wanted
    /// (the servers and the streamers keep a portfolio's account as its name).
    /// </summary>
    public class PortfolioAccount
    {
        public PortfolioAccount(string name, byte currencyId = BrireTo.CurrencyId.USD)
        {
            Name = name;
            CurrencyId = currencyId;
        }

        public string Name { get; private set; }
        public byte CurrencyId { get; set; }

        /// <summary>
        /// Cash: deposits less withdrawals, less what was bought, plus what was sold, less
        /// commissions.
        /// </summary>
        public double Value { get; internal set; }

        public override string ToString() => Name;

        public static implicit operator string(PortfolioAccount account) => account?.Name;

        public static implicit operator PortfolioAccount(string name) => name == null ? null : new PortfolioAccount(name);
    }

    /// <summary>
    /// A portfolio's value over time and how far it is below its highest value so far.
    /// </summary>
    public class PortfolioPerformance
    {
        private double peak = double.MinValue;

        public TimeSeries EquitySeries { get; } = new TimeSeries("Equity");
        public TimeSeries DrawdownSeries { get; } = new TimeSeries("Drawdown");

        public event EventHandler Updated;

        internal void Update(DateTime dateTime, double equity)
        {
            peak = Math.Max(peak, equity);
            EquitySeries.Add(dateTime, equity);
            DrawdownSeries.Add(dateTime, peak - equity);
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class Portfolio
    {
        private readonly Dictionary<int, Position> positions = new Dictionary<int, Position>();
        private readonly List<Position> positionList = new List<Position>();
        private readonly List<Transaction> transactions = new List<Transaction>();
        private readonly List<Fill> fills = new List<Fill>();

        public List<Position> Positions
        {
            get { lock (positions) return positionList.ToList(); }
        }

        public List<Transaction> Transactions
        {
            get { lock (positions) return transactions.ToList(); }
        }

        public List<Fill> Fills
        {
            get { lock (positions) return fills.ToList(); }
        }

        public PortfolioPerformance Performance { get; } = new PortfolioPerformance();

        public double AccountValue => Account?.Value ?? 0;
        public double PositionValue => Positions.Sum(p => p.Value);
        public double Value => AccountValue + PositionValue;

        public Position GetPosition(Instrument instrument)
        {
            lock (positions) return positions.TryGetValue(instrument.Id, out Position position) ? position : null;
        }

        /// <summary>
        /// Applies a fill: the position of its instrument, the cash, and the transaction of its
        /// order (a new one for each order, or for each fill without an order).
        /// </summary>
        public Transaction Add(Fill fill)
        {
            Transaction transaction;
            lock (positions)
            {
                if (Account == null)
                    Account = new PortfolioAccount(Name, CurrencyId);
                if (!positions.TryGetValue(fill.Instrument.Id, out Position position))
                {
                    positions[fill.Instrument.Id] = position = new Position(positionList.Count, this, fill.Instrument);
                    positionList.Add(position);
                }
                double pnl = position.Add(fill);
                Account.Value += (fill.Side == OrderSide.Buy ? -fill.Value : fill.Value) - fill.Commission;
                fills.Add(fill);
                transaction = fill.Order == null ? null : transactions.LastOrDefault(p => p.Order == fill.Order);
                if (transaction == null)
                    transactions.Add(transaction = new Transaction(transactions.Count, fill));
                else
                    transaction.Fills.Add(fill);
                transaction.PnL += pnl;
            }
            Performance.Update(fill.DateTime, Value);
            return transaction;
        }

        /// <summary>
        /// Cash in (positive) or out (negative) of the account.
        /// </summary>
        public void Deposit(DateTime dateTime, double amount)
        {
            lock (positions)
            {
                if (Account == null)
                    Account = new PortfolioAccount(Name, CurrencyId);
                Account.Value += amount;
            }
            Performance.Update(dateTime, Value);
        }
    }

    /// <summary>
    /// The portfolios of a manager, also found by name.
    /// </summary>
    public class PortfolioCollection : List<Portfolio>
    {
        public PortfolioCollection(IEnumerable<Portfolio> portfolios) : base(portfolios)
        {
        }

        public Portfolio this[string name] => Find(p => p.Name == name);
    }
}
