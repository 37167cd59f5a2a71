/*
 * One-time password tied to a consent: the base receives the user and a code from
 * Generate6DigitCode, which must be static because it runs before this constructor body, so the
 * code already exists when consentId is checked.
 */
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Banks.TellMoney
{
    public class TellMoneyConsentVerification : OneTimePassword
    {
        public TellMoneyConsentVerification(
            User user, string consentId)
            : base(user, Generate6DigitCode())
        {
            EnsureThat.EnsureArg.IsNotNullOrEmpty(consentId);

            ConsentId = consentId;
        }

        protected TellMoneyConsentVerification()
        {
        }

        public string ConsentId { get; private set; }
    }
}
