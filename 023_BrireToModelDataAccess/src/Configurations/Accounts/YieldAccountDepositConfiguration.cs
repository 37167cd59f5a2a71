using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Accounts;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.DataAccess.Configurations.Accounts
{
    /// <summary>
    /// Maps the smart enums of YieldAccountDeposit, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class YieldAccountDepositConfiguration : IEntityTypeConfiguration<YieldAccountDeposit>
    {
        public void Configure(EntityTypeBuilder<YieldAccountDeposit> builder)
        {
            builder.Property(e => e.Currency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));
        }
    }
}
