using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.Entities.Cards.Baanx
{
    /// <summary>
    /// The card issuer's answer about an end user, read back for a user; kept as its raw payload.
    /// </summary>
    public class BaanxGetEndUserInfo : IdentityVerificationCallback
    {
        public BaanxGetEndUserInfo(string userId, string payload) : base(userId, payload)
        {
        }

        protected BaanxGetEndUserInfo()
        {
        }
    }

    /// <summary>
    /// The card issuer's answer when an end user was created for a user; kept as its raw payload.
    /// </summary>
    public class BaanxCreateEndUserInfo : IdentityVerificationCallback
    {
        public BaanxCreateEndUserInfo(string userId, string payload) : base(userId, payload)
        {
        }

        protected BaanxCreateEndUserInfo()
        {
        }
    }
}
