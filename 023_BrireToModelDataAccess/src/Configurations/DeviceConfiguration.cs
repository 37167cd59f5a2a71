/*
 * Maps Device to the Devices table and renames three properties to differently named columns.
 * UserId and Fingerprint are both required and limited to 128 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class DeviceConfiguration : IEntityTypeConfiguration<Device>
    {
        public void Configure(EntityTypeBuilder<Device> builder)
        {
            builder.ToTable("Devices");
            
            // Id is stored in DeviceId, UserId in AspNetUserId and IsVerified in Verified, while
            // LINQ queries still use the property names.
            builder.Property(e => e.Id).HasColumnName("DeviceId");

            // Primary Key
            builder.HasKey(e => e.Id);
            
            // datetime2 is a SQL Server column type with a wider date range and finer precision
            // than datetime.
            builder.Property(e => e.CreatedAt)
                .HasColumnType("datetime2");

            builder.Property(e => e.UserId)
                   .HasColumnName("AspNetUserId")
                   .HasMaxLength(128)
                   .IsRequired();
            
            builder.Property(e => e.Fingerprint)
                   .HasMaxLength(128)
                   .IsRequired();
            
            builder.Property(e => e.IsVerified)
                .HasColumnName("Verified");
        }
    }
}
