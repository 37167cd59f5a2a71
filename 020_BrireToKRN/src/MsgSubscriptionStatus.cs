/*
 * Subscription status reply, exposing the pair, the status, the error text and the subscription
 * name.
 */
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgSubscriptionStatus : MsgGeneral
    {
        public string Pair => container.Value<string>("pair");
        public string Status => container.Value<string>("status");
        public string ErrorMessage => container.Value<string>("errorMessage");

        public Subscription GetSubscription()
        {
            // A missing or empty subscription token yields a Subscription whose Name is null,
            // rather than an exception.
            var obj = container.Value<JToken>("subscription");
            return new Subscription
            {
                Name = obj != null && obj.HasValues ? obj.Value<string>("name") : null,
            };
        }
    }
}
