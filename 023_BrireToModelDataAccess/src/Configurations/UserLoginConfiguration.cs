using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    /// <summary>
    /// A login is keyed by its provider and the key the provider gives.
    /// </summary>
    internal sealed class UserLoginConfiguration : IEntityTypeConfiguration<UserLogin>
    {
        public void Configure(EntityTypeBuilder<UserLogin> builder)
        {
            builder.HasKey(e => new { e.LoginProvider, e.ProviderKey });
        }
    }
}
