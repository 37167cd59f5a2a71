using System;

namespace BrireTo.Users.Admin {
    /// <summary>
    /// Action to do to an investment link.
    /// </summary>
    public enum InvestmentLinkAction : int {

        /// <summary>
        /// Add a the link.
        /// </summary>
        Add,
        /// <summary>
        /// Remove the link.
        /// </summary>
        Remove
    }
}
