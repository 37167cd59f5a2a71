/*
 * Registers the card payment as a derived type of Payment for EF Core, limiting its reference to
 * 64 characters and giving the reference an explicit column name.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cards;

namespace BrireTo.Model.DataAccess.Configurations.Payments
{
    internal sealed class BaanxCardPaymentConfiguration : IEntityTypeConfiguration<BaanxCardPayment>
    {
        public void Configure(EntityTypeBuilder<BaanxCardPayment> builder)
        {
	        builder.HasBaseType<Entities.Payments.Payment>();

			builder.Property(e => e.ReferenceId)
					.HasMaxLength(64)
					.HasColumnName(nameof(BaanxCardPayment.ReferenceId));

			// The payload is stored in a column whose name differs from the property name.
			builder.Property(e => e.PayloadJson)
					.HasColumnName("OrderCreateRequestJson");
		}
    }
}
