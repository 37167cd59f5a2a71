/*
 * Maps the option put/call indicator between the PutCall enum and QuickFix integer codes in both
 * directions. It returns null for absent input or any unmatched value.
 */
using QuickFix.FIX44;
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class PutOrCall
        {
            public static int? Convert(PutCall? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case PutCall.Call:
                        return QuickFix.Fields.PutOrCall.CALL;

                    case PutCall.Put:
                        return QuickFix.Fields.PutOrCall.PUT;

                    default:
                        return null;
                }
            }
            public static PutCall? Convert(int? value)
            {
                if (!value.HasValue)
                    return null;

                // Switches on the nullable directly. After the HasValue guard only CALL and PUT
                // match, and every other integer returns null.
                switch (value)
                {
                    case QuickFix.Fields.PutOrCall.CALL:
                        return PutCall.Call;

                    case QuickFix.Fields.PutOrCall.PUT:
                        return PutCall.Put;

                    default:
                        return null;
                }
            }
        }
    }
}
