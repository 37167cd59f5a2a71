/*
 * Logs one TellMoney call, keyed by a caller-supplied request id, with its consent, user, type,
 * URL, request and response JSON, and error. It starts InProgress; SetStatus and SetError move it
 * on, SetError always to Failed, and each Set method refreshes ModifiedAt.
 */
using System;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.TellMoney
{
    public class TellMoneyRequest
    {
        protected TellMoneyRequest()
        {
        }

        public TellMoneyRequest(
            string requestId,
            string consentId,
            string gatewayId,
            TellMoneyRequestType type,
            string url,
            string userId = null)
        {
            // consentId and userId are not validated, so both may be null; the other text
            // arguments must be non-blank.
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(requestId, nameof(requestId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(gatewayId, nameof(gatewayId));
            EnsureThat.EnsureArg.IsNotNull(type, nameof(type));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(url, nameof(url));

            Id = requestId;
            // A single clock read makes CreatedAt and ModifiedAt equal at creation.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserId = userId;
            ConsentId = consentId;
            GatewayId = gatewayId;
            Type = type;
            Url = url;

            UserId = userId;

            Status = TellMoneyRequestStatus.InProgress;
        }

        /// <summary>
        /// Id has a public setter, so it can be replaced after construction without touching
        /// ModifiedAt.
        /// </summary>
        public string Id { get; set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public string UserId { get; private set; }

        public string ConsentId { get; private set; }

        public string GatewayId { get; private set; }

        public TellMoneyRequestType Type { get; private set; }
        
        public TellMoneyRequestStatus Status { get; private set; }

        public string Url { get; private set; }

        /// <summary>
        /// RequestJson can also be assigned directly, which skips the ModifiedAt update that
        /// SetRequestJson makes.
        /// </summary>
        public string RequestJson { get; set; }

        public string ResponseJson { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Any error text, null included, sets Status to Failed.
        /// </summary>
        public void SetError(string error)
        {
            Error = error;
            Status = TellMoneyRequestStatus.Failed;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetUserId(string userId)
        {
            UserId = userId;
            ModifiedAt = DateTime.UtcNow;
        }
        
        public void SetRequestJson(string requestJson)
        {
            RequestJson = requestJson;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetResponseJson(string responseJson)
        {
            ResponseJson = responseJson;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetStatus(TellMoneyRequestStatus status)
        {
            Status = status;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
