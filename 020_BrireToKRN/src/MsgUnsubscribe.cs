/*
 * Unsubscribe request built by the shared subscribe-message base with the event name unsubscribe.
 */
namespace BrireTo.KRN
{
    class MsgUnsubscribe : SubscribeMessageBase
    {
        public MsgUnsubscribe(string pair, Subscription subscription)
            : base("unsubscribe", pair, subscription)
        { }
    }
}
