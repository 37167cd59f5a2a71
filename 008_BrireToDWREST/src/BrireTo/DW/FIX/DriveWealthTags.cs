/*
 * Custom FIX tag numbers; tag 9008 carries the session user ID.
 */
namespace BrireTo.DW.FIX
{
    internal class DriveWealthTags
    {
        public const int TraderIdentifier = 9008;
        public const int ClRefRequestId = 9203;
    }
}
