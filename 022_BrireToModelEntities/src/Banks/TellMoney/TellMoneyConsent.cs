/*
 * Stores one consent, keyed by the consent id itself, together with its gateway, owning user,
 * verification flag, app and Tpp names, raw consent and outcome JSON, and an error. Every property
 * has a private setter, and each Set method changes one field and refreshes ModifiedAt, so the
 * timestamp tracks the last change.
 */
using System;

namespace BrireTo.Model.Entities.Banks.TellMoney
{
    public class TellMoneyConsent
    {
        protected TellMoneyConsent()
        {
        }

        /// <summary>
        /// Only consentId and gatewayId are checked, and only for null or empty, so whitespace
        /// passes; userId may be null and can be set later through SetUserId.
        /// </summary>
        public TellMoneyConsent(string userId, string consentId, string gatewayId)
        {
            EnsureThat.EnsureArg.IsNotNullOrEmpty(consentId, nameof(consentId));
            EnsureThat.EnsureArg.IsNotNullOrEmpty(gatewayId, nameof(gatewayId));

            Id = consentId;
            // One clock read feeds both timestamps, so they start equal.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            GatewayId = gatewayId;
            UserId = userId;
        }

        public string Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public string GatewayId { get; private set; }

        public string UserId { get; private set; }

        public bool IsVerified { get; private set; }
        
        public string AppName { get; private set; }

        public string TppName { get; private set; }

        public string ConsentJson { get; private set; }

        public string OutcomeJson { get; private set; }

        public string Error { get; private set; }

        public void SetConsentJson(string consentJson)
        {
            ConsentJson = consentJson;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetOutcomeJson(string outcomeJson)
        {
            OutcomeJson = outcomeJson;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetError(string error)
        {
            Error = error;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetUserId(string userId)
        {
            UserId = userId;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// The flag only ever goes from false to true; no method clears it.
        /// </summary>
        public void SetVerified()
        {
            IsVerified = true;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetAppName(string appName)
        {
            AppName = appName;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetTppName(string tppName)
        {
            TppName = tppName;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
