/*
 * Holds one tag and value pair; both start as null.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	public class TagValue
	{
		public string Tag { get; set; } = null;

		public string Value { get; set; } = null;
	}
}
