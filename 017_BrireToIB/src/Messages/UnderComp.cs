using System.Reflection;


namespace BrireTo.IB.Messages
{
	/// <summary>
	/// Sent with a market data request only when set on the contract. Null means no underlying
	/// component, and only a false flag is written.
	/// </summary>
	[Obfuscation(Exclude = true)]
	internal class UnderComp
	{
            public UnderComp() {}

            /// <summary>
            /// The underlying component's unique ID
            /// </summary>
            public int ConId { get; set; }

            /// <summary>
            /// The delta of the underlying component 
            /// </summary>
            public double Delta { get; set; }

            /// <summary>
            /// The price of the underlying component
            /// </summary>
            public double Price { get; set; }
	}
}
