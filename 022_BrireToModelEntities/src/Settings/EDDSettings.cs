using EnsureThat;

namespace BrireTo.Model.Entities.Settings
{
    /// <summary>
    /// These are compliance blocks and monthly trade limits. Instances are built directly through
    /// the public constructor with no Result factory, so bad input throws. The JSON constructor
    /// skips these checks.
    /// </summary>
    public record EDDSettings
    {
        //...................................................................
        public EDDSettings(
            bool blockTrades,
            bool blockTransfers,
            bool blockCardUse,
            decimal monthlyLimitLevel1,
            decimal monthlyLimitLevel2,
            decimal monthlyLimitLevel3)
        {
            // Each limit only needs to be zero or more. The levels are not required to rise from 1
            // to 3, and a limit of 0 is accepted.
            EnsureArg.IsGte(monthlyLimitLevel1, 0, nameof(monthlyLimitLevel1));
            EnsureArg.IsGte(monthlyLimitLevel2, 0, nameof(monthlyLimitLevel2));
            EnsureArg.IsGte(monthlyLimitLevel3, 0, nameof(monthlyLimitLevel3));

            // The three block flags are stored independently of each other and of the limits.
            BlockTrades = blockTrades;
            BlockTransfers = blockTransfers;
            BlockCardUse = blockCardUse;
            MonthlyLimitLevel1 = monthlyLimitLevel1;
            MonthlyLimitLevel2 = monthlyLimitLevel2;
            MonthlyLimitLevel3 = monthlyLimitLevel3;
        }

        //...................................................................
        /// <summary>
        /// JSON constructor
        /// </summary>
        protected EDDSettings()
        {
        }

        //...................................................................
        /// <summary>
        /// Gets or sets if trades are allowed or not
        /// </summary>
        public bool BlockTrades { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets if transfers are allowed or not
        /// </summary>
        public bool BlockTransfers { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets if card use is allowed or not
        /// </summary>
        public bool BlockCardUse { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the level 1 monthly trade limit (GBP-equivalent)
        /// </summary>
        public decimal MonthlyLimitLevel1 { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the level 2 monthly trade limit  (GBP-equivalent)
        /// </summary>
        public decimal MonthlyLimitLevel2 { get; private set; }
        
        //...................................................................
        /// <summary>
        /// Gets or sets the level 3 monthly trade limit  (GBP-equivalent)
        /// </summary>
        public decimal MonthlyLimitLevel3 { get; private set; }
    }
}
