/*
 * Registers InternalPaymentContact as a PaymentContact subtype that adds no mapped columns of its
 * own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class InternalPaymentContactConfiguration : IEntityTypeConfiguration<InternalPaymentContact>
    {
        public void Configure(EntityTypeBuilder<InternalPaymentContact> builder)
        {
            // With no ToTable call, EF Core keeps these rows in the base table and tells them
            // apart by its discriminator column.
            builder.HasBaseType<PaymentContact>();
        }
    }
}
