using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Settings.TermsAndConditions;

namespace BrireTo.Model.DataAccess.Configurations.Settings
{
    /// <summary>
    /// Maps the smart enums of TermsAndConditions, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class TermsAndConditionsConfiguration : IEntityTypeConfiguration<TermsAndConditions>
    {
        public void Configure(EntityTypeBuilder<TermsAndConditions> builder)
        {
            builder.Property(e => e.Area)
                .HasConversion(clrValue => clrValue.Value, dbValue => TermsAndConditionsArea.FromValue(dbValue));
        }
    }
}
