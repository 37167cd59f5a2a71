namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Payment types
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Unspecified payment type
        /// </summary>
        None = 0,

        /// <summary>
        /// A payment type for a single one-time payment
        /// </summary>
        Single = 1,

        /// <summary>
        /// A payment type for a subscription
        /// </summary>
        Subscription = 2,

        /// <summary>
        /// These members have no documentation; values are persisted as integers, so keep existing
        /// numbers unchanged.
        /// </summary>
        Deposit = 3,
        Withdrawal = 4,
        Fee = 5,
        Card = 6
    }
}
