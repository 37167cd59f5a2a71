/*
 * Registers BaanxCreateEndUserInfo as a derived type of IdentityVerificationCallback, so it is
 * mapped inside that entity's inheritance hierarchy with no table of its own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Cards.Baanx;

internal sealed class BaanxCreateEndUserInfoConfiguration : IEntityTypeConfiguration<BaanxCreateEndUserInfo>
{
    public void Configure(EntityTypeBuilder<BaanxCreateEndUserInfo> builder)
    {
        builder.HasBaseType<IdentityVerificationCallback>();
    }
}
