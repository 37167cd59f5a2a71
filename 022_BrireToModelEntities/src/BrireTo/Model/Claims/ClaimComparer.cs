using System.Collections.Generic;
using System.Security.Claims;
using EnsureThat;

namespace BrireTo.Model.Claims
{
    /// <summary>
    /// Claim comparer for comparing and hashing of claims
    /// </summary>
    public sealed class ClaimComparer : IEqualityComparer<Claim>
    {
        /// <summary>
        /// Determines whether claims are equal
        /// </summary>
        /// <param name="claim1">First claim</param>
        /// <param name="claim2">Second claim</param>
        /// <returns>True if claims are equal, otherwise false.</returns>
        public bool Equals(Claim claim1, Claim claim2)
        {
            // Null claims throw instead of comparing equal, so collections using this comparer
            // cannot hold null.
            EnsureArg.IsNotNull(claim1, nameof(claim1));
            EnsureArg.IsNotNull(claim2, nameof(claim2));

            // Type and Value are compared ordinally and case-sensitively; issuer and properties
            // are ignored.
            return claim1.Type == claim2.Type && claim1.Value == claim2.Value;
        }

        /// <summary>
        /// Returns a hash code for the specified object
        /// </summary>
        /// <param name="claim">Claim</param>
        /// <returns>A hash code for the specified object</returns>
        public int GetHashCode(Claim claim)
        {
            EnsureArg.IsNotNull(claim, nameof(claim));

            // Uses the same two fields as Equals so equal claims hash alike. XOR gives a type and
            // value swapped between two claims the same hash.
            return claim.Type.GetHashCode() ^ claim.Value.GetHashCode();
        }
    }
}
