using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// A named series of data objects kept in time order (objects with the same time keep the
    /// order they were added in).
    /// </summary>
    public class DataSeries
    {
        private readonly List<DataObject> items = new List<DataObject>();

        public DataSeries(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public string Description { get; set; }

        /// <summary>
        /// Told of each change (the data manager, which keeps the series).
        /// </summary>
        internal Action<DataSeries> Changed { get; set; }

        public long Count
        {
            get { lock (items) return items.Count; }
        }

        /// <summary>The time of the first object; the series must not be empty.</summary>
        public DateTime DateTime1
        {
            get { lock (items) return items[0].DateTime; }
        }

        /// <summary>The time of the last object; the series must not be empty.</summary>
        public DateTime DateTime2
        {
            get { lock (items) return items[items.Count - 1].DateTime; }
        }

        public DataObject this[long index]
        {
            get { lock (items) return items[(int)index]; }
        }

        public void Add(DataObject obj)
        {
            lock (items)
            {
                int index = items.Count;
                while (index > 0 && items[index - 1].DateTime > obj.DateTime)
                    index--;
                items.Insert(index, obj);
            }
            Changed?.Invoke(this);
        }

        public void Remove(long index)
        {
            lock (items) items.RemoveAt((int)index);
            Changed?.Invoke(this);
        }

        public void Clear()
        {
            lock (items) items.Clear();
            Changed?.Invoke(this);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The names of the series the data manager keeps: "symbol.instrumentId.dataType", and for
    /// bars "symbol.instrumentId.6.barType.barSize" (the symbol may hold dots: names are read
    /// from the end).
    /// </summary>
    public static class DataSeriesNameHelper
    {
        public const byte BarDataType = 6;

        public static string GetName(Instrument instrument, byte dataType, BarType barType = BarType.Time, long barSize = 0)
        {
            string name = instrument.Symbol + "." + instrument.Id + "." + dataType;
            return dataType == BarDataType ? name + "." + barType + "." + barSize : name;
        }

        private static bool TryParse(string name, out int instrumentId, out byte dataType, out BarType barType, out long barSize)
        {
            instrumentId = -1;
            dataType = 0;
            barType = BarType.Time;
            barSize = 0;
            var parts = (name ?? string.Empty).Split('.');
            int n = parts.Length;
            if (n >= 5 && parts[n - 3] == BarDataType.ToString() && Enum.TryParse(parts[n - 2], out barType)
                && long.TryParse(parts[n - 1], out barSize) && int.TryParse(parts[n - 4], out instrumentId))
            {
                dataType = BarDataType;
                return true;
            }
            barType = BarType.Time;
            barSize = 0;
            return n >= 3 && byte.TryParse(parts[n - 1], out dataType) && int.TryParse(parts[n - 2], out instrumentId);
        }

        public static byte GetDataType(DataSeries series)
        {
            return TryParse(series.Name, out _, out byte dataType, out _, out _) ? dataType : (byte)0;
        }

        public static bool TryGetBarTypeSize(DataSeries series, out BarType barType, out long barSize)
        {
            return TryParse(series.Name, out _, out byte dataType, out barType, out barSize) && dataType == BarDataType;
        }

        public static Instrument GetInstrument(DataSeries series, Framework framework)
        {
            return TryParse(series.Name, out int instrumentId, out _, out _, out _) ? framework.InstrumentManager.GetById(instrumentId) : null;
        }
    }

    /// <summary>
    /// The key of an account data record (an order, a position...), built by subclasses from the
    /// record's fields; records with equal keys are the same item.
    /// </summary>
    public abstract class AccountDataKey
    {
        protected string key;

        protected AccountDataKey(AccountData data)
        {
            Data = data;
        }

        public AccountData Data { get; private set; }

        protected string GetFieldAsString(string name)
        {
            object value = Data.Fields[name];
            return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is AccountDataKey other && other.GetType() == GetType() && other.key == key;
        }

        public override int GetHashCode()
        {
            return (key ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return key;
        }
    }
}

namespace BrireTo.StreamInfo
{
    /// <summary>
    /// The orders the stream server sends in one batch.
    /// </summary>
    public class StreamOrderInfoList
    {
        public StreamOrderInfoList(IEnumerable<StreamOrderInfo> orderInfo)
        {
            OrderInfo = orderInfo.ToList();
        }

        public List<StreamOrderInfo> OrderInfo { get; private set; }
    }
}

namespace BrireTo
{
    public class InstrumentEventArgs : EventArgs
    {
        public InstrumentEventArgs(Instrument instrument)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; private set; }
    }
}
