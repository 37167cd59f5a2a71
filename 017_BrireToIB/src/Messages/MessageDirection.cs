using System.Reflection;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Direction stamped on each message. The logger's separate enum adds All for filtering.
    /// </summary>
    [Obfuscation(Exclude = true)]
    enum MessageDirection
    {
      In,		// incoming message
      Out		// outgoing method
    }
}
