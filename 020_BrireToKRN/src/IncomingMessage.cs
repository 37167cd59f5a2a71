/*
 * Wraps a parsed JSON container; the explicit cast makes a base wrapper, and To<T> rewraps that
 * same container as any message subclass.
 */
using Newtonsoft.Json.Linq;

namespace BrireTo.KRN
{
    class IncomingMessage
    {
        protected IncomingMessage()
        {
        }

        public T To<T>() where T : IncomingMessage, new()
        {
            return new T { container = this.container };
        }

        protected JContainer container;

        public static explicit operator IncomingMessage(JContainer container)
        {
            return new IncomingMessage() { container = container };
        }
    }
}
