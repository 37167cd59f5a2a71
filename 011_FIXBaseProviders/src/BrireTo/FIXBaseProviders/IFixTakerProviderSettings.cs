/*
 * Declares one read-write integer, MarketDepth, for settings implementers to provide.
 */
namespace BrireTo.FIXBaseProviders
{
    interface IFixTakerProviderSettings
    {
        int MarketDepth { get; set; }
    }
}
