using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    /// <summary>
    /// The claim rows carry no key of their own, so the table keeps one as a shadow property.
    /// </summary>
    internal sealed class UserClaimConfiguration : IEntityTypeConfiguration<UserClaim>
    {
        public void Configure(EntityTypeBuilder<UserClaim> builder)
        {
            builder.Property<int>("Id");
            builder.HasKey("Id");
        }
    }
}
