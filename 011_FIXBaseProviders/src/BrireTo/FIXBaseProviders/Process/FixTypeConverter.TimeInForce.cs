/*
 * Translates time-in-force between QuickFix char codes and the BrireTo.TimeInForce enum with two
 * Convert overloads. Absent input and codes without a counterpart both give null. Six values (Day,
 * Gtc, Gtd, Ioc, AtClose and Fok) map in both directions and round-trip unchanged; the rest exist
 * on only one side.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class TimeInForce
        {
            /// <summary>
            /// AT_THE_OPENING, GOOD_TILL_CROSSING and the bare literals '9' and '8' are listed
            /// explicitly yet return null, exactly as an unlisted char would.
            /// </summary>
            public static BrireTo.TimeInForce? Convert(char? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case '9':
                        return null;

                    case QuickFix.Fields.TimeInForce.DAY:
                        return BrireTo.TimeInForce.Day;

                    case QuickFix.Fields.TimeInForce.AT_THE_OPENING:
                        return null;

                    case QuickFix.Fields.TimeInForce.GOOD_TILL_CANCEL:
                        return BrireTo.TimeInForce.Gtc;

                    case QuickFix.Fields.TimeInForce.GOOD_TILL_CROSSING:
                        return null;

                    case '8':
                        return null;

                    // Only the code is converted; no date travels with Gtd through this method.
                    case QuickFix.Fields.TimeInForce.GOOD_TILL_DATE:
                        return BrireTo.TimeInForce.Gtd;

                    case QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL:
                        return BrireTo.TimeInForce.Ioc;

                    case QuickFix.Fields.TimeInForce.AT_THE_CLOSE:
                        return BrireTo.TimeInForce.AtClose;

                    case QuickFix.Fields.TimeInForce.FILL_OR_KILL:
                        return BrireTo.TimeInForce.Fok;

                    default:
                        return null;
                }
            }

            /// <summary>
            /// Unknow, Gtt, GoodClose and Po have no char and return null, so callers must decide
            /// what to send when null comes back.
            /// </summary>
            public static char? Convert(BrireTo.TimeInForce? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case BrireTo.TimeInForce.Unknow:
                        return null;

                    case BrireTo.TimeInForce.Day:
                        return QuickFix.Fields.TimeInForce.DAY;

                    case BrireTo.TimeInForce.Ioc:
                        return QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL;

                    case BrireTo.TimeInForce.Gtc:
                        return QuickFix.Fields.TimeInForce.GOOD_TILL_CANCEL;

                    case BrireTo.TimeInForce.Gtd:
                        return QuickFix.Fields.TimeInForce.GOOD_TILL_DATE;

                    case BrireTo.TimeInForce.Gtt:
                        return null;

                    case BrireTo.TimeInForce.AtClose:
                        return QuickFix.Fields.TimeInForce.AT_THE_CLOSE;

                    case BrireTo.TimeInForce.Fok:
                        return QuickFix.Fields.TimeInForce.FILL_OR_KILL;

                    case BrireTo.TimeInForce.GoodClose:
                        return null;

                    case BrireTo.TimeInForce.Po:
                        return null;

                    default:
                        return null;
                }

            }
        }
    }
}
