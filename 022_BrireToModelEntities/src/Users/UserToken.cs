/*
 * Settable record of a named token value for a user and login provider.
 */
namespace BrireTo.Model.Entities.Users
{
    public class UserToken
    {
        public string UserId { get; set; }
        public string LoginProvider { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
