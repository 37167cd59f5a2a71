/*
 * Integer-coded processing stages, serialized to JSON as the bare number: Failed is -1, and the
 * forward path runs InPool 0, InChain 1, Done 2. These numbers are the wire values, so changing
 * them changes what is read and written.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    [JsonConverter(typeof(SmartEnumValueConverter<ProcessingState, int>))]
    public sealed class ProcessingState : SmartEnum<ProcessingState, int>
    {
        private ProcessingState(string name, int value) : base(name, value)
        {
        }

        public static readonly ProcessingState Failed = new ProcessingState(nameof(Failed), -1);

        public static readonly ProcessingState InPool = new ProcessingState(nameof(InPool), 0);

        public static readonly ProcessingState InChain = new ProcessingState(nameof(InChain), 1);

        public static readonly ProcessingState Done = new ProcessingState(nameof(Done), 2);
    }
}
