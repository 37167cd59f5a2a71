/*
 * Maps StylopayTransfer to the StylopayTransfers table. It sets the key and timestamps, two
 * foreign keys, required identifier columns of up to 128 characters, and money amounts at a fixed
 * decimal precision. Currency, payment type and status objects are stored through converters as
 * their Value. Each fee and converted amount has its own currency column. Only Currency is marked
 * required; the other converted columns take their nullability from the entity's property types.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cards.Stylopay;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Cards.Stylopay;

internal sealed class StylopayTransferConfiguration : IEntityTypeConfiguration<StylopayTransfer>
{
    public void Configure(EntityTypeBuilder<StylopayTransfer> builder)
    {
        builder.ToTable(nameof(StylopayTransfer) + "s");

        builder.Property(e => e.Id)
            .HasColumnName(nameof(StylopayTransfer.Id));

        builder.HasKey(e => e.Id);

        builder.Property(e => e.CreatedAt)
            .HasColumnType("datetime2");
        builder.Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        // UserId is NOT NULL, limited to 128 characters and stored as AspNetUserId. It is also the
        // foreign key to User configured next.
        builder.Property(e => e.UserId)
            .HasColumnName("AspNetUserId")
            .HasMaxLength(128)
            .IsRequired(required: true);

        // HasOne<User>() without a navigation and WithMany() without a collection create the
        // relationship only at the database level. The result is a foreign key constraint from
        // AspNetUserId, with no properties on either entity.
        builder.HasOne<User>().WithMany().HasForeignKey(e => e.UserId);

        // Unlike UserId, this link has a navigation property, Account, so queries can Include the
        // omUser row reached through AccountId.
        builder.HasOne<omUser>(e => e.Account).WithMany().HasForeignKey(e => e.AccountId);

        builder.Property(e => e.OrderId)
            .HasMaxLength(128)
            .IsRequired(required: true);
        builder.Property(e => e.StylopayUserId)
            .HasMaxLength(128)
            .IsRequired(required: true);
        builder.Property(e => e.StylopayAccountId)
            .HasMaxLength(128)
            .IsRequired(required: true);
        builder.Property(e => e.StylopayUserToAdminContactId)
            .HasMaxLength(128)
            .IsRequired(required: true);

        // decimal(30,18) keeps 18 digits after the decimal point and 12 before it. A value such as
        // 0.000000000000000001 is stored exactly, while any value of 10^12 or more overflows the
        // column.
        builder.Property(e => e.Amount)
            .HasColumnType("decimal(30,18)");
        // Stored as the Currency object's Value in a column of at most 3 characters; FromValue
        // rebuilds the object when the row is read.
        builder.Property(e => e.Currency)
            .HasMaxLength(3)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => Currency.FromValue(dbValue))
            .IsRequired(required: true);
        builder.Property(e => e.ConvertedAmount)
            .HasColumnType("decimal(30,18)");
        builder.Property(e => e.ConvertedCurrency)
            .HasMaxLength(3)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => Currency.FromValue(dbValue));
        builder.Property(e => e.ConversionFeeCurrency)
            .HasMaxLength(3)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => Currency.FromValue(dbValue));
        builder.Property(e => e.ConversionFee)
            .HasColumnType("decimal(30,18)");
        builder.Property(e => e.InclusiveFeeCurrency)
            .HasMaxLength(3)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => Currency.FromValue(dbValue));
        builder.Property(e => e.InclusiveFee)
            .HasColumnType("decimal(30,18)");
        builder.Property(e => e.MarkupFeeCurrency)
            .HasMaxLength(3)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => Currency.FromValue(dbValue));
        builder.Property(e => e.MarkupFee)
            .HasColumnType("decimal(30,18)");

        builder.Property(e => e.CardBalanceBefore)
            .HasColumnType("decimal(30,18)");
        builder.Property(e => e.CardBalanceAfter)
            .HasColumnType("decimal(30,18)");

        builder.Property(e => e.AdminAccountBalanceBefore)
            .HasColumnType("decimal(30,18)");

        // Payment type and status use 64-character columns instead of 3, each with its own
        // FromValue lookup, and neither is marked required.
        builder.Property(e => e.PaymentType)
            .HasMaxLength(64)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => StylopayPaymentType.FromValue(dbValue));
        builder.Property(e => e.Status)
            .HasMaxLength(64)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => StylopayTransferStatus.FromValue(dbValue));
    }
}
