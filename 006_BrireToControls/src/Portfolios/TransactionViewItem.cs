/*
 * Adapts one Transaction to the grid row base. The indexer turns a column number into a cell
 * value, Format gives a format string for the same column, and Update picks the row colours from
 * the transaction's done state. When useSubPositions is false the SubSide column is dropped, so
 * the constructor removes one cell, and both the indexer and Format shift every index from 4
 * upward by one to keep the same case numbers. Expandable, and the "+"/"-" marker in column 0,
 * depend on the transaction having more than one fill.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;

namespace BrireTo.Controls.Portfolios
{
    public class TransactionViewItem : TransactionBaseItem
    {
        private Transaction transaction;
        private bool useSubPositions;

        /// <summary>
        /// A clone of the invariant format, so its group separator can be set.
        /// </summary>
        private NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        private string priceFormat;

        public TransactionViewItem(Transaction transaction,
                                   bool useSubPositions)
        {
            this.transaction = transaction;
            this.useSubPositions = useSubPositions;

            // Cached for Format, which hands it out for the money columns.
            priceFormat = transaction.Instrument.PriceFormat;

            if (!useSubPositions)
            {
                // Drops the cell that would hold SubSide; base default 12 becomes 11.
                columnCount--;
            }
        }
        public List<Fill> Fills
        {
            get
            {
                return transaction.Fills;
            }
        }
        public override bool Expandable
        {
            get
            {
                // A single fill has nothing to expand into.
                return (transaction.Fills.Count > 1);
            }
        }
        public override void Update()
        {
            // Until Update runs, the row keeps the base black and white colours.
            if (transaction.IsDone)
            {
                backColor = Color.FromArgb(0, 34, 0);
                foreColor = Color.FromArgb(0, 242, 0);
            }
            else
            {
                backColor = Color.FromArgb(60, 198, 255);
                foreColor = Color.FromArgb(0, 22, 22);
            }
        }
        public override object Object
        {
            get
            {
                return transaction;
            }
        }
        /// <summary>
        /// Formats with the given provider; the separator set on nfi matters only when nfi is that
        /// provider.
        /// </summary>
        string FilterZeros(double value, string format, IFormatProvider provider)
        {
            nfi.NumberGroupSeparator = ",";

            return value.ToString(format, provider);
        }
        string FilterZeros(decimal value, string format, IFormatProvider provider)
        {
            nfi.NumberGroupSeparator = ",";

            return value.ToString(format, provider);
        }
        public override object this[int index]
        {
            get
            {
                object RetVal = null;

                if ((!useSubPositions)
                    && (index >= 4))
                {
                    // Example: without sub positions, requested column 4 becomes case 5, the
                    // price, and column 11 becomes case 12, TxId.
                    index++;
                }

                switch (index)
                {
                    case 0:
                        if (!Expandable)
                        {
                            RetVal = "";
                        }
                        else
                        {
                            // "-" while expanded, "+" while collapsed.
                            RetVal = IsExpanded ? "-" : "+";
                        }
                        break;
                    case 1:
                        RetVal = transaction.DateTime;
                        break;
                    case 2:
                        RetVal = transaction.Instrument.Symbol;
                        break;
                    case 3:
                        RetVal = transaction.Side;
                        break;
                    case 4:
                        RetVal = transaction.SubSide;
                        break;
                    case 5:
                        // A null provider makes ToString use the current culture, unlike the
                        // invariant-based columns below.
                        RetVal = FilterZeros(transaction.Price, transaction.Instrument.PriceFormat, null);
                        break;
                    case 6:
                        // Always shows grouping and at least two decimals, e.g. 1234.5 gives
                        // "1,234.50".
                        RetVal = FilterZeros(transaction.Qty, "###,###,###,##0.00################", nfi);
                        break;
                    case 7:
                        // "N" with the invariant-based format groups thousands and shows two
                        // decimals.
                        RetVal = FilterZeros(transaction.Value, "N", nfi);
                        break;
                    case 8:
                        RetVal = FilterZeros(transaction.Commission, "###,###,###,##0.00################", nfi);
                        break;
                    case 9:
                        RetVal = FilterZeros(transaction.PnL, "###,###,###,##0.00################", nfi);
                        break;
                    case 10:
                        RetVal = CurrencyId.GetName(transaction.Instrument.CurrencyId);
                        break;
                    case 11:
                        RetVal = transaction.Text;
                        break;
                    case 12:
                        RetVal = transaction.TxId;
                        break;
                }

                return RetVal;
            }
        }
        /// <summary>
        /// Gives the instrument's price format for the price, value, commission and PnL columns,
        /// "n" for quantity and an empty string for all others, after the same index shift as the
        /// indexer.
        /// </summary>
        public override string Format(int index)
        {
            var RetVal = string.Empty;

            if ((!useSubPositions)
                && (index >= 4))
            {
                index++;
            }

            switch (index)
            {
                case 5:
                case 7:
                case 8:
                case 9:
                    RetVal = priceFormat;
                    break;
                case 6:
                    RetVal = "n";
                    break;
            }

            return RetVal;
        }
    }
}
