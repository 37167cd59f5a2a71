/*
 * Maps MonitoredTransaction to the TxnMonitoring table with a database-generated key, two
 * datetime2 timestamps, links to User and omUser rows, and four value-object properties. Each
 * value object is saved as its Value and rebuilt with the matching FromValue. All four of them are
 * required, so a row cannot be stored without source, direction, review status and review answer.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Monitoring;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Monitoring
{
    internal sealed class MonitoredTransactionConfiguration : IEntityTypeConfiguration<MonitoredTransaction>
    {
        public void Configure(EntityTypeBuilder<MonitoredTransaction> builder)
        {
            builder.ToTable("TxnMonitoring");

            builder.HasKey(e => e.Id);
            builder.Property(e => e.Id).UseIdentityColumn();

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
            builder.Property(e => e.ModifiedAt).HasColumnType("datetime2");

            // UserId is the required AspNetUserId string, at most 128 characters long, and the
            // relationship below makes it a foreign key to User.
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .HasMaxLength(128)
                .IsRequired();
            builder.HasOne<User>()
                .WithMany()
                .HasForeignKey(e => e.UserId);

            // nameof(omUser) + "Id" yields the column name "omUserId", which also serves as the
            // foreign key to omUser.
            builder.Property(e => e.AccountId)
                .HasColumnName(nameof(omUser) + "Id");
            builder.HasOne<omUser>()
                .WithMany()
                .HasForeignKey(e => e.AccountId);

            // Source is written as clrValue.Value and read back through
            // TransactionSource.FromValue, and the next three properties follow the same pattern.
            builder.Property(e => e.Source)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => TransactionSource.FromValue(dbValue))
                .IsRequired();
            builder.Property(e => e.Direction)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => TransactionDirection.FromValue(dbValue))
                .IsRequired();
            builder.Property(e => e.ReviewStatus)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => ReviewStatus.FromValue(dbValue))
                .IsRequired();
            builder.Property(e => e.ReviewAnswer)
                .HasConversion(clrValue => clrValue.Value,
                    dbValue => ReviewAnswer.FromValue(dbValue))
                .IsRequired();
        }
    }
}
