namespace BrireTo.Users.Yield {
    /// <summary>
    /// Yield payment period.
    /// This should match BrireTo.Entities.Yield.YieldPaymentPeriod.
    /// </summary>
    public enum YieldPaymentPeriod : int {
        
        /// <summary>
        /// 1 minute/60 seconds.
        /// </summary>
        Minutely = 1,

        /// <summary>
        /// 60 minute/3,600 seconds.
        /// </summary>
        Hourly = 60,

        /// <summary>
        /// 1,440 minutes/24 hours/86,400 seconds.
        /// </summary>
        Daily = 24 * 60,

        /// <summary>
        /// 10,080 minutes/7 days
        /// </summary>
        Weekly = 7 * 24 * 60,

        /// <summary>
        /// 43,800 minutes/a twelfth of a year
        /// </summary>
        Monthly = 43800,

        /// <summary>
        /// 131,400 minutes/a quarter of a year
        /// </summary>
        Quarterly = 131400,

        /// <summary>
        /// 525,600/365 days
        /// </summary>
        Annually = 365 * 24 * 60
    }
}
