/*
 * Tracks one instrument definition request with two counters, Total and Leaves, both starting at
 * zero.
 */
namespace BrireTo.FIXBaseProviders.Items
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
