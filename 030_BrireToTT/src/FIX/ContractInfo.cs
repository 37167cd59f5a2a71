/*
 * Plain mutable contract description; the nullable PutOrCall and StrikePrice stay null until
 * assigned.
 */
namespace BrireTo.TT.FIX
{
    class ContractInfo
    {
        public string SecurityExchange;
        public string SecurityType;
        public string Symbol;
        public string MaturityMonthYear;
        public int? PutOrCall;
        public double? StrikePrice;
        public string Currency;
    }
}
