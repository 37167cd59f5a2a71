using System;

namespace BrireTo.IB.Messages
{
	/// <summary>
    /// Type of the option (ie put or call)
    /// </summary>
    class Right
    {
        /// <summary>
        /// Indicates a put option
        /// </summary>
        public const string PUT = "P";

        /// <summary>
        /// Indicates a call option
        /// </summary>
        public const string CALL = "C"; 
    }
}
