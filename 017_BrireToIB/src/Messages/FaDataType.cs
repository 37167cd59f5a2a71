/*
 * Integer codes 1 to 3 naming the Groups, Profiles and Aliases data types.
 */
namespace BrireTo.IB.Messages
{
    internal class FaDataType
    {
        public const int Groups = 1;
        public const int Profiles = 2;
        public const int Aliases = 3;
    }
}
