/*
 * Plain structs that the financial data service's replies are read into, one per reply shape. The
 * shapes cover listings, symbol searches, live and quoted prices, daily and intraday bars, news,
 * press releases and the dated fundamental rows. They hold data only and have no methods.
 */
using System;

namespace BrireTo.FIN
{
    // Response shapes of the service, with the fields this part reads. Field names are the
    // reply's keys. The date and symbol of a fundamental row carry the catalogue numbers the
    // other shapes give them (102, 103; 106 for the accepted date).

    internal struct RspStock
    {
        public string symbol;
        public string name;
        public string exchange;
    }

    internal struct RspSymbol
    {
        public string symbol;
        public string name;
        /// <summary>
        /// Unlike RspStock, a symbol search row carries the currency and both the full and the
        /// short exchange name.
        /// </summary>
        public string currency;
        public string stockExchange;
        public string exchangeShortName;
    }

    /// <summary>
    /// Both times are Unix milliseconds.
    /// </summary>
    internal struct RspStockPrice
    {
        public string symbol;
        /// <summary>
        /// Every price, size and time is nullable, so a value the reply leaves out stays distinct
        /// from a real zero.
        /// </summary>
        public decimal? askPrice;
        public decimal? askSize;
        public decimal? bidPrice;
        public decimal? bidSize;
        public decimal? lastSalePrice;
        public decimal? lastSaleSize;
        /// <summary>
        /// A time of 1,500 here is 1.5 seconds after the epoch.
        /// </summary>
        public decimal? lastSaleTime;
        public decimal? lastUpdated;
    }

    /// <summary>
    /// The timestamp is Unix seconds.
    /// </summary>
    internal struct RspQuotePrice
    {
        public string symbol;
        public decimal? price;
        /// <summary>
        /// These are seconds, not the milliseconds of RspStockPrice: 1,500 here is 25 minutes after
        /// the epoch.
        /// </summary>
        public decimal? timestamp;
    }

    internal struct RspHistoricalDailyBars
    {
        public string symbol;
        public DailyBar[] historical;
    }

    internal struct RspHistoricalIntradayBar
    {
        /// <summary>
        /// An intraday row has no symbol field, so its instrument is known only from outside the
        /// row.
        /// </summary>
        public DateTime? date;
        public double? open;
        public double? high;
        public double? low;
        public double? close;
        public long? volume;
    }

    internal struct RspStockNews
    {
        public DateTime? publishedDate;
        public string title;
        public string text;
        public string url;
    }

    internal struct RspStockPressRelease
    {
        public DateTime? date;
        public string title;
        public string text;
    }

    internal struct RspFinancialStatementIncome
    {
        /// <summary>
        /// Dated by acceptance like RspSECFiling, whereas the growth, metric and rating rows use
        /// their period date.
        /// </summary>
        [FundamentalField(106)]
        public DateTime? acceptedDate;
    }

    internal struct RspFinancialStatementGrowthIncome
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspFinancialStatementGrowthBalanceSheet
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspFinancialStatementGrowthCashFlow
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspKeyMetrics
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspRating
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspMarketCapitalization
    {
        [FundamentalField(102)]
        public DateTime? date;
    }

    internal struct RspSECFiling
    {
        [FundamentalField(106)]
        public DateTime? acceptedDate;
    }

    internal struct RspInstitutionalHolder
    {
        /// <summary>
        /// Holder rows call their date dateReported, yet they share 102 with the plain date fields.
        /// </summary>
        [FundamentalField(102)]
        public DateTime? dateReported;
    }

    internal struct RspMutualFundHolder
    {
        [FundamentalField(102)]
        public DateTime? dateReported;
    }

    internal struct RspIPOCalendar
    {
        /// <summary>
        /// Only the two calendar shapes attach 103 to a symbol; no other fundamental shape has a
        /// symbol field.
        /// </summary>
        [FundamentalField(102)]
        public DateTime? date;

        [FundamentalField(103)]
        public string symbol;
    }

    internal struct RspStockSplitCalendar
    {
        [FundamentalField(102)]
        public DateTime? date;

        [FundamentalField(103)]
        public string symbol;
    }
}
