/*
 * Converts order types between QuickFix char codes and the OrderType enum in both directions. It
 * returns null for absent input and for anything without a mapping.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class OrdType
        {
            public static OrderType? Convert(char? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case QuickFix.Fields.OrdType.LIMIT:
                        return OrderType.Limit;

                    case QuickFix.Fields.OrdType.MARKET:
                        return OrderType.Market;

                    // Stop is matched by the bare literal '3' on input and written back as the
                    // same literal, so it round-trips like the constant-based cases.
                    case '3':
                        return OrderType.Stop;

                    case QuickFix.Fields.OrdType.STOP_LIMIT:
                        return OrderType.StopLimit;

                    case QuickFix.Fields.OrdType.PEGGED:
                        return OrderType.Pegged;

                    default:
                        return null;
                }
            }

            /// <summary>
            /// Covers one more member than the reading side. MarketOnClose is written as
            /// MARKET_ON_CLOSE, but reading that char back finds no case and returns null.
            /// </summary>
            public static char? Convert(OrderType? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case OrderType.Market:
                        return QuickFix.Fields.OrdType.MARKET;

                    case OrderType.Limit:
                        return QuickFix.Fields.OrdType.LIMIT;

                    case OrderType.Stop:
                        return '3';

                    case OrderType.StopLimit:
                        return QuickFix.Fields.OrdType.STOP_LIMIT;

                    case OrderType.MarketOnClose:
                        return QuickFix.Fields.OrdType.MARKET_ON_CLOSE;

                    case OrderType.Pegged:
                        return QuickFix.Fields.OrdType.PEGGED;

                    // Any member not listed yields null rather than an exception.
                    default:
                        return null;
                }
            }
        }
    }
}
