using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgArray : IncomingMessage
    {
        /// <summary>
        /// The channel name is always second from the end, so this works for both the two-element
        /// private and four-element public array layouts.
        /// </summary>
        public string ChannelName => (string)container[container.Count - 2];
    }
}
