/*
 * Maps omDataFile to the omDataFiles table keyed by Id. Name is required and limited to 64
 * characters, so its column is non-nullable and sized to that length.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Data;

namespace BrireTo.Model.DataAccess.Configurations.Data
{
    internal sealed class omDataFileConfiguration : IEntityTypeConfiguration<omDataFile>
    {
        public void Configure(EntityTypeBuilder<omDataFile> builder)
        {
            builder.ToTable("omDataFiles");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.Name)
                .IsRequired()
                .HasMaxLength(64);
        }
    }
}
