namespace BrireTo.ID
{
    /// <summary>
    /// Constant values that are defined in the Integral standard
    /// </summary>
    internal static class IntegralConstants
    {
        /// <summary>
        /// Tag number for a venue-specific FIX field that the standard dictionary does not define.
        /// </summary>
        public static class Tag
        {
            // values
            public const int AggregationType = 7548;
        }

        public static class AggregationType
        {
            // values
            public const char FullBook = 'F';
        }
    }

    /// <summary>
    /// The numeric values are compared against the int passed to MDRecord, so changing them changes
    /// which tracker is chosen.
    /// </summary>
    public enum MDUpdateType
    {
        FullRefresh = 0,
        IncrementalRefresh = 1
    }

    /// <summary>
    /// Progress of a record's snapshot, with values ordered from not started to done.
    /// </summary>
    internal enum SnapshotStatus
    {
        NotProcessed = 0,
        InProcess = 1,
        Processed = 2
    }
}
