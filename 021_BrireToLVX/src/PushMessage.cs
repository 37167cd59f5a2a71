/*
 * Empty base type shared by the MsgOrder and MsgTrade push messages.
 */
namespace BrireTo.LVX
{
    internal class PushMessage
    {
    }
}
