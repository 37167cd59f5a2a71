/*
 * Keeps double values in ascending time order, keyed by DateTime, so a value added at a time
 * already held overwrites it. Values can be read by position or by time, and can be wrapped as
 * TimeSeriesItem events. PortfolioStatisticsItem pairs a statistic's type code, name and display
 * format with a series of its values named after it.
 */
using System;
using System.Collections.Generic;

namespace BrireTo
{
    /// <summary>
    /// One value of a time series.
    /// </summary>
    public class TimeSeriesItem : Event
    {
        public TimeSeriesItem(DateTime dateTime, double value)
            : base(EventTypeId.TimeSeriesItem)
        {
            DateTime = dateTime;
            Value = value;
        }

        public DateTime DateTime { get; private set; }
        public double Value { get; private set; }
    }

    /// <summary>
    /// Values in time order; a value added for a time already held replaces it.
    /// </summary>
    public class TimeSeries
    {
        /// <summary>
        /// The keys stay sorted ascending, so Keys[i] and Values[i] always belong to the same
        /// entry. An insert earlier than the last key shifts the later entries.
        /// </summary>
        private readonly SortedList<DateTime, double> items = new SortedList<DateTime, double>();

        public TimeSeries()
        {
        }

        public TimeSeries(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public int Count => items.Count;

        public double this[int index] => items.Values[index];

        /// <summary>
        /// Throws KeyNotFoundException for a time that is not held, so check Contains first when
        /// unsure.
        /// </summary>
        public double this[DateTime dateTime] => items[dateTime];

        public void Add(DateTime dateTime, double value)
        {
            // The indexer is used, not Add, so a repeated time replaces the value instead of
            // throwing. For example, Add(t, 1) then Add(t, 2) leaves Count at 1 and this[t] at 2.
            items[dateTime] = value;
        }

        public bool Contains(DateTime dateTime)
        {
            return items.ContainsKey(dateTime);
        }

        public DateTime GetDateTime(int index)
        {
            return items.Keys[index];
        }

        public TimeSeriesItem GetTimeSeriesItem(int index)
        {
            // A new item is built on each call from the key and value at the same index. An index
            // outside 0..Count-1 throws ArgumentOutOfRangeException.
            return new TimeSeriesItem(items.Keys[index], items.Values[index]);
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    /// <summary>
    /// A figure of a portfolio's statistics with its values over time.
    /// </summary>
    public class PortfolioStatisticsItem
    {
        public const int TYPE_MAX_DRAWDOWN_DURATION = 20;
        public const int TYPE_MAX_TIMEUNDERWATER = 21;

        public PortfolioStatisticsItem(int type, string name, string format = "N2")
        {
            Type = type;
            Name = name;
            Format = format;
            TotalValues = new TimeSeries(name);
        }

        public int Type { get; private set; }
        public string Name { get; private set; }
        public string Format { get; set; }
        public TimeSeries TotalValues { get; private set; }
    }
}
