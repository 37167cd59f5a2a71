/*
 * Makes the pair (UserId, RoleId) the key of UserRole, so neither id alone has to be unique and a
 * second row with the same pair is rejected.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    /// <summary>
    /// A user holds a role once.
    /// </summary>
    internal sealed class UserRoleConfiguration : IEntityTypeConfiguration<UserRole>
    {
        public void Configure(EntityTypeBuilder<UserRole> builder)
        {
            builder.HasKey(e => new { e.UserId, e.RoleId });
        }
    }
}
