/*
 * Where the logger sends each line: console, file, or both.
 */
using System.Reflection;


namespace BrireTo.IB.Logging
{
	[Obfuscation(Exclude = true)]
	enum OutputTarget
	{
            Console,
            File,
            Both
	}
}
