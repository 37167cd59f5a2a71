using System.Collections.Generic;

namespace BrireTo.Providers
{
    /// <summary>
    /// What a provider keeps about one market data subscription.
    /// </summary>
    public class MarketDataRecord
    {
        public MarketDataRecord(Instrument instrument)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; private set; }

        public bool Trades { get; set; }
        public bool Quotes { get; set; }
        public bool Level2 { get; set; }

        public override string ToString()
        {
            return Instrument?.Symbol;
        }
    }

    /// <summary>
    /// What a provider keeps about one order it handles.
    /// </summary>
    public class OrderRecord
    {
        public OrderRecord(Order order)
        {
            Order = order;
        }

        public Order Order { get; private set; }

        public Instrument Instrument => Order?.Instrument;

        public override string ToString()
        {
            return Order?.ToString();
        }
    }

    public enum PriceSortOrder
    {
        Ascending = 0,
        AscendingPrice = Ascending,
        Descending = 1,
        DescendingPrice = Descending,
    }

    /// <summary>
    /// Orders prices up or down, for sorted order books (bids descending, asks ascending).
    /// </summary>
    public class PriceComparer : IComparer<double>
    {
        private readonly PriceSortOrder sortOrder;

        public PriceComparer(PriceSortOrder sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        public int Compare(double x, double y)
        {
            return sortOrder == PriceSortOrder.Ascending ? x.CompareTo(y) : y.CompareTo(x);
        }
    }
}
