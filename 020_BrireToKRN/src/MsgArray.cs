using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class MsgArray : IncomingMessage
    {
        /// <summary>
        /// The channel name is last in the two-element private array layout and second from the end
        /// in the four-element public array layout.
        /// </summary>
        public string ChannelName => (string)container[container.Count == 2 ? 1 : container.Count - 2];
    }
}
