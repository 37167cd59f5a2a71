/*
 * Registers PayPal payments as a derived type of Payment, adding a 64-character ReferenceId and
 * the order request JSON columns to the base payment mapping.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.PayPal;

namespace BrireTo.Model.DataAccess.Configurations.Payments;

internal sealed class PayPalPaymentConfiguration
        : IEntityTypeConfiguration<PayPalPayment>
{
    public void Configure(EntityTypeBuilder<PayPalPayment> builder)
    {
        builder.HasBaseType<Entities.Payments.Payment>();
        
        builder.Property(e => e.ReferenceId)
            .HasColumnName("ReferenceId")
            .HasMaxLength(64);

        builder.Property(e => e.OrderCreateRequestJson)
            .HasColumnName("OrderCreateRequestJson");
        
        // The capture request column is nullable, so a row can be saved before any capture request
        // is stored.
        builder.Property(e => e.OrderCaptureRequestJson)
            .IsRequired(false);
    }
}
