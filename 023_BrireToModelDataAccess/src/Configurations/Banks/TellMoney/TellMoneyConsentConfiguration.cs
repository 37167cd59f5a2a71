/*
 * Maps the TellMoneyConsent entity to the TellMoneyConsents table, renames its key and user
 * columns, and stores both timestamps as SQL Server datetime2.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.TellMoney;

namespace BrireTo.Model.DataAccess.Configurations.Banks.TellMoney;

internal class TellMoneyConsentConfiguration : IEntityTypeConfiguration<TellMoneyConsent>
{
    public void Configure(EntityTypeBuilder<TellMoneyConsent> builder)
    {
        // The table name is the class name plus "s", so renaming the entity class also renames the
        // table.
        builder.ToTable(nameof(TellMoneyConsent) + "s");

        builder.HasKey(e => e.Id);
        builder.Property(e => e.Id)
            .HasColumnName("Consent" + nameof(TellMoneyConsent.Id));

        builder.Property(e => e.CreatedAt)
            .HasColumnType("datetime2");
        builder.Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder.Property(e => e.UserId)
            .HasColumnName("AspNetUserId");
    }
}
