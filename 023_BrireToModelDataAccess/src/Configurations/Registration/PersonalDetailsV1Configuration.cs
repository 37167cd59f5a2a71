/*
 * Maps the first version of personal details to KYCUserPersonalDetails, keyed by an Id stored as
 * PersonalDetailsId, and links each row to a user through AspNetUserId. Device and identity fields
 * are required, while document numbers only have a length limit.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    internal sealed class PersonalDetailsV1Configuration : IEntityTypeConfiguration<PersonalDetailsV1>
    {
        public void Configure(EntityTypeBuilder<PersonalDetailsV1> builder)
        {
	        builder.ToTable("KYCUserPersonalDetails");

			builder.HasKey(e => e.Id);

	        // Map to a custom column name
			builder.Property(e => e.Id).HasColumnName("PersonalDetailsId");

	        builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
	        builder.Property(e => e.UserId)
		            .HasColumnName("AspNetUserId")
		            .HasMaxLength(128)
		            .IsRequired();

	        // Unlike the KYC info mapping, the user side here has a PersonalDetails collection, so
	        // a user's details can be loaded from the User entity.
	        builder.HasOne<User>()
		            .WithMany(u => u.PersonalDetails)
		            .HasForeignKey(e => e.UserId);

	        // Specify the maximum size constraints for string properties  
	        builder.Property(e => e.IpAddress)
		            .IsRequired();

			builder.Property(e => e.UserAgent)
					.IsRequired();
			builder.Property(e => e.Fingerprint)
					.IsRequired();

			builder.Property(e => e.Title)
		            .IsRequired();

			builder.Property(e => e.Nationality)
			        .IsRequired();

			builder.Property(e => e.Residency)
					.IsRequired();

	        // Only the length is limited here; whether these numbers may be null follows their
	        // property types.
	        builder.Property(e => e.PassportNumber)
		            .HasMaxLength(128);

			builder.Property(e => e.NationalInsuranceNumber)
					.HasMaxLength(128);

			builder.Property(e => e.NationalNumber)
					.HasMaxLength(128);

			builder.Property(e => e.DrivingLicenceNumber)
					.HasMaxLength(128);
		}
    }
}
