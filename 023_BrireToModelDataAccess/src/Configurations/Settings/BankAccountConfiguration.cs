using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Settings.BankAccounts;

namespace BrireTo.Model.DataAccess.Configurations.Settings
{
    /// <summary>
    /// Maps the smart enums of BankAccount, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class BankAccountConfiguration : IEntityTypeConfiguration<BankAccount>
    {
        public void Configure(EntityTypeBuilder<BankAccount> builder)
        {
            builder.Property(e => e.Currency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));
        }
    }
}
