/*
 * Maps ModulrPaymentContact as an intermediate PaymentContact subtype that stores its beneficiary
 * and account fields under shorter column names, and ModulrIbanPaymentContact and
 * ModulrScanPaymentContact build on it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class ModulrPaymentContactConfiguration : IEntityTypeConfiguration<ModulrPaymentContact>
    {
        public void Configure(EntityTypeBuilder<ModulrPaymentContact> builder)
        {
            builder.HasBaseType<PaymentContact>();

            // The two identifiers take a Bank prefix, so ModulrAccountId becomes
            // "BankModulrAccountId".
            builder.Property(e => e.ModulrBeneficiaryId)
                .HasColumnName("BankModulrBeneficiaryId");
            builder.Property(e => e.ModulrAccountId)
                .HasColumnName("BankModulrAccountId");
            // The Beneficiary prefix is dropped in the database, so BeneficiaryCity is stored as
            // "City"; renaming these columns changes the shared contacts table.
            builder.Property(e => e.BeneficiaryCountry)
                .HasColumnName("Country");
            builder.Property(e => e.BeneficiaryAddressLine1)
                .HasColumnName("AddressLine1");
            builder.Property(e => e.BeneficiaryAddressLine2)
                .HasColumnName("AddressLine2");
            builder.Property(e => e.BeneficiaryCity)
                .HasColumnName("City");
            builder.Property(e => e.BeneficiaryPostCode)
                .HasColumnName("PostCode");
        }
    }
}
