/*
 * Pairs an instrument definition request with the ContractDetails gathered for it. Responses
 * starts as an empty list, and since that list instance is fixed, items are added to it rather
 * than replacing it.
 */
using System.Collections.Generic;
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
    internal class InstrumentDefinitionRecord
    {
        public InstrumentDefinitionRecord(InstrumentDefinitionRequest request)
        {
            this.Request = request;
            this.Responses = new List<ContractDetails>();
        }

        public InstrumentDefinitionRequest Request { get; private set; }
        public List<ContractDetails> Responses { get; private set; }
    }
}
