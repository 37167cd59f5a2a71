namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Specifies the available payment gateways supported by BrireTo
    /// </summary>
    public enum PaymentGateway
    {
        /// <summary>
        /// Unspecified payment gateway
        /// </summary>
        None = 0,

        /// <summary>
        /// PayPal payment gateway
        /// </summary>
        PayPal = 1
    }
}
