/*
 * Maps instrument types to and from FIX SecurityType string codes. Both overloads share the same
 * ten code pairs, so each listed InstrumentType round-trips through its string. Null input,
 * unlisted enum members and unrecognised strings all give null.
 */
using System;

namespace BrireTo.FIXBaseProviders.Process
{
    public static partial class FixTypeConverter
    {
        public static class SecurityType
        {
            /// <summary>
            /// Forward goes out as "OOF" and Fund as "ETF". The reverse overload reads those same
            /// strings back, so changing a code on one side requires the same change on the other.
            /// </summary>
            public static string Convert(InstrumentType? value)
            {
                if (!value.HasValue)
                    return null;

                switch (value.Value)
                {
                    case InstrumentType.Stock:
                        return "CS";

                    case InstrumentType.Future:
                        return "FUT";

                    case InstrumentType.Option:
                        return "OPT";

                    case InstrumentType.Forward:
                        return "OOF";

                    case InstrumentType.Index:
                        return "IDX";

                    case InstrumentType.FX:
                        return "FOR";

                    case InstrumentType.Fund:
                        return "ETF";

                    case InstrumentType.MultiLeg:
                        return "MLEG";

                    case InstrumentType.FixedInc:
                        return "BOND";

                    case InstrumentType.Synthetic:
                        return "SYN";

                    default:
                        return null;
                }
            }
            /// <summary>
            /// The input is a reference type, so the guard compares against null instead of using
            /// HasValue as the enum overloads do.
            /// </summary>
            public static InstrumentType? Convert(string value)
            {
                if (value == null)
                    return null;

                // The string switch compares exactly and case-sensitively. "CS" returns Stock,
                // while "cs" or " CS" falls through to null.
                switch (value)
                {
                    case "CS":
                        return InstrumentType.Stock;

                    case "FUT":
                        return InstrumentType.Future;

                    case "OPT":
                        return InstrumentType.Option;

                    case "OOF":
                        return InstrumentType.Forward;

                    case "IDX":
                        return InstrumentType.Index;

                    case "FOR":
                        return InstrumentType.FX;

                    case "ETF":
                        return InstrumentType.Fund;

                    case "MLEG":
                        return InstrumentType.MultiLeg;

                    case "BOND":
                        return InstrumentType.FixedInc;

                    case "SYN":
                        return InstrumentType.Synthetic;

                    default:
                        return null;
                }
            }
        }
    }
}
