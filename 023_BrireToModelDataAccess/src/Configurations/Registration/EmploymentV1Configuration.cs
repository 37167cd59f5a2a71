/*
 * Gives EF Core a converter pair for each of EmploymentV1's three employment properties. The
 * columns hold each smart enum's Value, and loading rebuilds the instance through FromValue.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    /// <summary>
    /// Maps the smart enums of EmploymentV1, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class EmploymentV1Configuration : IEntityTypeConfiguration<EmploymentV1>
    {
        public void Configure(EntityTypeBuilder<EmploymentV1> builder)
        {
            // A property can only use its own type's FromValue, because the read lambda must
            // return the property's type.
            builder.Property(e => e.EmploymentStatus)
                .HasConversion(clrValue => clrValue.Value, dbValue => EmploymentStatus.FromValue(dbValue));

            builder.Property(e => e.EmploymentSector)
                .HasConversion(clrValue => clrValue.Value, dbValue => EmploymentSector.FromValue(dbValue));

            builder.Property(e => e.EmploymentPosition)
                .HasConversion(clrValue => clrValue.Value, dbValue => EmploymentPosition.FromValue(dbValue));
        }
    }
}
