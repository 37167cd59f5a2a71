/*
 * Holds single-character and string protocol codes grouped by field; TradeTracker matches an
 * entry's ticker type against Given and Paid to choose a trade side.
 */
using System;
namespace BrireTo.CX
{
    internal static class CurrenexConstants
    {
        public static class MsgType
        {
            public const String PeggedOrderUpdate = "PU";
        }

        public static class OrdType
        {
            public const Char TrailingStop = 'V';
        }

        public static class TimeInForce
        {
            public const Char GoodForSeconds = 'X';
        }

        public static class TickerType
        {
            public const Char Given = 'G';
            public const Char Paid = 'P';
        }

    }
}
