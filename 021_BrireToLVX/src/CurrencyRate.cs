/*
 * Holds a bid and offer rate per currency and indexes them by currency code for lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.LVX
{
    internal class CurrencyRate
    {
        public CurrencyRate(
            string currency,
            decimal bid,
            decimal offer)
        {
            this.Currency = currency;

            this.Bid = bid;

            this.Offer = offer;
        }

        public string Currency { get; }

        public decimal Bid { get; }

        public decimal Offer { get; }
    }

    internal class CurrencyRateTable
    {
        private Dictionary<string, CurrencyRate> rates;

        public CurrencyRateTable(IEnumerable<CurrencyRate> rates)
        {
            // ToDictionary throws on a duplicate or null currency, so each input currency must be
            // unique and non-null.
            this.rates = rates.ToDictionary(p => p.Currency);
        }

        /// <summary>
        /// Returns false with rate left null when the currency has no entry.
        /// </summary>
        public bool TryGetRate(string currency, out CurrencyRate rate)
        {
            return this.rates.TryGetValue(currency, out rate);
        }
    }
}
