/*
 * Registers a value converter for each of four EducationV1 properties when EF Core builds the
 * model. On save, the first lambda stores the smart enum's Value; on load, the second passes the
 * stored value to that enum's FromValue to get the instance back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    /// <summary>
    /// Maps the smart enums of EducationV1, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class EducationV1Configuration : IEntityTypeConfiguration<EducationV1>
    {
        public void Configure(EntityTypeBuilder<EducationV1> builder)
        {
            // The two lambdas must invert each other, or a value saved by one would not load back
            // as the same instance.
            builder.Property(e => e.EducationAndExperienceRelevant)
                .HasConversion(clrValue => clrValue.Value, dbValue => EducationAndExperienceRelevant.FromValue(dbValue));

            builder.Property(e => e.Leverage)
                .HasConversion(clrValue => clrValue.Value, dbValue => EducationLeverage.FromValue(dbValue));

            builder.Property(e => e.FXProduct)
                .HasConversion(clrValue => clrValue.Value, dbValue => EducationFXProduct.FromValue(dbValue));

            builder.Property(e => e.CFDProduct)
                .HasConversion(clrValue => clrValue.Value, dbValue => EducationCFDProduct.FromValue(dbValue));
        }
    }
}
