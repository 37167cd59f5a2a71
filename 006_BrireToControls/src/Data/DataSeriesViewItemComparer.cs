/*
 * Orders view items by one of four columns: symbol, object count, first time or last time.
 * SortByColumn picks the column and flips that column's sign on each call, so calling it again on
 * the same column reverses the order. Compare reads each item's series and multiplies the column
 * result by that sign.
 */
using System;
using System.Collections;

namespace BrireTo.Controls.Data
{
    internal class DataSeriesViewItemComparer : IComparer
    {
        int[] sortOrders;
        int column;

        public DataSeriesViewItemComparer()
        {
            // These are the starting signs for columns 0 to 3. The first SortByColumn call flips
            // one, so column 0 then sorts with sign -1 and the other columns with sign 1.
            this.sortOrders = new int[] { 1, -1, -1, -1 };
            this.column = 0;
        }
        public void SortByColumn(int column)
        {
            this.column = column;
            this.sortOrders[column] *= -1;
        }
        public int Compare(object x, object y)
        {
            InstrumentDataSeries seriesX = ((InstrumentDataSeriesViewItem)x).Series;
            InstrumentDataSeries seriesY = ((InstrumentDataSeriesViewItem)y).Series;
            int order = 0;


            switch (column)
            {
                case 0:
                    order = string.Compare(seriesX.Instrument.Symbol, seriesY.Instrument.Symbol);
                    break;
                case 1:
                    order = seriesX.DataSeries.Count.CompareTo(seriesY.DataSeries.Count);
                    break;
                case 2:
                    // An empty series counts as DateTime.MinValue, so with sign 1 it sorts ahead
                    // of any series that has data.
                    DateTime dateX = seriesX.DataSeries.Count == 0 ? DateTime.MinValue : seriesX.DataSeries.DateTime1;
                    DateTime dateY = seriesY.DataSeries.Count == 0 ? DateTime.MinValue : seriesY.DataSeries.DateTime1;

                    order = DateTime.Compare(dateX, dateY);
                    break;
                case 3:
                    DateTime dateX2 = seriesX.DataSeries.Count == 0 ? DateTime.MinValue : seriesX.DataSeries.DateTime2;
                    DateTime dateY2 = seriesY.DataSeries.Count == 0 ? DateTime.MinValue : seriesY.DataSeries.DateTime2;

                    order = DateTime.Compare(dateX2, dateY2);
                    break;

            }

            // With sign -1 the result is negated: a count of 5 against 3 gives 1, which becomes
            // -1.
            return order * sortOrders[column];
        }
    }
}
