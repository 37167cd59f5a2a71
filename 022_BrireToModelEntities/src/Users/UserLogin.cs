/*
 * Settable record of a login provider, its key and display name for a user id.
 */
namespace BrireTo.Model.Entities.Users
{
    public class UserLogin
    {
        public string LoginProvider { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderDisplayName { get; set; }
        public string UserId { get; set; }
    }
}
