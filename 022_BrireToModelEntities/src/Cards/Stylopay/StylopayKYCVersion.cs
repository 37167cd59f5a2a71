/*
 * Two-valued string smart enum for the KYC version. The private constructor limits it to v1 and
 * v2, and new StylopayRegistration records default to v2.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Cards.Stylopay
{
    public class StylopayKYCVersion : SmartEnumBase<StylopayKYCVersion, string>
    {
        private StylopayKYCVersion(string name, string value) : base(name, value)
        {
        }

        public static readonly StylopayKYCVersion v1 = new StylopayKYCVersion("v1", "v1");
        public static readonly StylopayKYCVersion v2 = new StylopayKYCVersion("v2", "v2");
    }
}
