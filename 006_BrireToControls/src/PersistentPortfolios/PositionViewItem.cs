/*
 * Shows one portfolio position as a row of a data table for a grid. Init stores the position and
 * the two layout flags, puts true in column 0 and the instrument symbol in column 1, then calls
 * Update. Update rewrites the amount, quantity, price and currency-value columns as formatted
 * strings, so it can be called again when the position changes. Init must run first, because
 * Update reads Position and the column offset that Init adjusts.
 */
namespace BrireTo.Controls.PersistentPortfolios
{
    using System.Data;
    using System.Windows.Forms;

    using BrireTo.PersistentPortfolio;

    /// <summary>
    /// The DataRowBuilder constructor means a DataTable creates these rows, so Init has to be
    /// called on each row afterwards.
    /// </summary>
    public class PositionViewItem : DataRow
    {
        private bool useSubPositions;
       
        private bool isDetailedPosition;

        public PositionModel Position { get; private set; }

        /// <summary>
        /// Column where the numeric fields begin: 2, just after the flag and symbol columns.
        /// </summary>
        private int inititalIndex = 2;
        public PositionViewItem(DataRowBuilder builder) : base(builder)
        {
        }

        public void Init(PositionModel position, bool useSubPositions,bool isDetailedPosition)
        {
            this.Position = position;
            this.useSubPositions = useSubPositions;
            this.isDetailedPosition = isDetailedPosition;
            if (isDetailedPosition)
            {
                // For detailed rows the numeric fields start at column 3, leaving one more column
                // ahead of them.
                inititalIndex = inititalIndex + 1;
            }

            base[0] = true;
            base[1] = position.Instrument.Symbol;
            this.Update();

        }

        public void Update()
        {
            System.Globalization.NumberFormatInfo nfi1;
            // InvariantCulture's NumberFormat is read-only, so it is cloned before the group
            // separator is set.
            nfi1 = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi1.NumberGroupSeparator = ",";
            if (Position.Instrument.Type == InstrumentType.COMMODITY || Position.Instrument.Type == InstrumentType.FIXEDINCOME || Position.Instrument.Type == InstrumentType.FUTUREROLL || Position.Instrument.Type == InstrumentType.INDEX)
            {
              
                // Example: an amount of 1234.5 gives "1,234.50". Up to eight more decimals appear
                // only when they are nonzero.
                base[inititalIndex] = Position.Amount.ToString("###,###,###,##0.00########", nfi1);
                base[inititalIndex + 1] = Position.QtyBought.ToString("###,###,###,##0.00########", nfi1);
                base[inititalIndex + 2] = Position.QtySold.ToString("###,###,###,##0.00########", nfi1);
               
            }
            if (Position.Instrument.Type == InstrumentType.CURRENCY)
            {
                // N0 prints whole units with grouping, so 1234.4 gives "1,234".
                base[inititalIndex] = Position.Amount.ToString( "N0", nfi1);
                base[inititalIndex + 1] = Position.QtyBought.ToString("N0", nfi1);
                base[inititalIndex + 2] = Position.QtySold.ToString("N0", nfi1);
            }
                  // If the type matches none of the three type checks, these three columns keep
                  // whatever they held before.
                  if (Position.Instrument.Type == InstrumentType.CFD || Position.Instrument.Type == InstrumentType.COMPOSITE || Position.Instrument.Type == InstrumentType.EQUITY || Position.Instrument.Type == InstrumentType.ETF || Position.Instrument.Type == InstrumentType.FOREX || Position.Instrument.Type == InstrumentType.OPTION || Position.Instrument.Type == InstrumentType.FUTURE || Position.Instrument.Type == InstrumentType.SINGLEFUTURE || Position.Instrument.Type == InstrumentType.WARRANT || Position.Instrument.Type == InstrumentType.INFLATIONLINKED || Position.Instrument.Type == InstrumentType.ZERO || Position.Instrument.Type == default(InstrumentType))
            {
                base[inititalIndex] = Position.Amount.ToString( "N2", nfi1);
                base[inititalIndex + 1] = Position.QtyBought.ToString("N2", nfi1);
                base[inititalIndex + 2] = Position.QtySold.ToString("N2", nfi1);
            }

            // With sub-positions, the raw bought and sold quantities are repeated at offsets 3 and
            // 4. This pushes the price and value columns two places later, so with offset 2, PnL
            // lands in column 11 instead of 9.
            if (useSubPositions)
            {
               
                // These calls take no nfi1, so they format with the current culture.
                base[inititalIndex + 3] = Position.QtyBought.ToString();
                base[inititalIndex + 4] = Position.QtySold.ToString();
                base[inititalIndex + 5] = Position.AvgPx.ToString(Position.Instrument.PriceFormat);
                base[inititalIndex + 6] = Position.Price.ToString(Position.Instrument.PriceFormat);
                base[inititalIndex + 7] = Position.ValueCCY.ToString("###,###,###,##0.00########");
                base[inititalIndex + 8] = Position.UPnLCCY.ToString("###,###,###,##0.00########");
                base[inititalIndex + 9] = Position.PnLCCY.ToString("###,###,###,##0.00########");
              
            }
            else
            {
                base[inititalIndex + 3] = Position.AvgPx.ToString(Position.Instrument.PriceFormat);
                base[inititalIndex + 4] = Position.Price.ToString(Position.Instrument.PriceFormat);
                base[inititalIndex + 5] = Position.ValueCCY.ToString("###,###,###,##0.00########");
                base[inititalIndex + 6] = Position.UPnLCCY.ToString("###,###,###,##0.00########");
                base[inititalIndex + 7] = Position.PnLCCY.ToString("###,###,###,##0.00########");
            }
        }

    }
}
