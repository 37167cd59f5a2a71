/*
 * Sets Transfer's primary key, then gives each of seven smart enum properties a converter. A
 * property is saved as its Value and loaded back as the matching instance from FromValue.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Transfers;

namespace BrireTo.Model.DataAccess.Configurations.Transfers
{
    /// <summary>
    /// Keys transfers by their order id and maps their smart enums, which EF Core's conventions
    /// cannot map, to their values.
    /// </summary>
    internal sealed class TransferConfiguration : IEntityTypeConfiguration<Transfer>
    {
        public void Configure(EntityTypeBuilder<Transfer> builder)
        {
            // The order id is the transfer's key.
            builder.HasKey(e => e.OrderId);

            // Six currency properties share Currency.FromValue, so every currency column holds the
            // same kind of value, and each can still name a different currency on one transfer.
            builder.Property(e => e.Currency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.DefaultCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.ConvertedCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.ConversionFeeCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.InclusiveFeeCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.MarkupFeeCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            // OptionalStatus follows the same pattern through TransferOptionalStatus.FromValue.
            builder.Property(e => e.OptionalStatus)
                .HasConversion(clrValue => clrValue.Value, dbValue => TransferOptionalStatus.FromValue(dbValue));
        }
    }
}
