/*
 * Heartbeat message; adds nothing to the general event-name reader.
 */
namespace BrireTo.KRN
{
    class MsgHeartbeat : MsgGeneral
    {
    }
}
