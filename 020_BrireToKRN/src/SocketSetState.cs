/*
 * Two states for a socket set: all open or all closed.
 */
namespace BrireTo.KRN
{
    internal enum SocketSetState
    {
        AllOpen,
        AllClosed
    }
}
