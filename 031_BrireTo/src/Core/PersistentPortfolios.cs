/*
 * Keeps a running account portfolio from order fills and market prices. PersistentPortfolioManager
 * subscribes to the dispatcher's execution reports, trades and bars. A fill goes to
 * PositionModel.Add and to the PortfolioModel's Balance under the transactions lock; it is then
 * stored, an equity record is added, and the PersistentPortfolio and TransactionList events fire.
 * A price only moves an open position's Price and adds a record. PortfolioModel derives equity,
 * exposure and margin on each read from Balance and a fresh copy of the positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.PersistentPortfolio;

namespace BrireTo.PersistentPortfolio
{
    public enum PortfolioChangesType : byte
    {
        FullState = 0,
        PositionUpdated = 1,
        PositionClosed = 2,
    }

    /// <summary>
    /// One instrument's position: the signed amount held, what was bought and sold, the average
    /// price of the amount held, the last price and the values in the instrument's currency.
    /// </summary>
    public class PositionModel
    {
        public PositionModel(Instrument instrument)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; private set; }
        public decimal Amount { get; internal set; }
        public decimal QtyBought { get; internal set; }
        public decimal QtySold { get; internal set; }
        public double AvgPx { get; internal set; }
        public double Price { get; internal set; }

        /// <summary>
        /// Profit or loss of the closed part, after commissions.
        /// </summary>
        public double RealizedPnL { get; internal set; }

        /// <summary>
        /// Price times quantity times factor, in the instrument's currency; a short gives a
        /// negative value, so -5 at 100 with factor 1 is -500.
        /// </summary>
        public double ValueCCY => (double)Amount * Price * Factor;
        /// <summary>
        /// Amount's sign turns a price drop into profit for a short: short 5 at an average of 110
        /// with price 100 gives (100 - 110) * -5 = 50.
        /// </summary>
        public double UPnLCCY => Amount == 0 ? 0 : (Price - AvgPx) * (double)Amount * Factor;
        public double PnLCCY => RealizedPnL + UPnLCCY;

        private double Factor => Instrument.Factor == 0 ? 1 : Instrument.Factor;

        /// <summary>
        /// Applies a fill: adding to the position moves the average price, reducing it realises
        /// the difference to the average price, going through zero opens the rest at the fill
        /// price.
        /// </summary>
        internal void Add(OrderSide side, decimal qty, double price, double commission)
        {
            // qty is expected positive and the side gives the sign. The manager only calls this
            // with LastQty above 0, which also keeps the divisor of the average below from being
            // 0.
            decimal signed = side == OrderSide.Buy ? qty : -qty;
            if (side == OrderSide.Buy)
                QtyBought += qty;
            else
                QtySold += qty;
            // Commission reduces realized profit on every fill, whether the fill opens or closes.
            RealizedPnL -= commission;
            if (Amount == 0 || Math.Sign(Amount) == Math.Sign(signed))
            {
                // Opening or adding averages by size: long 10 at 100 plus a buy of 10 at 110 gives
                // (100*10 + 110*10) / 20 = 105. From flat the old weight is 0, so AvgPx becomes
                // the fill price.
                AvgPx = (AvgPx * (double)Math.Abs(Amount) + price * (double)qty) / (double)(Math.Abs(Amount) + qty);
                Amount += signed;
            }
            else
            {
                // Only the part up to the held size is closed; any rest of the fill opens a
                // position the other way.
                decimal closed = Math.Min(Math.Abs(Amount), qty);
                // Example: long 10 at 100, sell 15 at 110. Closed is 10, realized gains (110 -
                // 100) * 10 * 1 = 100, and Amount becomes -5. Its sign now matches the fill, so
                // AvgPx becomes 110. A partial close keeps the old AvgPx.
                RealizedPnL += (price - AvgPx) * (double)closed * Math.Sign(Amount) * Factor;
                Amount += signed;
                if (Amount == 0)
                    AvgPx = 0;
                else if (Math.Sign(Amount) == Math.Sign(signed))
                    AvgPx = price;
            }
            // The fill price becomes the last price, so unrealized PnL is measured from it until
            // OnPrice moves it.
            Price = price;
        }
    }

    /// <summary>
    /// The account's figures: cash, what the positions are worth and the margin they use.
    /// </summary>
    public class PortfolioModel
    {
        /// <summary>
        /// Keyed by instrument id, so two instrument objects with the same id share one position.
        /// </summary>
        private readonly Dictionary<int, PositionModel> positions = new Dictionary<int, PositionModel>();

        public PortfolioModel(string name, byte currencyId)
        {
            Name = name;
            CurrencyId = currencyId;
        }

        public string Name { get; private set; }
        public byte CurrencyId { get; set; }
        public string CurrencyName => BrireTo.CurrencyId.GetName(CurrencyId);

        /// <summary>
        /// Cash: deposits less withdrawals, less what was bought, plus what was sold, less
        /// commissions.
        /// </summary>
        public double Balance { get; internal set; }

        /// <summary>
        /// Share of the exposure held as margin (0: none).
        /// </summary>
        public double MarginRate { get; set; }

        public IList<PositionModel> Positions
        {
            // A copy made under the lock. Every derived figure below takes its own copy, so two
            // figures read one after the other may come from different moments.
            get { lock (positions) return positions.Values.ToList(); }
        }

        public double PositionValue => Positions.Sum(p => p.ValueCCY);
        /// <summary>
        /// Uses absolute values, so a short adds to exposure, while in PositionValue it subtracts.
        /// </summary>
        public double Exposure => Positions.Sum(p => Math.Abs(p.ValueCCY));
        public double UPnL => Positions.Sum(p => p.UPnLCCY);
        /// <summary>
        /// Balance already holds the cash paid or received and the commissions, so adding the
        /// signed position value gives equity without counting RealizedPnL again. Example: deposit
        /// 10000 and buy 10 at 100 give Balance 9000, PositionValue 1000 and Equity 10000.
        /// </summary>
        public double Equity => Balance + PositionValue;
        public double MarginUsed => Exposure * MarginRate;
        /// <summary>
        /// Example: equity 10000, a long worth 1000 and a short worth -500 make exposure 1500. At a
        /// MarginRate of 0.1 the margin used is 150, leaving 9850 available.
        /// </summary>
        public double MarginAvailable => Equity - MarginUsed;

        public PositionModel GetPosition(Instrument instrument, bool create = false)
        {
            lock (positions)
            {
                // Without create, a missing position gives null; with create, a new flat position
                // is stored and returned.
                if (!positions.TryGetValue(instrument.Id, out PositionModel position) && create)
                    positions[instrument.Id] = position = new PositionModel(instrument);
                return position;
            }
        }

        internal void Clear()
        {
            lock (positions) positions.Clear();
            // Name, CurrencyId and MarginRate are kept.
            Balance = 0;
        }
    }

    public class PersistentPortfolioEventArgs : EventArgs
    {
        public PersistentPortfolioEventArgs(PortfolioChangesType type, PositionModel position = null)
        {
            Type = type;
            Position = position;
        }

        public PortfolioChangesType Type { get; private set; }
        public PositionModel Position { get; private set; }
    }

    public class TransactionListEventArgs : EventArgs
    {
        public TransactionListEventArgs(PortfolioTransaction[] transactions)
        {
            Transactions = transactions;
        }

        public PortfolioTransaction[] Transactions { get; private set; }
    }

    public class AccountTransactionListEventArgs : EventArgs
    {
        public AccountTransactionListEventArgs(PortfolioAccountTransaction[] transactions)
        {
            AccountTransactions = transactions;
        }

        public PortfolioAccountTransaction[] AccountTransactions { get; private set; }
    }

    public class PortfolioPerformanceRecordListEventArgs : EventArgs
    {
        public PortfolioPerformanceRecordListEventArgs(BrireTo.PortfolioPerformanceRecord[] records)
        {
            Records = records;
        }

        public BrireTo.PortfolioPerformanceRecord[] Records { get; private set; }
    }

    public class PortfolioStatisticsResultListEventArgs : EventArgs
    {
        public PortfolioStatisticsResultListEventArgs(BrireTo.Portfolios.PortfolioStatisticsResult[] results)
        {
            PortfolioStatisticsResults = results;
        }

        public BrireTo.Portfolios.PortfolioStatisticsResult[] PortfolioStatisticsResults { get; private set; }
    }
}

namespace BrireTo
{
    /// <summary>
    /// Keeps the account's portfolio from the fills of the orders (positions, trades, cash),
    /// records its equity and drawdown, and tells the controls about every change. Lists asked
    /// for (transactions, account transactions, performance, statistics) come through the same
    /// events, whether computed here or received from a server.
    /// </summary>
    public class PersistentPortfolioManager
    {
        private readonly Framework framework;
        private readonly List<PortfolioTransaction> transactions = new List<PortfolioTransaction>();
        private readonly List<PortfolioAccountTransaction> accountTransactions = new List<PortfolioAccountTransaction>();
        private readonly List<PortfolioPerformanceRecord> performance = new List<PortfolioPerformanceRecord>();
        /// <summary>
        /// Highest equity recorded so far and the base of each drawdown; it starts at 0.
        /// </summary>
        private double peak;

        public PersistentPortfolioManager(Framework framework)
        {
            this.framework = framework;
            Portfolio = new PortfolioModel("Account", BrireTo.CurrencyId.USD);
            // The dispatcher must exist when this runs. Fills are followed only from the moment
            // the manager is created.
            framework.EventManager.Dispatcher.ExecutionReport += (s, report) => OnExecutionReport(report);
            framework.EventManager.Dispatcher.Trade += (s, trade) => OnPrice(trade.InstrumentId, trade.Price);
            framework.EventManager.Dispatcher.Bar += (s, bar) => OnPrice(bar.InstrumentId, bar.Close);
        }

        public PortfolioModel Portfolio { get; private set; }

        public event EventHandler<PersistentPortfolioEventArgs> PersistentPortfolio;
        public event EventHandler<BrireTo.PersistentPortfolio.TransactionListEventArgs> TransactionList;
        public event EventHandler<BrireTo.PersistentPortfolio.AccountTransactionListEventArgs> AccountTransactionList;
        public event EventHandler<BrireTo.PersistentPortfolio.PortfolioPerformanceRecordListEventArgs> PortfolioPerformanceRecordList;
        public event EventHandler<BrireTo.PersistentPortfolio.PortfolioStatisticsResultListEventArgs> PortfolioStatistics;

        /// <summary>
        /// A fill (a report with a last quantity) changes the position, the cash and the equity
        /// and is kept as a transaction.
        /// </summary>
        private void OnExecutionReport(ExecutionReport report)
        {
            // Only reports carrying a fill count: a positive LastQty and an exec type of Trade or
            // PartialCancelled.
            if (report.LastQty <= 0 || (report.ExecType != ExecType.Trade && report.ExecType != ExecType.PartialCancelled))
                return;
            // Falls back to an id lookup when the report has no instrument; a fill for an
            // instrument InstrumentManager does not know is dropped.
            var instrument = report.Instrument ?? framework.InstrumentManager.GetById(report.InstrumentId);
            if (instrument == null)
                return;
            var position = Portfolio.GetPosition(instrument, true);
            double factor = instrument.Factor == 0 ? 1 : instrument.Factor;
            // Example: buying 10 at 100 with factor 1 and commission 2 takes 1002 from Balance and
            // leaves the position's RealizedPnL at -2. Selling adds the value instead, still less
            // the commission.
            double value = report.LastPx * (double)report.LastQty * factor;
            // The position and the balance change under one lock shared with other fills and
            // deposits, so those updates are applied one at a time.
            lock (transactions)
            {
                position.Add(report.Side, report.LastQty, report.LastPx, report.Commission);
                Portfolio.Balance += (report.Side == OrderSide.Buy ? -value : value) - report.Commission;
            }
            var transaction = new PortfolioTransaction
            {
                DateTime = report.DateTime,
                OrderId = report.OrderId,
                Symbol = instrument.Symbol,
                Side = report.Side,
                Qty = report.LastQty,
                Price = report.LastPx,
                Commission = report.Commission,
                Text = report.Text,
            };
            // The transaction is stored before the equity record and the events, so handlers that
            // ask for lists already find it.
            lock (transactions) transactions.Add(transaction);
            AddPerformance(report.DateTime);
            // A fill that leaves the position flat is reported as PositionClosed, any other fill
            // as PositionUpdated.
            PersistentPortfolio?.Invoke(this, new PersistentPortfolioEventArgs(position.Amount == 0 ? PortfolioChangesType.PositionClosed : PortfolioChangesType.PositionUpdated, position));
            TransactionList?.Invoke(this, new BrireTo.PersistentPortfolio.TransactionListEventArgs(new[] { transaction }));
        }

        private void OnPrice(int instrumentId, double price)
        {
            var instrument = framework.InstrumentManager.GetById(instrumentId);
            var position = instrument == null ? null : Portfolio.GetPosition(instrument);
            // Prices are ignored for instruments without a position, for flat positions and for
            // unchanged prices, so repeated equal prices add no records.
            if (position == null || position.Amount == 0 || position.Price == price)
                return;
            position.Price = price;
            // The record is stamped with the framework clock, not with the time of the trade or
            // bar.
            AddPerformance(framework.Clock.DateTime);
            PersistentPortfolio?.Invoke(this, new PersistentPortfolioEventArgs(PortfolioChangesType.PositionUpdated, position));
        }

        /// <summary>
        /// Records the equity and the drawdown from its highest value so far.
        /// </summary>
        private void AddPerformance(DateTime dateTime)
        {
            double equity = Portfolio.Equity;
            lock (performance)
            {
                // The first record sets peak to the larger of 0 and equity, and later records only
                // raise it, so drawdown is never negative. Example: equities 10000, 10500 and
                // 10200 give drawdowns 0, 0 and 300.
                if (performance.Count == 0 || equity > peak)
                    peak = Math.Max(peak, equity);
                performance.Add(new PortfolioPerformanceRecord { DateTime = dateTime, Equity = equity, Drawdown = peak - equity });
            }
        }

        /// <summary>
        /// Cash in (positive) or out (negative) of the account.
        /// </summary>
        public void Deposit(DateTime dateTime, double amount, string text = null)
        {
            var transaction = new PortfolioAccountTransaction
            {
                DateTime = dateTime,
                TxType = amount >= 0 ? TxType.Deposit : TxType.Withdrawal,
                CurrencyId = Portfolio.CurrencyId,
                Amount = (decimal)amount,
                Text = text,
            };
            lock (transactions)
            {
                Portfolio.Balance += amount;
                accountTransactions.Add(transaction);
            }
            AddPerformance(dateTime);
            // A deposit changes no position, so it is announced as FullState with no position.
            PersistentPortfolio?.Invoke(this, new PersistentPortfolioEventArgs(PortfolioChangesType.FullState));
            OnAccountTransactionList(new[] { transaction });
        }

        public PortfolioTransaction[] GetTransactions(DateTime dateTime1, DateTime dateTime2)
        {
            // Both bounds are inclusive, and the result is a copy that later fills do not change.
            lock (transactions) return transactions.Where(p => p.DateTime >= dateTime1 && p.DateTime <= dateTime2).ToArray();
        }

        public PortfolioAccountTransaction[] GetAccountTransactions(DateTime dateTime1, DateTime dateTime2)
        {
            // Takes the transactions lock because that lock also guards the account transactions.
            lock (transactions) return accountTransactions.Where(p => p.DateTime >= dateTime1 && p.DateTime <= dateTime2).ToArray();
        }

        public PortfolioPerformanceRecord[] GetPerformance(DateTime dateTime1, DateTime dateTime2)
        {
            lock (performance) return performance.Where(p => p.DateTime >= dateTime1 && p.DateTime <= dateTime2).ToArray();
        }

        /// <summary>
        /// Figures of the whole history, by category.
        /// </summary>
        public BrireTo.Portfolios.PortfolioStatisticsResult[] GetStatistics()
        {
            PortfolioTransaction[] trades;
            // Each list is copied under its own lock, so a fill made between the copies can appear
            // in one and not the other.
            lock (transactions) trades = transactions.ToArray();
            PortfolioPerformanceRecord[] records;
            lock (performance) records = performance.ToArray();
            var positions = Portfolio.Positions;
            // Realized PnL already has commissions taken off, so Net Profit is after commission
            // while the Commission line shows them separately.
            double realized = positions.Sum(p => p.RealizedPnL);
            double unrealized = positions.Sum(p => p.UPnLCCY);
            var results = new List<BrireTo.Portfolios.PortfolioStatisticsResult>();
            void Add(string category, string name, double value, string format = "N2") =>
                results.Add(new BrireTo.Portfolios.PortfolioStatisticsResult { Type = results.Count, Category = category, Name = name, TotalValue = value, Format = format });
            Add("Summary", "Net Profit", realized + unrealized);
            Add("Summary", "Realized PnL", realized);
            Add("Summary", "Unrealized PnL", unrealized);
            Add("Summary", "Equity", Portfolio.Equity);
            Add("Trades", "Number of Trades", trades.Length, "N0");
            Add("Trades", "Bought", (double)trades.Where(p => p.Side == OrderSide.Buy).Sum(p => p.Qty), "N0");
            Add("Trades", "Sold", (double)trades.Where(p => p.Side == OrderSide.Sell).Sum(p => p.Qty), "N0");
            Add("Trades", "Commission", trades.Sum(p => p.Commission));
            // With no records the maximum drawdown is 0, which avoids the exception Max throws on
            // an empty sequence.
            Add("Drawdown", "Max Drawdown", records.Length == 0 ? 0 : records.Max(p => p.Drawdown));
            return results.ToArray();
        }

        /// <summary>
        /// Hands the lists asked for to the controls (computed from this manager's own history).
        /// </summary>
        public void RequestTransactions(DateTime dateTime1, DateTime dateTime2) => OnTransactionList(GetTransactions(dateTime1, dateTime2));
        public void RequestAccountTransactions(DateTime dateTime1, DateTime dateTime2) => OnAccountTransactionList(GetAccountTransactions(dateTime1, dateTime2));
        public void RequestPerformance(DateTime dateTime1, DateTime dateTime2) => OnPortfolioPerformance(GetPerformance(dateTime1, dateTime2));
        public void RequestStatistics() => OnPortfolioStatistics(GetStatistics());

        /// <summary>
        /// Each On method only raises its event with the list given; nothing is stored.
        /// </summary>
        public void OnTransactionList(PortfolioTransaction[] list) => TransactionList?.Invoke(this, new BrireTo.PersistentPortfolio.TransactionListEventArgs(list));
        public void OnAccountTransactionList(PortfolioAccountTransaction[] list) => AccountTransactionList?.Invoke(this, new BrireTo.PersistentPortfolio.AccountTransactionListEventArgs(list));
        public void OnPortfolioPerformance(PortfolioPerformanceRecord[] records) => PortfolioPerformanceRecordList?.Invoke(this, new BrireTo.PersistentPortfolio.PortfolioPerformanceRecordListEventArgs(records));
        public void OnPortfolioStatistics(BrireTo.Portfolios.PortfolioStatisticsResult[] results) => PortfolioStatistics?.Invoke(this, new BrireTo.PersistentPortfolio.PortfolioStatisticsResultListEventArgs(results));

        public void Clear()
        {
            lock (transactions)
            {
                transactions.Clear();
                accountTransactions.Clear();
                Portfolio.Clear();
            }
            lock (performance) performance.Clear();
            // peak is reset along with the records, so the next record starts drawdown afresh.
            peak = 0;
            PersistentPortfolio?.Invoke(this, new PersistentPortfolioEventArgs(PortfolioChangesType.FullState));
        }
    }

    public partial class Framework
    {
        private PersistentPortfolioManager persistentPortfolioManager;

        /// <summary>
        /// Created on the first read of this property, and only from then on are fills followed.
        /// </summary>
        public PersistentPortfolioManager PersistentPortfolioManager => persistentPortfolioManager ?? (persistentPortfolioManager = new PersistentPortfolioManager(this));
    }
}
