/*
 * Translates execution-type codes between QuickFix char values and the BrireTo.ExecType enum. It
 * does this through two Convert overloads in a nested static class of the partial
 * FixTypeConverter. Both directions take and return nullables. A null input yields null, and null
 * also marks any value that has no counterpart, so callers cannot tell an absent field from an
 * unmapped one. The mapping does not round-trip one to one, because several FIX codes collapse
 * into Fill and several enum members share REJECTED.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class ExecType
        {
            /// <summary>
            /// DONE_FOR_DAY, CALCULATED and RESTATED are listed explicitly but still return null,
            /// which is the same result as an unlisted char.
            /// </summary>
            public static BrireTo.ExecType? Convert(char? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case QuickFix.Fields.ExecType.DONE_FOR_DAY:
                        return null;

                    case QuickFix.Fields.ExecType.CALCULATED:
                        return null;

                    case QuickFix.Fields.ExecType.EXPIRED:
                        return BrireTo.ExecType.Expired;

                    case QuickFix.Fields.ExecType.RESTATED:
                        return null;

                    // Three codes fold into Fill, so the partial-versus-complete distinction is
                    // lost here; converting Fill back yields TRADE whichever char came in.
                    case QuickFix.Fields.ExecType.PARTIAL_FILL:
                    case QuickFix.Fields.ExecType.FILL:
                    case QuickFix.Fields.ExecType.TRADE:
                        return BrireTo.ExecType.Fill;

                    case QuickFix.Fields.ExecType.REJECTED:
                        return BrireTo.ExecType.Rejected;

                    case QuickFix.Fields.ExecType.NEW:
                        return BrireTo.ExecType.New;

                    case QuickFix.Fields.ExecType.ORDER_STATUS:
                        return BrireTo.ExecType.OrderStatus;

                    case QuickFix.Fields.ExecType.PENDING_CANCEL:
                        return BrireTo.ExecType.PendingCancel;

                    case QuickFix.Fields.ExecType.PENDING_NEW:
                        return BrireTo.ExecType.PendingNew;

                    case QuickFix.Fields.ExecType.PENDING_REPLACE:
                        return BrireTo.ExecType.PendingReplace;

                    // Matched as a bare char literal rather than a QuickFix constant. The reverse
                    // overload emits the same literal for Cancelled, so this pair round-trips, as
                    // does CancelStatus with 'J'.
                    case '4':
                        return BrireTo.ExecType.Cancelled;

                    case QuickFix.Fields.ExecType.REPLACED:
                        return BrireTo.ExecType.Replaced;

                    case 'J':
                        return BrireTo.ExecType.CancelStatus;

                    default:
                        return null;
                }
            }

            /// <summary>
            /// Undefined, PartialCancelled and Restated have no char and return null, as does any
            /// member not listed.
            /// </summary>
            public static char? Convert(BrireTo.ExecType? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value)
                {
                    case BrireTo.ExecType.Undefined:
                        return null;

                    case BrireTo.ExecType.New:
                        return QuickFix.Fields.ExecType.NEW;

                    case BrireTo.ExecType.Replaced:
                        return QuickFix.Fields.ExecType.REPLACED;

                    case BrireTo.ExecType.PendingCancel:
                        return QuickFix.Fields.ExecType.PENDING_CANCEL;

                    case BrireTo.ExecType.PartialCancelled:
                        return null;

                    case BrireTo.ExecType.Restated:
                        return null;

                    case BrireTo.ExecType.PendingReplace:
                        return QuickFix.Fields.ExecType.PENDING_REPLACE;

                    // For example, a PARTIAL_FILL read in as Fill goes back out as TRADE, not
                    // PARTIAL_FILL.
                    case BrireTo.ExecType.Fill:
                        return QuickFix.Fields.ExecType.TRADE;

                    case BrireTo.ExecType.Cancelled:
                        return '4';

                    case BrireTo.ExecType.Rejected:
                        return QuickFix.Fields.ExecType.REJECTED;

                    case BrireTo.ExecType.Expired:
                        return QuickFix.Fields.ExecType.EXPIRED;

                    case BrireTo.ExecType.OrderStatus:
                        return QuickFix.Fields.ExecType.ORDER_STATUS;

                    case BrireTo.ExecType.PendingNew:
                        return QuickFix.Fields.ExecType.PENDING_NEW;

                    // Both reject variants collapse onto REJECTED, which reads back as plain
                    // Rejected, so the variant is lost on a round trip.
                    case BrireTo.ExecType.CancelRejected:
                    case BrireTo.ExecType.ReplaceRejected:
                        return QuickFix.Fields.ExecType.REJECTED;

                    case BrireTo.ExecType.CancelStatus:
                        return 'J';

                    default:
                        return null;
                }

            }
        }
    }
}
