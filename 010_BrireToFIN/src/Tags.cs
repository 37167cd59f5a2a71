namespace BrireTo.FIN
{
    /// <summary>
    /// Indexes of the fundamental catalogue that the response fields name by tag; the numbered
    /// fields name the rest by number. The date of a row and its symbol keep the numbers the
    /// numbered fields give them (102, 103).
    /// </summary>
    internal static class TagRequests
    {
        public const int RequestsPer = 102;
    }

    internal static class TagReferenceData
    {
        public const int ReferenceTicker = 103;
        public const int ReferenceSector = 614;
        public const int ReferenceInstrumentTypeName = 770;
        public const int ReferenceExchangeName = 771;
    }

    internal static class TagPrices
    {
        public const int PriceLatest = 448;
    }

    internal static class TagFundamentals
    {
        public const int FundamentalEarningsPerShareClosing = 772;
    }

    internal static class TagOrderBook
    {
        public const int OrderBookCOTCurrentLongMarketSituation = 773;
        public const int OrderBookCOTCurrentShortMarketSituation = 774;
        public const int OrderBookCOTMarketSituation = 775;
        public const int OrderBookCOTPreviousLongMarketSituation = 776;
        public const int OrderBookCOTPreviousShortMarketSituation = 777;
        public const int OrderBookCOTPreviousMarketSituation = 778;
        public const int OrderBookCOTNetPosition = 779;
        public const int OrderBookCOTPreviousNetPosition = 780;
        public const int OrderBookCOTChangeInNetPosition = 781;
        public const int OrderBookCOTMarketSentiment = 782;
        public const int OrderBookCOTReversalTrend = 783;
    }
}
