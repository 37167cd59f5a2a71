/*
 * Base for object-shaped messages, reading their event name from the event key.
 */
namespace BrireTo.KRN
{
    class MsgGeneral : IncomingMessage
    {
        public string Event => container.Value<string>("event");
    }
}
