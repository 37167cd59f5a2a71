/*
 * Maps ConfigurationSetting to the ConfigurationSettings table, keyed on Id, with a UserId of at
 * most 128 characters, a required non-Unicode Placeholder of at most 64 and a required Value of at
 * most 256.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class ConfigurationSettingConfiguration : IEntityTypeConfiguration<ConfigurationSetting>
    {
        public void Configure(EntityTypeBuilder<ConfigurationSetting> builder)
        {
            builder.ToTable(nameof(ConfigurationSetting) + "s");

            // Primary Key
            builder.HasKey(e => e.Id);

            // Unlike ConfigurationRecord, UserId gets no IsRequired here, so rows without a user
            // are allowed wherever the property type accepts null.
            builder.Property(e => e.UserId)
                .HasMaxLength(128);

            builder.Property(e => e.Placeholder)
                .IsRequired()
                .HasMaxLength(64)
                .IsUnicode(false);

            builder.Property(e => e.Value)
                .IsRequired()
                .HasMaxLength(256);
        }
    }
}
