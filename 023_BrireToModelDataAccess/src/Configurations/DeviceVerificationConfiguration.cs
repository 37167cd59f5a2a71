/*
 * Places DeviceVerification in the OneTimePassword hierarchy, so it shares that table. It also
 * makes DeviceId a foreign key to Device, with no navigation property on either side. Its
 * discriminator value, devver, is set in BrireToDbContext.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Confirmation;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class DeviceVerificationConfiguration : IEntityTypeConfiguration<DeviceVerification>
    {
        public void Configure(EntityTypeBuilder<DeviceVerification> builder)
        {
            builder.HasBaseType<OneTimePassword>();
            builder.HasOne<Device>()
                .WithMany()
                .HasForeignKey(x => x.DeviceId);
        }
    }
}
