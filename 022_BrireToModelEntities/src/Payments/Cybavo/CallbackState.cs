/*
 * Closed set of integer-coded states for a Cybavo callback, read from and written to JSON as the
 * bare integer through the value converter. IsFailed treats five of the nine states as failures;
 * Init, Holding, InPool and InChain are the others.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    [JsonConverter(typeof(SmartEnumValueConverter<CallbackState, int>))]
    public sealed class CallbackState : SmartEnum<CallbackState, int>
    {
        private CallbackState(string name, int value) : base(name, value)
        {
        }
        
        /// <summary>
        /// True for Failed, Blocked, Cancelled, Dropped and TransactionFailed. Comparison is
        /// against the static instances, so a state read as value 8 resolves to Cancelled and
        /// returns true.
        /// </summary>
        public bool IsFailed()
        {
            return 
                this == Failed ||
                this == Blocked ||
                this == Cancelled ||
                this == Dropped ||
                this == TransactionFailed;
        }

        public static readonly CallbackState Init = new CallbackState(nameof(Init), 0);

        public static readonly CallbackState Holding = new CallbackState(nameof(Holding), 1);

        public static readonly CallbackState InPool = new CallbackState(nameof(InPool), 2);

        public static readonly CallbackState InChain = new CallbackState(nameof(InChain), 3);

        public static readonly CallbackState Failed = new CallbackState(nameof(Failed), 5);

        public static readonly CallbackState Blocked = new CallbackState(nameof(Blocked), 7);

        public static readonly CallbackState Cancelled = new CallbackState(nameof(Cancelled), 8);

        public static readonly CallbackState Dropped = new CallbackState(nameof(Dropped), 10);

        public static readonly CallbackState TransactionFailed = new CallbackState(nameof(TransactionFailed), 11);
    }
}
