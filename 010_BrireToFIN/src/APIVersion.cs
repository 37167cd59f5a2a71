/*
 * Defines the data shapes this provider shares: API version strings, a daily price bar, a
 * historical DCF row, a COT analysis row, a Period enum and a LogType flags enum. The DCF and COT
 * rows mark each field with a FundamentalField tag, which pairs it with a fundamental data tag.
 * Nearly every value field is nullable, so a value absent from a response stays null instead of
 * turning into zero. Newtonsoft.Json is imported for the one key that needs an explicit JSON name.
 */
using System;
using Newtonsoft.Json;

namespace BrireTo.FIN
{
    /// <summary>
    /// Version path segments as constants; the task classes in this program write the literal "v3"
    /// instead of using them.
    /// </summary>
    internal static class APIVersion
    {
        public const string v3 = "v3";
        public const string v4 = "v4";
    }

    /// <summary>
    /// Each numeric field and the date is nullable, so a bar whose response leaves out a value
    /// keeps null there and not 0.
    /// </summary>
    internal struct DailyBar
    {
        public DateTime? date;
        public double? open;
        public double? high;
        public double? low;
        public double? close;
        public double? adjClose;
        public double? volume;
        public double? unadjustedVolume;
        public double? change;
        public double? changePercent;
        public double? vwap;
        public string label;
        public double? changeOverTime;
    }

    internal struct HistoricalDCF
    {
        [FundamentalField(TagRequests.RequestsPer)]
        public DateTime? date;
        /// <summary>
        /// The response key "Stock Price" contains a space and cannot be a C# identifier, so
        /// JsonProperty maps it to StockPrice.
        /// </summary>
        [JsonProperty("Stock Price"), FundamentalField(TagPrices.PriceLatest)]
        public decimal? StockPrice;
        [FundamentalField(TagFundamentals.FundamentalEarningsPerShareClosing)]
        public decimal? DCF;
    }

    public enum Period
    {
        Annual,
        Quarter,
        Daily,
        Variable
    }

    internal struct RspCOTAnalysis
    {
        [FundamentalField(TagReferenceData.ReferenceTicker)]
        public string symbol;

        [FundamentalField(TagRequests.RequestsPer)]
        public DateTime? date;

        [FundamentalField(TagReferenceData.ReferenceInstrumentTypeName)]
        public string name;

        [FundamentalField(TagReferenceData.ReferenceSector)]
        public string sector;

        [FundamentalField(TagReferenceData.ReferenceExchangeName)]
        public string exchange;

        [FundamentalField(TagOrderBook.OrderBookCOTCurrentLongMarketSituation)]
        public decimal? currentLongMarketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTCurrentShortMarketSituation)]
        public decimal? currentShortMarketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTMarketSituation)]
        public string marketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTPreviousLongMarketSituation)]
        public decimal? previousLongMarketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTPreviousShortMarketSituation)]
        public decimal? previousShortMarketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTPreviousMarketSituation)]
        public string previousMarketSituation;

        [FundamentalField(TagOrderBook.OrderBookCOTNetPosition)]
        public decimal? netPostion;

        [FundamentalField(TagOrderBook.OrderBookCOTPreviousNetPosition)]
        public decimal? previousNetPosition;

        [FundamentalField(TagOrderBook.OrderBookCOTChangeInNetPosition)]
        public decimal? changeInNetPosition;

        [FundamentalField(TagOrderBook.OrderBookCOTMarketSentiment)]
        public string marketSentiment;

        [FundamentalField(TagOrderBook.OrderBookCOTReversalTrend)]
        public bool? reversalTrend;
    }

    /// <summary>
    /// Each member is a distinct bit, so values combine: HTTP | JSON is 0x03 and HISTORICAL |
    /// REALTIME is 0x18.
    /// </summary>
    [Flags, System.ComponentModel.TypeConverter(typeof(BrireTo.Design.FlagsEnumConverter<LogType>))]
    public enum LogType
    {
        /// <summary>
        /// Because NONE is 0, a (value &amp; NONE) == NONE test is true for every value, so bit
        /// checks must leave NONE out.
        /// </summary>
        NONE = 0x00,
        HTTP = 0x01,
        JSON = 0x02,
        INSTRUMENT = 0x04,
        HISTORICAL = 0x08,
        REALTIME = 0x10
    }
}
