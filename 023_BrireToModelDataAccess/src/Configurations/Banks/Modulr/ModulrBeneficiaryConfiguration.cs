/*
 * Maps ModulrBeneficiary onto the ModulrBeneficiaries table, keyed by ModulrBeneficiaryId, with
 * its identifier and bank-code types stored through value conversions.
 */
using JetBrains.Annotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Banks.Modulr.Beneficiaries;
using BrireTo.Model.Entities.Banks.Modulr.Payments;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    [UsedImplicitly]
    internal class ModulrBeneficiaryConfiguration : IEntityTypeConfiguration<ModulrBeneficiary>
    {
        /// <inheritdoc />
        public void Configure(EntityTypeBuilder<ModulrBeneficiary> builder)
        {
            builder.ToTable("ModulrBeneficiaries");

            builder.HasKey(e => e.ModulrBeneficiaryId);

            // Unlike in the account mapping, CreatedAt here is both typed datetime2 and required.
            builder.Property(e => e.CreatedAt).HasColumnType("datetime2").IsRequired();

            builder.Property(e => e.UserId).HasColumnName("AspNetUserId");

            // Uses the same Value/FromValue conversion as the account's Type and the inbound
            // payment's PayerIdentifierType.
            builder.Property(e => e.Type)
                .HasConversion(x => x.Value, x => ModulrAccountIdentifierType.FromValue(x))
                .IsRequired();

            // There is no IsRequired call, so whether this column is nullable follows the
            // property's own type.
            builder.Property(e => e.BankCodeType)
                .HasConversion(x => x.Value, x => ModulrBankCodeType.FromValue(x));
        }
    }
}
