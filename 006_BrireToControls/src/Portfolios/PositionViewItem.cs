/*
 * Represents one position as a data table row whose column layout depends on two flags set in
 * Init. Init stores the position and the flags, writes the symbol into column 0, and then calls
 * Update. Later Update calls refresh the remaining cells from the same Position object.
 */
using System.Data;

using BrireTo.ExcelLib;

namespace BrireTo.Controls.Portfolios
{
    public class PositionViewItem : DataRow
    {
        public Position Position { get; private set; }
        bool useSubPositions;
        bool isDetailedPosition;
        /// <summary>
        /// Column of the amount cell; every later cell is placed at an offset from it.
        /// </summary>
        int inititalIndex = 1;


        public PositionViewItem(DataRowBuilder builder)
            : base(builder)
        {
        }

        public void Init(Position position, bool useSubPositions, bool isDetailedPosition)
        {
            Position = position;
            this.useSubPositions = useSubPositions;
            this.isDetailedPosition = isDetailedPosition;
            // A detailed row reserves column 1 for the position id, which moves the amount from
            // column 1 to column 2.
            if (isDetailedPosition)
            {
                inititalIndex++;
            }

            this[0] = position.Instrument.Symbol;

            Update();
        }

        public void Update()
        {
            this[inititalIndex] = Position.Amount.ToString("N0");

            if (isDetailedPosition)
            {
                this[1] = Position.Id;
            }

            // With sub-positions, the long and short quantities come before the bought column, so
            // a detailed row fills columns 2 to 11 and a plain row fills columns 1 to 10.
            if (useSubPositions)
            {
                this[inititalIndex + 1] = Position.LongPositionQty.ToString("N0");
                this[inititalIndex + 2] = Position.ShortPositionQty.ToString("N0");
                this[inititalIndex + 3] = Position.QtyBought.ToString("N0");
                this[inititalIndex + 4] = Position.QtySold.ToString("N0");
                this[inititalIndex + 5] = Position.AvgPx.ToString(Position.Instrument.PriceFormat);
                this[inititalIndex + 6] = Position.Price.ToString(Position.Instrument.PriceFormat);
                this[inititalIndex + 7] = Position.Value.ToString("N");
                this[inititalIndex + 8] = Position.UPnL.ToString("N");
                this[inititalIndex + 9] = Position.PnL.ToString("N");

            }
            else
            {
                // Without sub-positions the row ends two columns earlier, for example at column 8
                // for a non-detailed row.
                this[inititalIndex + 1] = Position.QtyBought.ToString("N0");
                this[inititalIndex + 2] = Position.QtySold.ToString("N0");
                this[inititalIndex + 3] = Position.AvgPx.ToString(Position.Instrument.PriceFormat);
                this[inititalIndex + 4] = Position.Price.ToString(Position.Instrument.PriceFormat);
                this[inititalIndex + 5] = Position.Value.ToString("N");
                this[inititalIndex + 6] = Position.UPnL.ToString("N");
                this[inititalIndex + 7] = Position.PnL.ToString("N");
            }
        }
    }
}
