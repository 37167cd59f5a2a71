/*
 * Builds a "subscribe" message for a pair and subscription; the one-argument constructor passes a
 * null pair.
 */
namespace BrireTo.KRN
{
    // see also: https://docs.kraken.com/websockets/#message-subscribe

    class MsgSubscribe : SubscribeMessageBase
    {
        public MsgSubscribe(string pair, Subscription subscription) : base("subscribe", pair, subscription) {}

        public MsgSubscribe(Subscription subscription) : this(null, subscription) { }

    }
}
