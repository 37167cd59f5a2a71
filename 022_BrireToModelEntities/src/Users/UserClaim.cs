using System.Security.Claims;
using EnsureThat;

namespace BrireTo.Model.Entities.Users
{
    public class UserClaim
    {
        /// <summary>
        /// Constructs a new claim with a type and value.
        /// </summary>
        /// <param name="claimType">The type of the claim.</param>
        /// <param name="claimValue">The value of this claim</param>
        public UserClaim(string claimType, string claimValue)
        {
            // Both parts are required: null or empty type or value throws, so a stored claim never
            // has a blank half.
            EnsureArg.IsNotNullOrEmpty(claimType);
            EnsureArg.IsNotNullOrEmpty(claimValue);
            
            ClaimType = claimType;
            ClaimValue = claimValue;
        }
        
        /// <summary>
        /// Constructs a new Claim instance from an existing Claim instance.
        /// </summary>
        public UserClaim(Claim claim)
        {
            // Only the claim object is checked; its Type and Value are copied as they are.
            EnsureArg.IsNotNull(claim);
            
            ClaimType = claim.Type;
            ClaimValue = claim.Value;
        }

        /// <summary>
        /// Parameterless constructor for materialization; ClaimType and ClaimValue stay null until
        /// set by the persistence layer.
        /// </summary>
        protected UserClaim()
        {
        }

        /// <summary>
        /// Gets the claim type for this claim.
        /// </summary>
        public string ClaimType { get; private set; }
        /// <summary>
        /// Gets the value for this claim.
        /// </summary>
        public string ClaimValue { get; private set; }

        /// <summary>
        /// Gets the id of the user the claim is associated with.
        /// </summary>
        public string UserId { get; private set; }
        
        /// <summary>
        /// Converts the entity into a Claim instance.
        /// </summary>
        public Claim ToClaim() => new Claim(ClaimType, ClaimValue);
    }
}
