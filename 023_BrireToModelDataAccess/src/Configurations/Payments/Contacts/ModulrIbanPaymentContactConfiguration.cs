/*
 * Maps ModulrIbanPaymentContact one level below ModulrPaymentContact, so it inherits the columns
 * of both ancestors and names its own two columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class ModulrIbanPaymentContactConfiguration : IEntityTypeConfiguration<ModulrIbanPaymentContact>
    {
        public void Configure(EntityTypeBuilder<ModulrIbanPaymentContact> builder)
        {
            builder.HasBaseType<ModulrPaymentContact>();

            // Iban and Bic are stored as "BankIBAN" and "BankBIC", following the Bank prefix the
            // other bank subtypes use.
            builder.Property(e => e.Iban)
                .HasColumnName("BankIBAN");
            builder.Property(e => e.Bic)
                .HasColumnName("BankBIC");
        }
    }
}
