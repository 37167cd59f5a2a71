/*
 * Maps SelectedInstrumentType to the SelectedInstrumentTypes table, keyed by its Type string, and
 * links it to its Symbols collection.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Instruments.Filter;

namespace BrireTo.Model.DataAccess.Configurations.Instruments
{
    internal sealed class SelectedInstrumentTypeConfiguration : IEntityTypeConfiguration<SelectedInstrumentType>
    {
        public void Configure(EntityTypeBuilder<SelectedInstrumentType> builder)
        {
            builder.ToTable("SelectedInstrumentTypes");
            builder.HasKey(e => e.Type);
            builder.Property(e => e.Type)
                .HasMaxLength(128);
            // Each symbol's Type column points back here and is required, so a symbol cannot exist
            // without its type. WithOne() names no inverse navigation. Both Type columns use the
            // same 128-character limit.
            builder.HasMany(e => e.Symbols)
                .WithOne()
                .HasForeignKey(e => e.Type)
                .IsRequired();
        }
    }
}
