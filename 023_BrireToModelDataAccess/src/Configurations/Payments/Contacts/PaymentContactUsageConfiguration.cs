/*
 * Maps PaymentContactUsage to the PaymentContactsUsage table, keyed by PaymentContactUsageId, and
 * records when a contact was used and in which currency. UsedAt is required, while the user column
 * may be empty. No User relationship is configured here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    internal class PaymentContactUsageConfiguration : IEntityTypeConfiguration<PaymentContactUsage>
    {
        public void Configure(EntityTypeBuilder<PaymentContactUsage> builder)
        {
            builder.ToTable("PaymentContactsUsage");
            builder.Property(e => e.Id)
                .HasColumnName("PaymentContactUsageId");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.UsedAt)
                .HasColumnType("datetime2")
                .IsRequired();
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .IsRequired(false);
            // Currency is stored as its Value in a column of at most three characters and rebuilt
            // with Currency.FromValue when read. Each Value written must therefore fit in three
            // characters.
            builder.Property(e => e.Currency)
                .HasConversion(
                    clrValue => clrValue.Value,
                    dbValue => Currency.FromValue(dbValue))
                .HasMaxLength(3);
        }
    }
}
