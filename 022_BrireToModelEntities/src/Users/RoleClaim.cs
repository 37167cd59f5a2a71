/*
 * RoleClaim stores one claim type and value for a role and converts itself into a Claim.
 */
using System.Security.Claims;

namespace BrireTo.Model.Entities.Users {
    public class RoleClaim
    {
        public RoleClaim()
        {
        }

        public int Id { get; set; }
        public string ClaimType { get; set; }
        public string ClaimValue { get; set; }
        public string RoleId { get; set; }

        public Claim ToClaim() => new Claim(ClaimType, ClaimValue);
    }
}
