/*
 * Role checks on a user: IsAdmin is true when any role in AdminRoles.List matches, and IsKYCAdmin
 * is true only for SuperAdmin or Compliance; a null user throws.
 */
using System.Linq;
using EnsureThat;

namespace BrireTo.Model.Entities.Users
{
    public static class UserExtensions
    {
        public static bool IsAdmin(this User user)
        {
            EnsureArg.IsNotNull(user);
            return AdminRoles.List.Any(user.HasAdminRole);
        }
        
        public static bool IsKYCAdmin(this User user)
        {
            EnsureArg.IsNotNull(user);
            return user.HasAdminRole(AdminRoles.SuperAdmin) ||
                   user.HasAdminRole(AdminRoles.Compliance);
        }
    }
}
