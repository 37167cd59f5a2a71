namespace BrireTo.Model.Claims
{
    /// <summary>
    /// Provides list of claim type names
    /// </summary>
    public static class UserClaimTypes
    {
        /// <summary>
        /// The application's claim type namespace
        /// </summary>
        internal const string ClaimTypeNamespace = "http://brireto.com/ws/2021/01/claims";

        /// <summary>
        /// The claim type for user roles
        /// </summary>
        public const string UserRole = ClaimTypeNamespace + "/userrole";

        /// <summary>
        /// The claim type for admin roles
        /// </summary>
        public const string AdminRole = ClaimTypeNamespace + "/adminrole";
    }
}
