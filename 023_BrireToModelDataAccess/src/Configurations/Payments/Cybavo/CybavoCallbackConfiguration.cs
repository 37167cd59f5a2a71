/*
 * Maps the base callback type to the CybavoCallbacks table, with a database-generated key, a
 * required payload and a required link to a wallet.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Cybavo;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Cybavo
{
    internal sealed class CybavoCallbackConfiguration : IEntityTypeConfiguration<CybavoCallback>
    {
        public void Configure(EntityTypeBuilder<CybavoCallback> builder)
        {
            builder.ToTable("CybavoCallbacks");

            builder.HasKey(e => e.Id);
            // The identity column lets SQL Server assign Id on insert.
            builder.Property(e => e.Id).UseIdentityColumn();

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");

            // No navigation exists on either side; WalletId alone ties a callback to a
            // CybavoWallet row, and it must be set.
            builder.HasOne<CybavoWallet>()
                .WithMany()
                .HasForeignKey(entity => entity.WalletId)
                .IsRequired();

            builder.Property(entity => entity.Payload)
                .IsRequired();
        }
    }
}
