/*
 * Maps ModulrScanPaymentContact under ModulrPaymentContact and stores its sort code and account
 * number in Bank-prefixed columns of the shared contacts table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Contacts;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Contacts
{
    class ModulrScanPaymentContactConfiguration : IEntityTypeConfiguration<ModulrScanPaymentContact>
    {
        public void Configure(EntityTypeBuilder<ModulrScanPaymentContact> builder)
        {
            builder.HasBaseType<ModulrPaymentContact>();
            
            // The column names differ from the property names, so SortCode is read from and
            // written to "BankSortCode".
            builder.Property(e => e.SortCode)
                .HasColumnName("BankSortCode");
            
            builder.Property(e => e.AccountNumber)
                .HasColumnName("BankAccountNumber");
        }
    }
}
