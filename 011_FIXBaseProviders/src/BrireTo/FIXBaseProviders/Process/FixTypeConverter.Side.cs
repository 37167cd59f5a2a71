/*
 * Converts order side between QuickFix char codes and the OrderSide enum. Only buy and sell are
 * handled, and both directions return null for absent input.
 */
using QuickFix.FIX44;
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class Side
        {
            public static OrderSide? Convert(char? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case QuickFix.Fields.Side.BUY:
                        return OrderSide.Buy;

                    case QuickFix.Fields.Side.SELL:
                        return OrderSide.Sell;

                    // Any other side code falls through to null, so callers cannot distinguish it
                    // from a missing field.
                    default:
                        return null;
                }
            }
            public static char? Convert(OrderSide? value)
            {

                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case OrderSide.Buy:
                        return QuickFix.Fields.Side.BUY;

                    case OrderSide.Sell:
                        return QuickFix.Fields.Side.SELL;

                    // OrderSide members other than Buy and Sell have no char and yield null.
                    default:
                        return null;
                }

            }
        }
    }
}
