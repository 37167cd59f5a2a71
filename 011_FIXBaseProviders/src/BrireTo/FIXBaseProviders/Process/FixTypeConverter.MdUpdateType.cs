/*
 * Maps the market-data update type between a FIX integer and the MarketDataUpdateType enum in both
 * directions. It returns null for absent input and for any value outside the two known cases.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class MdUpdateType
        {
            public static FIXBaseProviders.Constants.MarketDataUpdateType? Convert(int? value)
            {
                if (!value.HasValue)
                    return null;

                // Only 1 and 0 are recognised; any other integer, such as 2, yields null rather
                // than an exception.
                switch (value.Value)
                {
                    case 1:
                        return FIXBaseProviders.Constants.MarketDataUpdateType.IncrementalRefresh;

                    case 0:
                        return FIXBaseProviders.Constants.MarketDataUpdateType.FullRefresh;

                    default:
                        return null;
                }
            }

            public static int?  Convert(FIXBaseProviders.Constants.MarketDataUpdateType? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case FIXBaseProviders.Constants.MarketDataUpdateType.IncrementalRefresh:
                        return QuickFix.Fields.MDUpdateType.INCREMENTAL_REFRESH;

                    case FIXBaseProviders.Constants.MarketDataUpdateType.FullRefresh:
                        return QuickFix.Fields.MDUpdateType.FULL_REFRESH;

                    default:
                        return null;
                }
            }
        }
    }
}
