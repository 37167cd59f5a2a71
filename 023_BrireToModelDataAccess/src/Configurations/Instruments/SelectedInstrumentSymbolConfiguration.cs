/*
 * Maps SelectedInstrumentSymbol to the SelectedInstrumentSymbols table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Instruments.Filter;

namespace BrireTo.Model.DataAccess.Configurations.Instruments
{
    internal sealed class SelectedInstrumentSymbolConfiguration : IEntityTypeConfiguration<SelectedInstrumentSymbol>
    {
        public void Configure(EntityTypeBuilder<SelectedInstrumentSymbol> builder)
        {
            builder.ToTable("SelectedInstrumentSymbols");
            // The composite key of Type and Symbol lets a symbol appear once per type. Type is
            // also the foreign key to SelectedInstrumentType.
            builder.HasKey(e => new { e.Type, e.Symbol });
            builder.Property(e => e.Type)
                .HasMaxLength(128);
            builder.Property(e => e.Symbol)
                .HasMaxLength(128);
        }
    }
}
