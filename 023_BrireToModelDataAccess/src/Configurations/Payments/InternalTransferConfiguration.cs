/*
 * Maps internal transfers between two accounts to their own InternalTransfers table, outside the
 * payment hierarchy. Every amount, rate and fee is stored as decimal(30,18). Every currency and
 * the status are saved as their Value and rebuilt with FromValue on read. The source and target
 * accounts are linked by two foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.InternalTransfer;

namespace BrireTo.Model.DataAccess.Configurations.Payments;

internal sealed class InternalTransferConfiguration
    : IEntityTypeConfiguration<InternalTransfer>
{
    public void Configure(EntityTypeBuilder<InternalTransfer> builder)
    {
        builder.ToTable("InternalTransfers");

        // Id keeps its name in code but is stored in the TransferId column, which HasKey makes the
        // primary key.
        builder.Property(e => e.Id)
               .HasColumnName("TransferId");
        builder.HasKey(e => e.Id);

        builder.Property(e => e.CreatedAt)
               .HasColumnType("datetime2");

        builder.Property(e => e.ModifiedAt)
               .HasColumnType("datetime2");
        
        // decimal(30,18) keeps 18 fractional and 12 integer digits, so values must stay below
        // 10^12; 1234.5 is stored as 1234.500000000000000000.
        builder.Property(e => e.Amount)
            .HasColumnType("decimal(30,18)");
        
        // Stored as the currency's Value, at most three characters, and turned back into a
        // Currency through FromValue when read.
        builder.Property(e => e.Currency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();
        
        builder.Property(e => e.AmountInDefaultCurrency)
            .HasColumnType("decimal(30,18)");

        // The rate, converted amount and fees are nullable, so a transfer without conversion or
        // fees can leave them empty, while their currency columns stay required.
        builder.Property(e => e.BaseRate)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);

        builder.Property(e => e.ConvertedAmount)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);

        builder.Property(e => e.ConvertedCurrency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();

        builder.Property(e => e.ConversionFee)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);        

        builder.Property(e => e.ConversionFeeCurrency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();

        builder.Property(e => e.InclusiveFee)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);
        
        builder.Property(e => e.InclusiveFeeCurrency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();

        builder.Property(e => e.MarkupFee)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);
        
        builder.Property(e => e.MarkupFeeCurrency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();
        
        // Status uses the same Value and FromValue conversion as the currencies and is likewise
        // limited to three characters.
        builder.Property(e => e.Status)
            .HasConversion(clrValue => clrValue.Value, dbValue => InternalTransferStatus.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();
        
        // WithMany() with no argument means accounts expose no transfer collection; two
        // relationships are needed because each transfer refers to two different accounts.
        builder.HasOne(e => e.FromAccount)
            .WithMany()
            .HasForeignKey(e => e.FromAccountId);
        
        builder.HasOne(e => e.ToAccount)
            .WithMany()
            .HasForeignKey(e => e.ToAccountId);
    }
}
