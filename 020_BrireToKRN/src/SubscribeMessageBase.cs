/*
 * Builds subscribe-style requests: an optional pair wrapped in a one-element array and a
 * subscription object with a name, plus token and depth only when they are set.
 */
using System.Collections.Generic;

namespace BrireTo.KRN
{
    class SubscribeMessageBase : OutgoingMessage
    {
        protected SubscribeMessageBase(string @event, string pair, Subscription subscription)
            : base(@event)
        {
            if (pair != null)
                Add("pair", new[] { pair });

            // Name is always added, even when it is null.
            var items = new Dictionary<string, object>
            {
                { "name", subscription.Name },
            };
            if (subscription.Token != null)
                items.Add("token", subscription.Token);
            if (subscription.Depth != null)
                items.Add("depth", subscription.Depth);

            Add("subscription", items);
        }
    }
}
