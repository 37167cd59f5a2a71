using System.Reflection;

namespace BrireTo.IB
{
	/// <summary>
	/// Explicit numbers keep each member's value fixed even if members are reordered, and FaMethod
	/// below does the same.
	/// </summary>
	[Obfuscation(Exclude = true)]
	enum AllocationType
	{
         SingleAccount = 0,
         Manual = 1,
         Automatic = 2
	}

	/// <summary>
	/// This is just an enum version of the Order class; please see the
	/// documentation for that class for explanation of values and their
	/// meanings.
	/// </summary>
	public enum FaMethod
	{
		PctChange = 0,
		AvailableEquity = 1,
		NetLiq = 2,
		EqualQuantity = 3,
		Undefined = 4
	}
}
