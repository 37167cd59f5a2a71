/*
 * Maps CryptoPaymentContact as a PaymentContact subtype whose rows are stored in the base type's
 * table, with one extra column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class CryptoPaymentContactConfiguration : IEntityTypeConfiguration<CryptoPaymentContact>
    {
        public void Configure(EntityTypeBuilder<CryptoPaymentContact> builder)
        {
            builder.HasBaseType<PaymentContact>();

            // The name resolves to "CryptoWalletAddress"; the prefix marks this column as
            // belonging to the crypto subtype within the shared table.
            builder.Property(e => e.WalletAddress)
                .HasColumnName("Crypto" + nameof(CryptoPaymentContact.WalletAddress));
        }
    }
}
