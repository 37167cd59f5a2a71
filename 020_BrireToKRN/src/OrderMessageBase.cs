/*
 * Base for order requests; it adds the token key right after the event key.
 */
namespace BrireTo.KRN
{
    class OrderMessageBase : OutgoingMessage
    {
        protected OrderMessageBase(string @event, string token)
            : base(@event)
        {
            Add("token", token);
        }
    }
}
