namespace BrireTo.Model.Entities.Registration.SumSub
{
    /// <summary>
    /// Constants for SumSub
    /// </summary>
    public static class SumSubConstants
    {
        /// <summary>
        /// The default level name for a SumSub user
        /// </summary>
        public const string DefaultLevelName = "basic-kyc-level";
    }
}
