/*
 * Pairs an InstrumentDefinitionRequest with two counters, Total and Leaves, which start at zero
 * and are updated by callers.
 */
namespace BrireTo.TT.FIX
{
    class InstrumentDefinitionRecord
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
