/*
 * Marks whether a session log line records an open or a close.
 */
using System.Reflection;


namespace BrireTo.IB.Logging
{
	[Obfuscation(Exclude = true)]
	enum SessionAction
	{
            Open,
            Close
	}
}
