/*
 * Role stores a named role with its claim rows and turns them into framework claims;
 * KnownRoleNames supplies fixed role-name strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Model.Entities.Users
{
    public class Role
    {
        /// <summary>
        /// The claim set starts empty, so GetClaims works on a new role without a null check.
        /// </summary>
        public Role() =>
            RoleClaims = new HashSet<RoleClaim>();

        public string Id { get; set; }
        public string Name { get; set; }
        public string ConcurrencyStamp { get; set; }
        public string NormalizedName { get; set; }

        public virtual ICollection<RoleClaim> RoleClaims { get; set; }

        /// <summary>
        /// ToArray takes a snapshot, so later changes to RoleClaims do not alter a returned
        /// collection.
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<System.Security.Claims.Claim> GetClaims() =>
            RoleClaims.Select(roleClaim => roleClaim.ToClaim()).ToArray();

        public static class KnownRoleNames {

            /// <summary>
            /// nameof makes each value equal its identifier, so User is the string "User".
            /// </summary>
            public const String User = nameof(User);
            public const String Admin = nameof(Admin);
            public const String System = nameof(System);
        }
    }
}
