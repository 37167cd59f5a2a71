/*
 * Maps ConfigurationGroupRecord to the ConfigurationGroupRecords table, keyed on Id, with a
 * caller-supplied GroupId, a required non-Unicode Key of at most 128 characters and a required
 * Value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class ConfigurationGroupRecordConfiguration : IEntityTypeConfiguration<ConfigurationGroupRecord>
    {
        public void Configure(EntityTypeBuilder<ConfigurationGroupRecord> builder)
        {
            builder.ToTable(nameof(ConfigurationGroupRecord) + "s");

            // Primary Key
            builder.HasKey(e => e.Id);

            // ValueGeneratedNever means EF never creates a GroupId value, so it must be set on the
            // entity before saving.
            builder.Property(e => e.GroupId)
                .ValueGeneratedNever();

            builder.Property(e => e.Key)
                .IsRequired()
                .IsUnicode(false)
                .HasMaxLength(128);

            builder.Property(e => e.Value)
                .IsRequired();
        }
    }
}
