/*
 * Builds a read-only query over omUsers that always loads the linked AspNetUser and adds further
 * navigation data according to the GetUserOptions flags.
 */
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Users;
using System.Linq;

namespace BrireTo.Users
{
    /// <summary>
    /// Internal methods for allowing custom / advanced queries.
    /// </summary>
    internal static class BrireToDbContextExtensions
    {
        public static IQueryable<omUser> omUsersWithIncludes(
            this BrireToDbContext context,
            GetUserOptions options)
        {
            // AsNoTracking means changes to returned users are not saved by SaveChanges unless
            // they are attached first.
            IQueryable<omUser> query = context.omUsers.AsNoTracking()
                .Include(p => p.AspNetUser);

            if (options.HasFlag(GetUserOptions.IncludeAccessGroups))
                query = query.Include(p => p.Group.Items)
                             .Include(p => p.Items);

            // The flags are checked independently, so both sets of includes can be combined.
            if (options.HasFlag(GetUserOptions.IncludeRoles))
                query = query.Include(p => p.AspNetUser.Roles).ThenInclude(p => p.Role.RoleClaims)
                             .Include(p => p.AspNetUser.Claims);

            // Nothing runs until the caller enumerates the query.
            return query;
        }
    }
}
