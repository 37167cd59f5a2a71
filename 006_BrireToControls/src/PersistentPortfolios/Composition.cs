/*
 * Shows a portfolio model in two grids: a single row of headline values docked at the top and one
 * row per position below it. OnInit binds to a PersistentPortfolio control, clears every row, then
 * builds the headline row and a row per position in symbol order through UpdatePosition. The rows
 * dictionary finds a position's row again on later updates, and each UpdatePosition also refreshes
 * the headline row through UpdateGUI. A double click on an open position raises OnNewOrderForm
 * with the position's instrument, size and side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

using BrireTo.Controls.TradingTools;
using BrireTo.PersistentPortfolio;

namespace BrireTo.Controls.PersistentPortfolios
{
    /// <summary>
    /// The portfolio's headline figures above one row per position; closed positions are listed
    /// only while the portfolio control shows empty positions. A double click on a position asks
    /// for a new order form closing it (take profit and stop loss).
    /// </summary>
    public class Composition : DevExpress.XtraEditors.XtraUserControl
    {
        private static readonly string[] ValueColumns = { "Currency", "Exposure", "Position Value", "Equity", "Balance", "UPnL", "Margin Used", "Margin Available" };
        private static readonly string[] PositionColumns = { "Symbol", "Amount", "Qty Bought", "Qty Sold", "AvgPx", "Price", "Value", "UPnL", "PnL" };

        private readonly GridControl gcPortfolio = new GridControl { Dock = DockStyle.Top, Height = 48 };
        private readonly GridView gvPortfolio = new GridView();
        private readonly GridControl gcPositions = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gvPositions = new GridView();
        private readonly BaseDataTable<PortfolioValueViewItem> dsPortfolio = new BaseDataTable<PortfolioValueViewItem>();
        private readonly BaseDataTable<PositionViewItem> dsPositions = new BaseDataTable<PositionViewItem>();
        /// <summary>
        /// Keyed by instrument id, so each instrument has at most one row; it must stay in step
        /// with dsPositions.Rows, which is why UpdatePosition removes a row from both.
        /// </summary>
        private readonly Dictionary<int, PositionViewItem> rows = new Dictionary<int, PositionViewItem>();
        private PersistentPortfolio portfolioControl;

        public event Action<NewOrderFormEventArgs> OnNewOrderForm;

        public Composition()
        {
            foreach (var name in ValueColumns)
                dsPortfolio.Columns.Add(name, typeof(string));
            dsPositions.Columns.Add("Selected", typeof(bool));
            foreach (var name in PositionColumns)
                dsPositions.Columns.Add(name, typeof(string));

            gcPortfolio.MainView = gvPortfolio;
            gcPositions.MainView = gvPositions;
            gcPortfolio.DataSource = dsPortfolio;
            gcPositions.DataSource = dsPositions;
            gvPositions.DoubleClick += (s, e) => OnPositionDoubleClick(gvPositions.FocusedRowHandle);
            // The fill grid is added first, so it is laid out after the top-docked grid and takes
            // only the space left below it.
            Controls.Add(gcPositions);
            Controls.Add(gcPortfolio);
        }

        public void OnInit(PersistentPortfolio portfolioControl)
        {
            this.portfolioControl = portfolioControl;
            rows.Clear();
            dsPositions.Rows.Clear();
            dsPortfolio.Rows.Clear();
            var model = portfolioControl.PortfolioModel;
            // Without a model both grids stay empty, though the control is still remembered for
            // UpdatePosition.
            if (model == null)
                return;
            var values = dsPortfolio.NewRow();
            dsPortfolio.Rows.Add(values);
            // The headline row is added to the table before it is bound to the model; UpdateGUI
            // later recomputes it.
            values.SetPortfolio(model);
            // Ordering by symbol needs every position's Instrument to be set; positions added
            // later are appended at the end instead.
            foreach (var position in model.Positions.OrderBy(p => p.Instrument.Symbol))
                UpdatePosition(position);
        }

        /// <summary>
        /// Adds, refreshes or (closed and hidden) removes the position's row.
        /// </summary>
        public void UpdatePosition(PositionModel position)
        {
            // A flat position (Amount 0) is shown only while the portfolio control shows empty
            // positions; otherwise its row is removed, or never created.
            bool show = position.Amount != 0 || portfolioControl.ShowEmptyPositions;
            // A position without a row whose show flag is false falls through both branches and
            // gets no row.
            if (rows.TryGetValue(position.Instrument.Id, out PositionViewItem row))
            {
                if (show)
                    row.Update();
                else
                {
                    rows.Remove(position.Instrument.Id);
                    dsPositions.Rows.Remove(row);
                }
            }
            else if (show)
            {
                row = dsPositions.NewRow();
                dsPositions.Rows.Add(row);
                row.Init(position, false, false);
                rows.Add(position.Instrument.Id, row);
            }
            // The headline figures are recomputed after every position change, since they depend
            // on the positions.
            UpdateGUI();
        }

        public void UpdateGUI()
        {
            foreach (PortfolioValueViewItem values in dsPortfolio.Rows)
                values.Update();
        }

        private void OnPositionDoubleClick(int rowHandle)
        {
            // Negative handles and handles past the table's end are ignored; the handle is then
            // used directly as the table index.
            if (rowHandle < 0 || rowHandle >= dsPositions.Rows.Count)
                return;
            var position = dsPositions[rowHandle].Position;
            // A flat position has nothing to close, so no order form is asked for.
            if (position.Amount == 0)
                return;
            // An Amount of -3 gives Qty 3 and PositionSide Short; IsTPSL asks for the take-profit
            // and stop-loss form.
            OnNewOrderForm?.Invoke(new NewOrderFormEventArgs(position.Instrument, 47)
            {
                Qty = Math.Abs(position.Amount),
                IsTPSL = true,
                PositionSide = position.Amount > 0 ? PositionSide.Long : PositionSide.Short,
            });
        }
    }
}
