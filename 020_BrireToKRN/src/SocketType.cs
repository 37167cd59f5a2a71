/*
 * Distinguishes public from private sockets; Public is 0, the default.
 */
namespace BrireTo.KRN
{
    internal enum SocketType
    {
        Public,
        Private
    }
}
