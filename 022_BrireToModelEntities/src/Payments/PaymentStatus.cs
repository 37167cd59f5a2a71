namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Possible statuses for a payment
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// Unspecified or not used status
        /// </summary>
        None = 0,

        /// <summary>
        /// Payment was created in the system
        /// </summary>
        Created = 100,

        /// <summary>
        /// Awaits confirmation
        /// </summary>
        AwaitingConfirmation = 110,

        /// <summary>
        /// Payment was approved by the payment gateway/custodian/bank
        /// </summary>
        Approved = 200,

        /// <summary>
        /// Payment was rejected by payment gateway/custodian/bank
        /// </summary>
        Rejected = 300,

        /// <summary>
        /// Payment failed due to unrecognised response or exception
        /// </summary>
        Failed = 400
    }
}
