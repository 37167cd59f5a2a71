/*
 * Maps ActionToConfirm to the Actions table, renaming its key to ActionId and its user column to
 * AspNetUserId, and requiring a JSON payload. WithdrawFromWallet is configured as a subtype of
 * this entity.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Confirmation;

namespace BrireTo.Model.DataAccess.Configurations.Confirmation
{
    internal sealed class ActionToConfirmConfiguration : IEntityTypeConfiguration<ActionToConfirm>
    {
        public void Configure(EntityTypeBuilder<ActionToConfirm> builder)
        {
            builder.ToTable("Actions");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.Id)
                .HasColumnName("ActionId");
            builder.Property(e => e.CreatedAt)
                .HasColumnType("datetime2");
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId");
            // Status is written as its Value and turned back into an ActionStatus with FromValue,
            // so every stored value must be one that FromValue accepts.
            builder.Property(entity => entity.Status)
                .HasConversion(
                    clrValue => clrValue.Value,
                    dbValue => ActionStatus.FromValue(dbValue));
            builder.Property(entity => entity.PayloadJson)
                .IsRequired();
        }
    }
}
