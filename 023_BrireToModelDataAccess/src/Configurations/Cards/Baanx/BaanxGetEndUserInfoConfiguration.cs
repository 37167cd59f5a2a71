/*
 * BaanxGetEndUserInfo follows the same pattern: EF Core treats it as a subtype of
 * IdentityVerificationCallback, so its storage follows that base entity's mapping.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Cards.Baanx;

internal sealed class BaanxGetEndUserInfoConfiguration : IEntityTypeConfiguration<BaanxGetEndUserInfo>
{
    public void Configure(EntityTypeBuilder<BaanxGetEndUserInfo> builder)
    {
        builder.HasBaseType<IdentityVerificationCallback>();
    }
}
