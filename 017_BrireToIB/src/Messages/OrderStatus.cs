/*
 * Groups order status strings as constants so callers share one spelling; each value is mixed-case
 * text such as "PreSubmitted", and case matters in an exact string compare.
 */
namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Accepted Status strings for Order messages.
    /// </summary>
    class OrderStatus
    {
        public const string PENDING_SUBMIT = "PendingSubmit";

        public const string PENDING_CANCEL = "PendingCancel";

        public const string PRE_SUBMITTED = "PreSubmitted";

        public const string SUBMITTED = "Submitted";

        public const string CANCELLED = "Cancelled";

        public const string FILLED = "Filled";

        public const string INACTIVE = "Inactive";

        public const string API_CANCELLED = "ApiCancelled";
    }
}
