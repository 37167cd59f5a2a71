using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration.Client;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    /// <summary>
    /// Maps the smart enums of User, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class UserConfiguration : IEntityTypeConfiguration<User>
    {
        public void Configure(EntityTypeBuilder<User> builder)
        {
            builder.Property(e => e.ClientCategory)
                .HasConversion(clrValue => clrValue.Value, dbValue => ClientCategory.FromValue(dbValue));
        }
    }
}
