/*
 * Registers converters for Statement's type, delivery method and status. Each is saved as the
 * smart enum's Value and loaded through that type's FromValue when EF Core calls Configure during
 * model building.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Statements;

namespace BrireTo.Model.DataAccess.Configurations.Statements
{
    /// <summary>
    /// Maps the smart enums of Statement, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class StatementConfiguration : IEntityTypeConfiguration<Statement>
    {
        public void Configure(EntityTypeBuilder<Statement> builder)
        {
            // The read lambda must return the property's own type, so each property pairs with its
            // own enum's FromValue.
            builder.Property(e => e.Type)
                .HasConversion(clrValue => clrValue.Value, dbValue => StatementType.FromValue(dbValue));

            builder.Property(e => e.DeliveryMethod)
                .HasConversion(clrValue => clrValue.Value, dbValue => StatementDeliveryMethod.FromValue(dbValue));

            builder.Property(e => e.Status)
                .HasConversion(clrValue => clrValue.Value, dbValue => StatementStatus.FromValue(dbValue));
        }
    }
}
