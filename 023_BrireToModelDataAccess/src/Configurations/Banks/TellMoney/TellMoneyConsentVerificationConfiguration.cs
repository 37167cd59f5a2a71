/*
 * Declares TellMoneyConsentVerification as a derived type of OneTimePassword, so EF Core maps it
 * within that entity's inheritance hierarchy instead of as its own root.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.TellMoney;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Banks.TellMoney;

internal sealed class TellMoneyConsentVerificationConfiguration : IEntityTypeConfiguration<TellMoneyConsentVerification>
{
    public void Configure(EntityTypeBuilder<TellMoneyConsentVerification> builder)
    {
        builder.HasBaseType<OneTimePassword>();
    }
}
