/*
 * Sets up the root of the payment contact hierarchy, which every subtype inherits: its table, key,
 * user column, currency conversion and optional link to usage records.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class PaymentContactConfiguration : IEntityTypeConfiguration<PaymentContact>
    {
        public void Configure(EntityTypeBuilder<PaymentContact> builder)
        {
            builder.ToTable("PaymentContacts");

            builder.Property(e => e.Id)
                .HasColumnName("PaymentContactId");
            builder.HasKey(e => e.Id);

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2").IsRequired();
            
            // IsRequired(false) lets a contact exist without a linked user, so AspNetUserId
            // accepts NULL.
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .IsRequired(false);

            // Currency is saved as its Value, at most three characters, and is rebuilt with
            // Currency.FromValue when it is read.
            builder.Property(e => e.Currency)
                .HasMaxLength(3)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => Currency.FromValue(dbValue));

            // Usage rows refer to the contact through PaymentContactId but have no navigation back
            // to it, and that key is optional.
            builder.HasMany(e => e.Usage)
                .WithOne()
                .HasForeignKey(e => e.PaymentContactId)
                .IsRequired(false);
        }
    }
}
