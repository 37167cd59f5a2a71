/*
 * Maps KYC info records to the KYCInfo table, keyed by an Id stored as KYCInfoId, and ties each
 * record to a required user through the AspNetUserId foreign key. The status and level smart enums
 * are stored as their integer values and turned back into enum instances with FromValue.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    internal sealed class KYCInfoConfiguration : IEntityTypeConfiguration<KYCInfo>
    {
        public void Configure(EntityTypeBuilder<KYCInfo> builder)
        {
	        builder.ToTable("KYCInfo");

			builder.HasKey(e => e.Id);

	        // Map to a custom column name
	        builder.Property(e => e.Id).HasColumnName("KYCInfoId");

	        builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
	        // Required with a 128-character cap; the same column name and limit are used for the
	        // user link in the other KYC tables.
	        builder.Property(e => e.UserId)
		            .HasColumnName("AspNetUserId")
		            .HasMaxLength(128)
		            .IsRequired();

	        // Neither side has a navigation property, so the relationship exists only as the
	        // foreign key on UserId.
	        builder.HasOne<User>()
		            .WithMany()
		            .HasForeignKey(e => e.UserId);

			// Specify the maximum size constraints for string properties  
			builder.Property(e => e.EditedByUserId)
		            .HasMaxLength(128)
		            .IsRequired();


			// Configure enumeration properties
			builder.Property(entity => entity.KYCStatus)
		            .HasConversion(
			            clrValue => clrValue.Value, // Convert to a supported database type  
			            dbValue => Ardalis.SmartEnum.SmartEnum<KYCStatus, int>.FromValue(dbValue)
		            );

	        builder.Property(entity => entity.KYCLevel)
		            .HasConversion(
						clrValue => clrValue.Value, // Convert to a supported database type  
						dbValue => Ardalis.SmartEnum.SmartEnum<KYCLevel, int>.FromValue(dbValue)
					);
		}
	}
}
