/*
 * Maps the outbound payment entity to the ModulrOutboundPayments table for Entity Framework Core,
 * which calls Configure while it builds the model. Timestamps are set to datetime2 and the user id
 * column is renamed. Each status-like property is stored as its underlying Value and rebuilt with
 * FromValue when read.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Payments;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr;

internal class ModulrOutboundPaymentConfiguration : IEntityTypeConfiguration<ModulrOutboundPayment>
{
    public void Configure(EntityTypeBuilder<ModulrOutboundPayment> builder)
    {
        builder.ToTable("ModulrOutboundPayments");
        // ModulrPaymentId, not an Id property, is the primary key, so each stored payment needs a
        // distinct value for it.
        builder.HasKey(e => e.ModulrPaymentId);

        builder
            .Property(e => e.CreatedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.UserId)
            .HasColumnName("AspNetUserId");

        // Currency comes from the shared payments namespace, reached relatively through
        // BrireTo.Model, not from the Modulr types; IsRequired makes its column non-nullable.
        builder
            .Property(e => e.DefaultCurrency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Entities.Payments.Currency.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.DestinationType)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrPaymentDestinationType.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.Status)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrPaymentStatus.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.ApprovalStatus)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrPaymentApprovalStatus.FromValue(dbValue))
            .IsRequired();

        // This is the only optional conversion here: the column allows null, and EF Core does not
        // pass null to the converter, so a missing compliance status stays null instead of going
        // through FromValue.
        builder
            .Property(e => e.ComplianceStatus)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrPaymentComplianceStatus.FromValue(dbValue))
            .IsRequired(false);
    }
}
