/*
 * Depth choices that MDRecord maps to a tracker and a requested depth.
 */
namespace BrireTo.CX
{
    public enum MarketDepthMode
    {
        FullBook,
        TopOfBook
    }
}
