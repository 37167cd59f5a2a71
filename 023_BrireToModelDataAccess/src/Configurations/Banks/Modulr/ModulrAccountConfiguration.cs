/*
 * Maps ModulrAccount onto the ModulrAccounts table for EF Core, keyed by ModulrAccountId;
 * Configure only declares model rules and touches no data.
 */
using JetBrains.Annotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    [UsedImplicitly]
    internal class ModulrAccountConfiguration : IEntityTypeConfiguration<ModulrAccount>
    {
        /// <inheritdoc />
        public void Configure(EntityTypeBuilder<ModulrAccount> builder)
        {
            builder.ToTable("ModulrAccounts");

            builder.HasKey(e => e.ModulrAccountId);

            // Both timestamps use the SQL Server datetime2 type, which has more fractional-second
            // precision and a wider date range than datetime.
            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
            builder.Property(e => e.ModifiedAt).HasColumnType("datetime2");
            // The property keeps its name in code, but raw SQL must use the AspNetUserId column.
            builder.Property(e => e.UserId).HasColumnName("AspNetUserId");

            // Type, Status and Currency are each stored as their Value and rebuilt through
            // FromValue on read, and all three are non-nullable columns.
            builder.Property(e => e.Type)
                .HasConversion(x => x.Value, x => ModulrAccountIdentifierType.FromValue(x))
                .IsRequired();

            builder.Property(e => e.Status)
                .HasConversion(x => x.Value, x => ModulrAccountStatus.FromValue(x))
                .IsRequired();

            builder.Property(e => e.Currency)
                .HasConversion(x => x.Value, x => Currency.FromValue(x))
                .IsRequired();
        }
    }
}
