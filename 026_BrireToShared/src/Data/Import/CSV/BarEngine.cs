/*
 * Builds one time bar from a row's time, OHLC prices, volume and open interest. The bar spans
 * BarSize seconds, and the code always stores barTime as its start.
 */
using System;

using BrireTo.Shared.Extensions;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class BarEngine : Engine
    {
        public BarEngine()
        {
        }

        protected override DataObject Process()
        {
            DateTime barTime = GetDateTime();
            double high = GetDoubleValue(ColumnType.High);
            double low = GetDoubleValue(ColumnType.Low);
            double open = GetDoubleValue(ColumnType.Open);
            double close = GetDoubleValue(ColumnType.Close);
            long volume = GetInt64Value(ColumnType.Volume);
            long openInt = GetInt64Value(ColumnType.OpenInt);

            // When the file stamps bars at their end, shift back one bar length so the start is
            // stored. For example, 10:01:00 with BarSize 60 becomes a bar from 10:00:00 to
            // 10:01:00.
            if (template.DataOptions.BarDateTime == BarDateTime.EndTime)
                barTime = barTime.AddSeconds(-template.DataOptions.BarSize);

            // End time is derived as start plus BarSize, so both modes yield identical bars for
            // the same interval.
            return new Bar(barTime, barTime.AddSeconds(template.DataOptions.BarSize),
                            0,
                            BarType.Time, template.DataOptions.BarSize,
                            open, high, low, close,
                            volume, openInt);
        }

        protected override void Add(DataSeries series, DataObject obj)
        {
            base.Add(series, obj);
        }
    }
}
