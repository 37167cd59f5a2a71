/*
 * Pairs an instrument definition request with Total and Leaves counters that both start at zero.
 */
namespace BrireTo.FIXProvider
{
    public class InstrumentDefinitionRecord
    {
        public readonly InstrumentDefinitionRequest Request;

        public int Total;
        public int Leaves;

        public InstrumentDefinitionRecord(InstrumentDefinitionRequest request)
        {
            Request = request;

            Total = 0;
            Leaves = 0;
        }
    }
}
