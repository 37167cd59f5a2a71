namespace BrireTo.Users.Yield {
    /// <summary>
    /// Yield payment type.
    /// This should match BrireTo.Entities.Yield.YieldPaymentType.
    /// </summary>
    public enum YieldPaymentType : int {

        /// <summary>
        /// Normal.
        /// </summary>
        Normal,
        /// <summary>
        /// Extra
        /// </summary>
        Extra
    }
}
