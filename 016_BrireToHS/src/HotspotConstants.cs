/*
 * Holds the nonstandard FIX tag read for each symbol's decimal places.
 */
namespace BrireTo.HS
{
    static class HotspotConstants
    {
        public static class Tag
        {
            public const int TickBandNoDecPlaces = 5071;
        }
    }
}
