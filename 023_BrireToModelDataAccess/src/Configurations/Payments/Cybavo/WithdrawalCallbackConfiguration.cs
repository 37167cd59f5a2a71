/*
 * Adds WithdrawalCallback to the CybavoCallbacks hierarchy with one extra OrderId column, capped
 * at 128 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cybavo;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Cybavo
{
    internal sealed class WithdrawalCallbackConfiguration : IEntityTypeConfiguration<WithdrawalCallback>
    {
        public void Configure(EntityTypeBuilder<WithdrawalCallback> builder)
        {
            builder.HasBaseType<CybavoCallback>();

            // Only withdrawal rows use OrderId, and other callback rows in the shared table leave
            // it NULL.
            builder.Property(e => e.OrderId).HasMaxLength(128);
        }
    }
}
