/*
 * Registers internal transfer payments as a derived type of Payment, so they use the base payment
 * mapping and add only a ReferenceId column of up to 64 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.InternalTransfer;

namespace BrireTo.Model.DataAccess.Configurations.Payments
{
    internal class InternalTransferPaymentConfiguration
        : IEntityTypeConfiguration<InternalTransferPayment>
    {
        public void Configure(EntityTypeBuilder<InternalTransferPayment> builder)
        {
            builder.HasBaseType<Entities.Payments.Payment>();
            
            builder.Property(e => e.ReferenceId)
                .HasColumnName("ReferenceId")
                .HasMaxLength(64);
        }
    }
}
