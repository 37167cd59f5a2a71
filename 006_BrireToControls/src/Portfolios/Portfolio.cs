/*
 * Keeps one account's portfolio and shows it on two tabs: a single values row and a row per
 * position under Composition, and a row per transaction under Transactions. Init registers the
 * control as a reader of a permanent event queue and hooks the dispatcher's FrameworkCleared
 * event. UpdateGUI drains that reader's events into the portfolio, then reprices every position
 * and refreshes the rows. Rows are cached by their position or transaction object, so later
 * updates rewrite an existing row instead of adding one. OnClosing removes the reader and the
 * handler that Init added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireTo.Controls.Portfolios
{
    /// <summary>
    /// The portfolio of an account, built from the portfolio event queue since the framework was
    /// last cleared: each fill (an execution report with a last quantity) goes to its position and
    /// to the transaction of its order, each account report to the cash. Shows the values, one row
    /// per position and one per transaction; UpdateGUI reads what came in since.
    /// </summary>
    public class Portfolio : FrameworkControl
    {
        private static readonly string[] ValueColumns = { "Currency", "Account Value", "Position Value", "Value" };
        private static readonly string[] PositionColumns = { "Symbol", "Amount", "Qty Bought", "Qty Sold", "AvgPx", "Price", "Value", "UPnL", "PnL" };
        /// <summary>
        /// ShowTransaction copies cell i from row[i] for each index here, so this order and count
        /// must match the indexer of TransactionViewItem.
        /// </summary>
        private static readonly string[] TransactionColumns = { "", "DateTime", "Symbol", "Side", "Price", "Qty", "Value", "Commission", "PnL", "Currency", "Text" };

        private readonly GridControl gcValues = new GridControl { Name = "gcValues", Dock = DockStyle.Top, Height = 48 };
        private readonly GridControl gcPositions = new GridControl { Name = "gcPositions", Dock = DockStyle.Fill };
        private readonly DataGridView dgvTransactions = new DataGridView
        {
            Name = "dgvTransactions", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };
        private readonly BaseDataTable<PortfolioValueViewItem> dsValues = new BaseDataTable<PortfolioValueViewItem>();
        private readonly BaseDataTable<PositionViewItem> dsPositions = new BaseDataTable<PositionViewItem>();
        /// <summary>
        /// Both caches must be emptied together with their grids, as Dispatcher_FrameworkCleared
        /// does, or they keep pointing at rows already removed.
        /// </summary>
        private readonly Dictionary<Position, PositionViewItem> positionRows = new Dictionary<Position, PositionViewItem>();
        private readonly Dictionary<Transaction, TransactionViewItem> transactionRows = new Dictionary<Transaction, TransactionViewItem>();
        private PermanentQueue<Event> queue;
        private BrireTo.Portfolio portfolio;

        public Portfolio()
        {
            foreach (var name in ValueColumns)
                dsValues.Columns.Add(name, typeof(string));
            foreach (var name in PositionColumns)
                dsPositions.Columns.Add(name, typeof(string));
            gcValues.MainView = new GridView();
            gcPositions.MainView = new GridView();
            gcValues.DataSource = dsValues;
            gcPositions.DataSource = dsPositions;
            foreach (var name in TransactionColumns)
                dgvTransactions.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = name, Width = name.Length == 0 ? 20 : 80 });
            dgvTransactions.CellFormatting += dgvTransactions_CellFormatting;

            var tabs = new TabControl { Dock = DockStyle.Fill };
            var composition = new TabPage("Composition");
            composition.Controls.Add(gcPositions);
            // gcValues is added after the Fill grid, so WinForms docks it to the top first and the
            // positions grid fills the space left below it.
            composition.Controls.Add(gcValues);
            var transactions = new TabPage("Transactions");
            transactions.Controls.Add(dgvTransactions);
            tabs.TabPages.Add(composition);
            tabs.TabPages.Add(transactions);
            Controls.Add(tabs);
        }

        /// <summary>
        /// The account shown; reports of other accounts are left out. Null shows them all.
        /// </summary>
        public string PortfolioName { get; set; }

        public void Init(PermanentQueue<Event> queue, string portfolioName = null)
        {
            // The two-argument Init runs first when no framework is set, because the handler below
            // and UpdateGUI both read framework.
            if (framework == null)
                Init(null, null);
            if (portfolioName != null)
                PortfolioName = portfolioName;
            // A null name gives the portfolio an empty name, while the account is given the null
            // name as it is.
            portfolio = new BrireTo.Portfolio(PortfolioName ?? string.Empty) { Account = new PortfolioAccount(PortfolioName) };
            this.queue = queue;
            queue.AddReader(this);
            // The single values row must exist before UpdateGUI and the cleared handler, since
            // both reach it as dsValues[0].
            var values = dsValues.NewRow();
            dsValues.Rows.Add(values);
            values.SetPortfolio(portfolio);
            framework.EventManager.Dispatcher.FrameworkCleared += Dispatcher_FrameworkCleared;
            UpdateGUI();
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            queue?.RemoveReader(this);
            framework.EventManager.Dispatcher.FrameworkCleared -= Dispatcher_FrameworkCleared;
        }

        /// <summary>
        /// A cleared framework (Start) starts the portfolio again, as the queue does; waited for on
        /// the UI thread, so the run's fills come after it.
        /// </summary>
        private void Dispatcher_FrameworkCleared(object sender, FrameworkEventArgs args)
        {
            InvokeAndWait(() =>
            {
                // The portfolio and both caches are replaced in the same step, so no cached row
                // stays tied to a position or transaction of the old portfolio.
                portfolio = new BrireTo.Portfolio(PortfolioName ?? string.Empty) { Account = new PortfolioAccount(PortfolioName) };
                dsValues[0].SetPortfolio(portfolio);
                dsPositions.Rows.Clear();
                positionRows.Clear();
                dgvTransactions.Rows.Clear();
                transactionRows.Clear();
            });
        }

        public void UpdateGUI()
        {
            // Outside simulation, suspended updates return before anything is dequeued, so the
            // events wait for a later call.
            if (queue == null || (framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                return;
            foreach (var e in queue.DequeueAll(this))
            {
                if (e is ExecutionReport report && Fill.IsFill(report) && IsShown(report))
                {
                    // A report without its instrument is looked up by id; if the lookup also
                    // fails, the fill is dropped.
                    if (report.Instrument == null)
                        report.Instrument = framework.InstrumentManager.GetById(report.InstrumentId);
                    if (report.Instrument != null)
                        ShowTransaction(portfolio.Add(new Fill(report)));
                }
                else if (e is AccountReport accountReport && IsShown(accountReport))
                {
                    // Deposits and transfers add the amount with its sign; any other type
                    // subtracts its absolute value, so an amount of 500 or -500 both give -500.
                    bool isIn = accountReport.TxType == TxType.Deposit || accountReport.TxType == TxType.Transfer;
                    portfolio.Deposit(accountReport.DateTime, isIn ? accountReport.Amount : -Math.Abs(accountReport.Amount));
                }
            }
            foreach (var position in portfolio.Positions)
            {
                // the market's last price: a trade's, or a bar's close when later (a bar back test has no trades)
                var trade = framework.DataManager.GetTrade(position.Instrument.Id);
                var bar = framework.DataManager.GetBar(position.Instrument.Id);
                // Example: a trade at 10:00:01 for 101 and a bar closing at 102 at 10:00:05 set
                // the price to 102; a position with Amount 0 keeps its price.
                if ((trade != null || bar != null) && position.Amount != 0)
                    position.Price = bar != null && (trade == null || bar.DateTime > trade.DateTime) ? bar.Close : trade.Price;
                ShowPosition(position);
            }
            dsValues[0].Update();
        }

        private bool IsShown(ExecutionMessage message)
        {
            return PortfolioName == null || message.Account == PortfolioName;
        }

        private void ShowPosition(Position position)
        {
            // A known position only refreshes its row's values; the row is not added again.
            if (positionRows.TryGetValue(position, out PositionViewItem row))
            {
                row.Update();
                return;
            }
            row = dsPositions.NewRow();
            dsPositions.Rows.Add(row);
            row.Init(position, false, false);
            positionRows.Add(position, row);
        }

        private void ShowTransaction(Transaction transaction)
        {
            if (!transactionRows.TryGetValue(transaction, out TransactionViewItem row))
            {
                row = new TransactionViewItem(transaction, false);
                dgvTransactions.Rows.Add(row);
                transactionRows.Add(transaction, row);
            }
            // The row's values are refreshed and then copied into its cells, so an existing
            // transaction shows its latest values.
            row.Update();
            for (int i = 0; i < TransactionColumns.Length; i++)
                row.Cells[i].Value = row[i];
        }

        private void dgvTransactions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A negative RowIndex is the header row; any other row that is not a
            // TransactionViewItem keeps the default colours.
            if (e.RowIndex < 0 || !(dgvTransactions.Rows[e.RowIndex] is TransactionViewItem row))
                return;
            e.CellStyle.BackColor = row.BackColor;
            e.CellStyle.ForeColor = row.ForeColor;
        }
    }
}
