namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Specifies payment subscription periods
    /// </summary>
    public enum PaymentPeriod
    {
        /// <summary>
        /// Unspecified payment subscription period
        /// </summary>
        None = 0,

        /// <summary>
        /// Payment subscription period is monthly
        /// </summary>
        Monthly = 1,

        /// <summary>
        /// Payment subscription period is yearly
        /// </summary>
        Yearly = 2
    }
}
