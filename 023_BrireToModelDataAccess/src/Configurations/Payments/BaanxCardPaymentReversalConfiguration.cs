/*
 * Maps the reversal as a subtype of the card payment, so it inherits that payment's mappings, and
 * stores ReversalType as its string value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cards;

namespace BrireTo.Model.DataAccess.Configurations.Payments
{
    internal sealed class BaanxCardPaymentReversalConfiguration : IEntityTypeConfiguration<BaanxCardPaymentReversal>
    {
        public void Configure(EntityTypeBuilder<BaanxCardPaymentReversal> builder)
		{
			builder.HasBaseType<BaanxCardPayment>();

			// When reading, a stored string that matches no defined ReversalType makes FromValue
			// throw rather than return a default.
			builder.Property(x => x.ReversalType)
					.HasConversion(
						clrValue => clrValue.Value, // Convert to a supported database type
						dbValue => Ardalis.SmartEnum.SmartEnum<ReversalType, string>.FromValue(dbValue)
					)
					.HasMaxLength(64);
		}
	}
}
