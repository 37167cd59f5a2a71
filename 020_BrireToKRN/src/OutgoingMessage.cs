/*
 * Outgoing request held as a key-value map; every instance starts with its event name under the
 * event key.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class OutgoingMessage : Dictionary<string, object>
    {
        protected OutgoingMessage(string @event)
        {
            Add("event", @event);
        }
    }
}
