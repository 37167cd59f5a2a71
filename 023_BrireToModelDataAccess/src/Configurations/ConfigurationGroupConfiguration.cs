/*
 * Maps ConfigurationGroup to the ConfigurationGroups table, keyed on Id, with a required Unicode
 * Name of at most 256 characters and a required Unicode Description of at most 512.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class ConfigurationGroupConfiguration : IEntityTypeConfiguration<ConfigurationGroup>
    {
        public void Configure(EntityTypeBuilder<ConfigurationGroup> builder)
        {
            // nameof plus "s" gives "ConfigurationGroups", so renaming the entity class also
            // renames the table it maps to.
            builder.ToTable(nameof(ConfigurationGroup) + "s");

            // Primary Key
            builder.HasKey(e => e.Id);            

            builder.Property(e => e.Name)
                .IsRequired()
                .IsUnicode()
                .HasMaxLength(256);

            
            builder.Property(e => e.Description)
                .IsRequired()
                .IsUnicode()
                .HasMaxLength(512);
        }
    }
}
