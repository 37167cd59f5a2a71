/*
 * Maps the Modulr user entity to the ModulrUsers table and sets up two relationships: a one-to-one
 * link to the application user through UserId and a one-to-many link to its accounts. Timestamps
 * use datetime2, and Type, LegalEntity, Status and VerificationStatus are stored as their Value
 * and rebuilt with FromValue.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Users;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr;

internal class ModulrUserConfiguration : IEntityTypeConfiguration<ModulrUser>
{
    public void Configure(EntityTypeBuilder<ModulrUser> builder)
    {
        builder.ToTable("ModulrUsers");
        builder.HasKey(e => e.ModulrUserId);

        builder
            .Property(e => e.CreatedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.UserId)
            .HasColumnName("AspNetUserId");

        // ModulrUser holds the foreign key, so it is the dependent side; EF Core gives a
        // one-to-one foreign key a unique index, so one user maps to at most one Modulr user row.
        builder
            .HasOne(mu => mu.User)
            .WithOne(u => u.ModulrUser)
            .HasForeignKey<ModulrUser>(mu => mu.UserId);

        builder
            .Property(e => e.Type)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserType.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.LegalEntity)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserLegalEntity.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.Status)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserStatus.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.VerificationStatus)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserVerificationStatus.FromValue(dbValue))
            .IsRequired();

        // Accounts have no navigation back, hence the empty WithOne(); each account's ModulrUserId
        // must be set, and EF Core's default for a required relationship cascades deletes from the
        // user to its accounts.
        builder
            .HasMany(e => e.Accounts)
            .WithOne()
            .HasForeignKey(e => e.ModulrUserId)
            .IsRequired();
    }
}
