/*
 * Maps ModulrInboundPayment onto the ModulrInboundPayments table and converts each
 * enumeration-like property to its Value for storage. The payment type and default currency are
 * mandatory, while the payer identifier type, return reason and compliance status may be absent.
 */
using JetBrains.Annotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Banks.Modulr.Payments;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    [UsedImplicitly]
    internal class ModulrInboundPaymentConfiguration : IEntityTypeConfiguration<ModulrInboundPayment>
    {
        /// <inheritdoc />
        public void Configure(EntityTypeBuilder<ModulrInboundPayment> builder)
        {
            builder.ToTable("ModulrInboundPayments");

            // With ModulrPaymentId as the key, each payment id can appear only once in this table.
            builder.HasKey(e => e.ModulrPaymentId);

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
            builder.Property(e => e.UserId).HasColumnName("AspNetUserId");

            // Stored as its Value and rebuilt with Currency.FromValue, the same way as the account
            // mapping's Currency column.
            builder.Property(e => e.DefaultCurrency)
                .HasConversion(x => x.Value, x => Currency.FromValue(x))
                .IsRequired();

            builder.Property(e => e.PaymentType)
                .HasConversion(x => x.Value, x => ModulrPaymentType.FromValue(x))
                .IsRequired();

            // For the three optional conversions below, a null property is stored as a null
            // column, because EF Core does not pass nulls to value converters.
            builder.Property(e => e.PayerIdentifierType)
                .HasConversion(x => x.Value, x => ModulrAccountIdentifierType.FromValue(x))
                .IsRequired(false);

            builder.Property(e => e.ReturnReason)
                .HasConversion(x => x.Value, x => ModulrPaymentReturnReason.FromValue(x))
                .IsRequired(false);

            builder.Property(e => e.ComplianceStatus)
                .HasConversion(x => x.Value, x => ModulrPaymentComplianceStatus.FromValue(x))
                .IsRequired(false);
        }
    }
}
