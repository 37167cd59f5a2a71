/*
 * Bar sizes held as the text values that requests carry, plus a method giving the same sizes in
 * seconds.
 */
namespace BrireTo.IB.Messages
{
    internal class BarSize
    {
        public const string SEC_1 = "1 SECS";
        public const string SEC_5 = "5 SECS";
        public const string SEC_10 = "10 SECS";
        public const string SEC_15 = "15 SECS";
        public const string SEC_30 = "30 SECS";
        public const string MIN_1 = "1 MIN";
        public const string MIN_2 = "2 MINS";
        public const string MIN_3 = "3 MINS";
        public const string MIN_5 = "5 MINS";
        public const string MIN_10 = "10 MINS";
        public const string MIN_15 = "15 MINS";
        public const string MIN_30 = "30 MINS";
        public const string HOUR_1 = "1 HOUR";
        public const string HOUR_2 = "2 HOURS";
        public const string HOUR_3 = "3 HOURS";
        public const string HOUR_4 = "4 HOURS";
        public const string HOUR_8 = "8 HOURS";
        public const string DAY_1 = "1 DAY";

        /// <summary>
        /// Builds a new array on every call, so a caller may change it freely. It gives each
        /// constant above in seconds, in the same order, for example MIN_5 as 300 and HOUR_8 as
        /// 28800. It has seventeen entries and none for DAY_1.
        /// </summary>
        public static int[] GetSupportedSizes()
        {
            return new int[] { 1, 5, 10, 15, 30, 60, 120, 180, 300, 600, 900, 1800, 3600, 7200, 10800, 14400, 28800 };
        }
    }
}
