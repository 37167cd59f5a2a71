/*
 * Registers WithdrawFromWallet as a derived type of ActionToConfirm, so it inherits that entity's
 * key and column mappings instead of configuring its own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Confirmation;

namespace BrireTo.Model.DataAccess.Configurations.Confirmation
{
    internal sealed class WithdrawFromWalletConfiguration : IEntityTypeConfiguration<WithdrawFromWallet>
    {
        public void Configure(EntityTypeBuilder<WithdrawFromWallet> builder)
        {
            builder.HasBaseType<ActionToConfirm>();
        }
    }
}
