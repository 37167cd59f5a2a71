/*
 * Defines the Baanx verification states as an Ardalis SmartEnum with integer values. States
 * compare as fixed instances and can be looked up by name or by number, like a plain enum.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Cards.Baanx
{
    public sealed class BaanxVerificationState : SmartEnum<BaanxVerificationState>
    {
        private BaanxVerificationState(string name, int value) : base(name, value)
        {

        }

        /// <summary>
        /// Value 0 is the Empty state, the one that matches a default integer.
        /// </summary>
        public static readonly BaanxVerificationState Empty = new BaanxVerificationState(nameof(Empty), 0);
        public static readonly BaanxVerificationState Pending = new BaanxVerificationState(nameof(Pending), 1);
        public static readonly BaanxVerificationState Denied = new BaanxVerificationState(nameof(Denied), 2);
        public static readonly BaanxVerificationState Verified = new BaanxVerificationState(nameof(Verified), 3);
        public static readonly BaanxVerificationState Submitted = new BaanxVerificationState(nameof(Submitted), 4);
    }
}
