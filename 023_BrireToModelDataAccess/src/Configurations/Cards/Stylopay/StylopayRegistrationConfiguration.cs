/*
 * Maps StylopayRegistration to the StylopayRegistrations table when Entity Framework Core builds
 * its model. Each registration is tied to a User row through a required AspNetUserId foreign key.
 * The KYC version, KYC status and compliance status are stored as their Value and rebuilt with
 * FromValue when rows are read.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Cards.Stylopay;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Cards.Stylopay
{
    internal class StylopayRegistrationConfiguration : IEntityTypeConfiguration<StylopayRegistration>
    {
        public void Configure(EntityTypeBuilder<StylopayRegistration> builder)
        {
            builder.ToTable("StylopayRegistrations");
            builder.Property(e => e.Id)
                .HasColumnName("Id");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.CreatedAt)
                .HasColumnType("datetime2");
            builder.Property(e => e.ModifiedAt)
                .HasColumnType("datetime2");
            builder.Property(e => e.AspNetUserId)
                .HasColumnName("AspNetUserId")
                .HasMaxLength(128)
                .IsRequired();
            // User has no navigation back to registrations, so WithMany() is left empty, and a
            // user may hold several registrations. The key column is the required 128-character
            // AspNetUserId configured above.
            builder.HasOne<User>()
                .WithMany()
                .HasForeignKey(e => e.AspNetUserId);
            builder.Property(e => e.KYCVersion)
                .HasConversion(
                    clrValue => clrValue.Value,
                    dbValue => StylopayKYCVersion.FromValue(dbValue))
                .IsRequired();
            builder.Property(e => e.KYCStatus)
                .HasConversion(
                    clrValue => clrValue.Value,
                    dbValue => StylopayKYCStatus.FromValue(dbValue));
            builder.Property(e => e.ComplianceStatus)
                .HasConversion(
                    clrValue => clrValue.Value,
                    dbValue => StylopayComplianceStatus.FromValue(dbValue));
        }
    }
}
