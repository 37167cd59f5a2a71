/*
 * Bit flags naming incoming message kinds; each member is a distinct power of two, bits 0 to 9, so
 * they combine with |, e.g. Trade|Book = 8|32 = 40.
 */
using System;
using System.ComponentModel;

namespace BrireTo.KRN
{
    [Flags]
    [TypeConverter(typeof(BrireTo.Design.FlagsEnumConverter<IncomingMessageType>))]
    public enum IncomingMessageType
    {
        None = 0,
        Heartbeat = (1 << 0),
        SystemStatus = (1 << 1),
        SubscriptionStatus = (1 << 2),
        Trade = (1 << 3),
        Spread = (1 << 4),
        Book = (1 << 5),
        AddOrderStatus = (1 << 6),
        CancelOrderStatus = (1 << 7),
        OpenOrders = (1 << 8),
        OwnTrades = (1 << 9),
    }
}
