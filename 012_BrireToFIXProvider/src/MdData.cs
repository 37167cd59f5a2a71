/*
 * Holds an integer MarketDepth that stays at zero after construction.
 */
namespace BrireTo.FIXProvider
{
    public class MdData
    {
        public int MarketDepth;
            
        public MdData()
        {
        }
    }
}
