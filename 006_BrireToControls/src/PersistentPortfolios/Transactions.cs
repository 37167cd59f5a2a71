/*
 * Shows portfolio records in a grid over a DataTable. Transactions lists trades, and
 * AccountTransactions, which derives from it, lists cash movements; each supplies its own columns
 * in AddColumns and its own call on the portfolio control in Request. A panel above the grid holds
 * a date range, by default the last seven days up to today, and a Request button that clears the
 * table and asks the portfolio control for that range. OnInit must run first so the portfolio
 * control is set, and AddTransactions inserts records at the top.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

using BrireTo.PersistentPortfolio;

namespace BrireTo.Controls.PersistentPortfolios
{
    /// <summary>
    /// The trades of the portfolio, newest first: those that come in as they happen and those
    /// asked for over a range of days.
    /// </summary>
    public class Transactions : XtraUserControl
    {
        protected readonly GridControl grid = new GridControl { Dock = DockStyle.Fill };
        protected readonly GridView view = new GridView();
        protected readonly DataTable table = new DataTable();
        protected readonly DateEdit deDT1 = new DateEdit { Dock = DockStyle.Left, Width = 110 };
        protected readonly DateEdit deDT2 = new DateEdit { Dock = DockStyle.Left, Width = 110 };
        protected readonly SimpleButton btnRequest = new SimpleButton { Text = "Request", Dock = DockStyle.Left };
        protected PersistentPortfolio portfolioControl;

        public Transactions()
        {
            var top = new PanelControl { Dock = DockStyle.Top, Height = 28 };
            // Left-docked controls are laid out starting from the last added, so adding them in
            // reverse puts the start date leftmost, then the end date, then the button.
            top.Controls.Add(btnRequest);
            top.Controls.Add(deDT2);
            top.Controls.Add(deDT1);
            deDT1.DateTime = DateTime.Today.AddDays(-7);
            deDT2.DateTime = DateTime.Today;
            btnRequest.Click += (s, e) =>
            {
                table.Rows.Clear();
                // The end becomes the last tick of the chosen day; an end date of the 10th gives
                // 23:59:59.9999999 on the 10th, so the whole day is included.
                Request(deDT1.DateTime.Date, deDT2.DateTime.Date.AddDays(1).AddTicks(-1));
            };
            // AddColumns is virtual and runs from this constructor, so an override sees the base
            // table already created but runs before its own class's constructor body.
            AddColumns();
            grid.MainView = view;
            grid.DataSource = table;
            Controls.Add(grid);
            Controls.Add(top);
        }

        protected virtual void AddColumns()
        {
            table.Columns.Add("DateTime", typeof(DateTime));
            table.Columns.Add("OrderId", typeof(int));
            table.Columns.Add("Symbol", typeof(string));
            table.Columns.Add("Side", typeof(string));
            table.Columns.Add("Qty", typeof(decimal));
            table.Columns.Add("Price", typeof(double));
            table.Columns.Add("Commission", typeof(double));
            table.Columns.Add("Text", typeof(string));
        }

        protected virtual void Request(DateTime dt1, DateTime dt2)
        {
            // Needs OnInit first, since portfolioControl is only set there.
            portfolioControl.RequestTransactions(dt1, dt2);
        }

        public void OnInit(PersistentPortfolio portfolioControl)
        {
            this.portfolioControl = portfolioControl;
            // Rebinding to a portfolio drops the earlier portfolio's rows.
            table.Rows.Clear();
        }

        public void AddTransactions(PortfolioTransaction[] transactions)
        {
            // Each record goes on top in array order, so records a, b, c show as c, b, a.
            foreach (var t in transactions)
                Insert(t.DateTime, t.OrderId, t.Symbol, t.Side.ToString(), t.Qty, t.Price, t.Commission, t.Text);
        }

        /// <summary>
        /// Puts a row on top, so the newest comes first.
        /// </summary>
        protected void Insert(params object[] values)
        {
            var row = table.NewRow();
            // The values must match AddColumns' columns in order and type, or ItemArray throws.
            row.ItemArray = values;
            table.Rows.InsertAt(row, 0);
        }

        /// <summary>
        /// Nothing needs refreshing per tick, because rows are added as records arrive.
        /// </summary>
        public void UpdateGUI()
        {
        }
    }

    /// <summary>
    /// The cash movements of the account (deposits, withdrawals, fees), newest first.
    /// </summary>
    public class AccountTransactions : Transactions
    {
        protected override void AddColumns()
        {
            table.Columns.Add("DateTime", typeof(DateTime));
            table.Columns.Add("Type", typeof(string));
            table.Columns.Add("Currency", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("Text", typeof(string));
        }

        /// <summary>
        /// Same range rule as the base class, but asks the portfolio control for account records
        /// instead of trades.
        /// </summary>
        protected override void Request(DateTime dt1, DateTime dt2)
        {
            portfolioControl.RequestAccountTransactions(dt1, dt2);
        }

        /// <summary>
        /// An overload for account records, chosen by the argument's type.
        /// </summary>
        public void AddTransactions(PortfolioAccountTransaction[] transactions)
        {
            // The currency id is shown by the name CurrencyId.GetName returns, in the same column
            // order AddColumns sets.
            foreach (var t in transactions)
                Insert(t.DateTime, t.TxType.ToString(), CurrencyId.GetName(t.CurrencyId), t.Amount, t.Text);
        }
    }
}
