/*
 * Lists the states of a user record as SmartEnum instances: None at 0, Creating at 1, Created at
 * 100. The private constructor keeps these three the only instances, found by name or value
 * through SmartEnum lookups.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration.Railsr
{
    public sealed class RailsrUserStatus : SmartEnum<RailsrUserStatus>
    {
        public static readonly RailsrUserStatus None = new RailsrUserStatus(nameof(None), 0);
        public static readonly RailsrUserStatus Creating = new RailsrUserStatus(nameof(Creating), 1);
        public static readonly RailsrUserStatus Created = new RailsrUserStatus(nameof(Created), 100);

        /// <summary>
        /// RailsrUserStatus
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private RailsrUserStatus(string name, int value) : base(name, value)
        {
        }
    }
}
