/*
 * Registers Stylopay card payments as a derived type of Payment, adding only a ReferenceId column
 * named and sized like the other derived payment types.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cards.Stylopay;

namespace BrireTo.Model.DataAccess.Configurations.Payments;

internal sealed class StylopayPaymentConfiguartion : IEntityTypeConfiguration<StylopayPayment>
{
    public void Configure(EntityTypeBuilder<StylopayPayment> builder)
    {
        builder.HasBaseType<Entities.Payments.Payment>();

        builder.Property(e => e.ReferenceId)
            .HasColumnName("ReferenceId")
            .HasMaxLength(64);
    }
}
