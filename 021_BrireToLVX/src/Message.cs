/*
 * Push messages for order updates and trade fills, each wrapping one payload object.
 */
using System;

namespace BrireTo.LVX
{
    [Serializable]
    internal class MsgOrder : PushMessage
    {
        public orderPushObj order;
    }

    [Serializable]
    internal class MsgTrade : PushMessage
    {
        public tradePushObj trade;
    }
}
