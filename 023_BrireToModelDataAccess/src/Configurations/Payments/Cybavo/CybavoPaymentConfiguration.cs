/*
 * Maps CybavoPayment as a Payment subtype and fixes the column name and a 64-character limit for
 * its reference identifier.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Cybavo;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Cybavo
{
    internal sealed class CybavoPaymentConfiguration : IEntityTypeConfiguration<CybavoPayment>
    {
        public void Configure(EntityTypeBuilder<CybavoPayment> builder)
        {
            builder.HasBaseType<Payment>();

            // A ReferenceId longer than 64 characters does not fit this column, so values must
            // stay within that length.
            builder.Property(e => e.ReferenceId)
                .HasColumnName(nameof(CybavoPayment.ReferenceId))
                .HasMaxLength(64);
        }
    }
}
