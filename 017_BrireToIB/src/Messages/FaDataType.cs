namespace BrireTo.IB.Messages
{
    internal class FaDataType
    {
        public const int GROUPS = 1;
        public const int PROFILES = 2;
        public const int ALIASES = 3;
    }
}
