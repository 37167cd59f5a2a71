using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    /// <summary>
    /// Trading experience answers, stored in KYCTradingExperiences and linked to the user only by
    /// foreign key.
    /// </summary>
    internal sealed class TradingExperienceV1Configuration : IEntityTypeConfiguration<TradingExperienceV1>
    {
        public void Configure(EntityTypeBuilder<TradingExperienceV1> builder)
        {
			builder.ToTable("KYCTradingExperiences");

			builder.HasKey(e => e.Id);

			// Map to a custom column name
			builder.Property(e => e.Id).HasColumnName("ExperienceId");
			builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
			builder.Property(e => e.UserId)
					.HasColumnName("AspNetUserId")
					.HasMaxLength(128)
					.IsRequired();

			builder.HasOne<User>()
					.WithMany()
					.HasForeignKey(e => e.UserId);

			// Specify the maximum size constraints for string properties  
			builder.Property(e => e.IpAddress)
					.IsRequired();

			builder.Property(e => e.UserAgent)
					.IsRequired();
			// Each answer below is saved as its SmartEnum's string Value; renaming a Value breaks
			// the reading of rows already stored, because FromValue throws on unknown strings.
			builder.Property(e => e.Fingerprint)
					.IsRequired();
			// Configure enumeration properties
			builder.Property(entity => entity.CashProducts)
					.HasConversion(
						clrValue => clrValue.Value, // Convert to a supported database type  
						dbValue => Ardalis.SmartEnum.SmartEnum<TradingExperienceCashProducts, string>.FromValue(dbValue)
					);

			// String values are compared exactly, so stored text must match the defined Value,
			// including case.
			builder.Property(entity => entity.Derivatives)
				.HasConversion(
					clrValue => clrValue.Value, // Convert to a supported database type  
					dbValue => Ardalis.SmartEnum.SmartEnum<TradingExperienceDerivatives, string>.FromValue(dbValue)
				);

			builder.Property(entity => entity.LeveragedProducts)
				.HasConversion(
					clrValue => clrValue.Value, // Convert to a supported database type  
					dbValue => Ardalis.SmartEnum.SmartEnum<TradingExperienceLeveragedProducts, string>.FromValue(dbValue)
				);

			builder.Property(entity => entity.InvestedCash)
				.HasConversion(
					clrValue => clrValue.Value, // Convert to a supported database type  
					dbValue => Ardalis.SmartEnum.SmartEnum<TradingExperienceInvestedCash, string>.FromValue(dbValue)
				);

			builder.Property(entity => entity.LeverageUsed)
				.HasConversion(
					clrValue => clrValue.Value, // Convert to a supported database type  
					dbValue => Ardalis.SmartEnum.SmartEnum<TradingExperienceLeverageUsed, string>.FromValue(dbValue)
				);
		}
    }
}
