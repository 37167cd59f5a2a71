/*
 * Maps ConfigurationRecord to the ConfigurationRecords table, keyed on Id, requiring a UserId of
 * at most 128 characters, a non-Unicode Key of at most 128 and a Value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class ConfigurationRecordConfiguration : IEntityTypeConfiguration<ConfigurationRecord>
    {
        public void Configure(EntityTypeBuilder<ConfigurationRecord> builder)
        {
            builder.ToTable(nameof(ConfigurationRecord) + "s");

            // Primary Key
            builder.HasKey(e => e.Id);

            builder.Property(e => e.UserId)
                .IsRequired()
                .HasMaxLength(128);

            // For a string Key on SQL Server, IsUnicode(false) gives a single-byte column such as
            // varchar(128) instead of nvarchar(128).
            builder.Property(e => e.Key)
                .IsRequired()
                .HasMaxLength(128)
                .IsUnicode(false);

            // Value is required, but no length limit is set here, unlike UserId and Key.
            builder.Property(e => e.Value)
                .IsRequired();
        }
    }
}
