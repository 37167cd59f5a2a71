/*
 * Integer-coded kinds of Cybavo callback, written to and read from JSON as the number itself
 * through the value converter. The numbers 1 to 4 are therefore the wire format, and renumbering
 * them changes what is read and written.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    [JsonConverter(typeof(SmartEnumValueConverter<CallbackType, int>))]
    public sealed class CallbackType : SmartEnum<CallbackType, int>
    {
        private CallbackType(string name, int value) : base(name, value)
        {
        }

        public static readonly CallbackType Deposit = new CallbackType(nameof(Deposit), 1);

        public static readonly CallbackType Withdraw = new CallbackType(nameof(Withdraw), 2);

        public static readonly CallbackType Collect = new CallbackType(nameof(Collect), 3);

        public static readonly CallbackType Airdrop = new CallbackType(nameof(Airdrop), 4);
    }
}
