/*
 * Translates order status between QuickFix char codes and the OrderStatus enum through two Convert
 * overloads. Null in gives null out. Null also stands for codes with no enum counterpart, so an
 * unsupported status and a missing one look alike to callers. The ten statuses mapped on the
 * reading side are exactly the ten written back, so those ten round-trip unchanged.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class OrdStatus
        {
            /// <summary>
            /// DONE_FOR_DAY, ACCEPTED_FOR_BIDDING, CALCULATED, STOPPED and SUSPENDED are listed
            /// explicitly but return null, the same as an unlisted char.
            /// </summary>
            public static OrderStatus? Convert(char? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case QuickFix.Fields.OrdStatus.DONE_FOR_DAY:
                        return null;

                    case QuickFix.Fields.OrdStatus.ACCEPTED_FOR_BIDDING:
                        return null;

                    case QuickFix.Fields.OrdStatus.REJECTED:
                        return OrderStatus.Rejected;

                    case QuickFix.Fields.OrdStatus.CALCULATED:
                        return null;

                    case QuickFix.Fields.OrdStatus.EXPIRED:
                        return OrderStatus.Expired;

                    case QuickFix.Fields.OrdStatus.REPLACED:
                        return OrderStatus.Replaced;

                    case QuickFix.Fields.OrdStatus.NEW:
                        return OrderStatus.New;

                    // Partial and complete fills stay distinct here, unlike the execution-type
                    // mapping, where both fold into Fill.
                    case QuickFix.Fields.OrdStatus.PARTIALLY_FILLED:
                        return OrderStatus.PartialFilled;

                    case QuickFix.Fields.OrdStatus.PENDING_CANCEL:
                        return OrderStatus.PendingCancel;

                    case QuickFix.Fields.OrdStatus.PENDING_NEW:
                        return OrderStatus.PendingNew;

                    case QuickFix.Fields.OrdStatus.PENDING_REPLACE:
                        return OrderStatus.PendingReplace;

                    case QuickFix.Fields.OrdStatus.STOPPED:
                        return null;

                    case QuickFix.Fields.OrdStatus.SUSPENDED:
                        return null;

                    case QuickFix.Fields.OrdStatus.CANCELED:
                        return OrderStatus.Canceled;

                    case QuickFix.Fields.OrdStatus.FILLED:
                        return OrderStatus.Filled;

                    default:
                        return null;
                }
            }

            /// <summary>
            /// Unknow and any member not listed return null, so callers must handle a missing code
            /// rather than expect a default.
            /// </summary>
            public static char? Convert(OrderStatus? value)
            {
                if (!value.HasValue)
                    return null;

                // The switch is on the nullable itself. After the HasValue guard, each constant
                // case still matches against the underlying value.
                switch (value)
                {
                    case OrderStatus.Unknow:
                        return null;

                    case OrderStatus.New:
                        return QuickFix.Fields.OrdStatus.NEW;

                    case OrderStatus.PartialFilled:
                        return QuickFix.Fields.OrdStatus.PARTIALLY_FILLED;

                    case OrderStatus.Filled:
                        return QuickFix.Fields.OrdStatus.FILLED;

                    case OrderStatus.Canceled:
                        return QuickFix.Fields.OrdStatus.CANCELED;

                    case OrderStatus.Replaced:
                        return QuickFix.Fields.OrdStatus.REPLACED;

                    case OrderStatus.Expired:
                        return QuickFix.Fields.OrdStatus.EXPIRED;

                    case OrderStatus.Rejected:
                        return QuickFix.Fields.OrdStatus.REJECTED;

                    case OrderStatus.PendingNew:
                        return QuickFix.Fields.OrdStatus.PENDING_NEW;

                    case OrderStatus.PendingReplace:
                        return QuickFix.Fields.OrdStatus.PENDING_REPLACE;

                    case OrderStatus.PendingCancel:
                        return QuickFix.Fields.OrdStatus.PENDING_CANCEL;

                    default:
                        return null;
                }
            }
        }
    }
}
