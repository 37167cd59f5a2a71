/*
 * Links one user to one role, storing both the ids and the object references; the public
 * constructor throws on a null user or role.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Users
{
    public class UserRole
    {
        public UserRole(User user, Role role)
        {
            EnsureArg.IsNotNull(user);
            EnsureArg.IsNotNull(role);

            UserId = user.Id;
            User = user;
            RoleId = role.Id;
            Role = role;
        }

        protected UserRole()
        {
        }

        public string UserId { get; private set; }
        public virtual User User { get; private set; }
        public string RoleId { get; private set; }
        public virtual Role Role { get; private set; }
    }
}
