/*
 * Maps CybavoWallet to its own table, ties each wallet to a required user, stores its currency as
 * a plain value and gives its fee a fixed-precision decimal column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Cybavo;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Cybavo
{
    internal sealed class CybavoWalletConfiguration : IEntityTypeConfiguration<CybavoWallet>
    {
        public void Configure(EntityTypeBuilder<CybavoWallet> builder)
        {
            builder.ToTable("CybavoWallets");

            builder.HasKey(e => e.Id);

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");

            // UserId is stored as AspNetUserId, at most 128 characters long, and the relationship
            // below requires it to match an existing User.
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .HasMaxLength(128)
                .IsRequired();
            builder.HasOne<User>()
                .WithMany()
                .HasForeignKey(entity => entity.UserId)
                .IsRequired();

            builder.Property(entity => entity.Currency)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => Currency.FromValue(dbValue));

            // decimal(30,18) keeps 18 digits after the point and 12 before it, so
            // 0.000000000000000001 is stored exactly.
            builder.Property(e => e.TxFee).HasColumnType("decimal(30,18)");
        }
    }
}
