using System.Reflection;


namespace BrireTo.IB.Logging
{
	/// <summary>
	/// Filter choice for the logger. All exists only here, not on a message's own direction.
	/// </summary>
	[Obfuscation(Exclude = true)]
	enum MessageDirection
	{
            In,		// incoming message
            Out,	// outgoing method
            All	// both incoming and outgoing messages
	}
}
