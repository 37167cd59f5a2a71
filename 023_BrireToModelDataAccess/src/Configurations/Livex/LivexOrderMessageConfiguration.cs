/*
 * Sets column rules for LivexOrderMessage without naming a table or key, so those come from
 * convention. Timestamp and Content are required, and ContentType is a required non-Unicode column
 * of at most 32 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Livex;

namespace BrireTo.Model.DataAccess.Configurations.Livex
{
    internal sealed class LivexOrderMessageConfiguration : IEntityTypeConfiguration<LivexOrderMessage>
    {
        public void Configure(EntityTypeBuilder<LivexOrderMessage> builder)
        {
            builder.Property(e => e.Timestamp)
                .IsRequired();
            builder.Property(e => e.ContentType)
                .IsRequired()
                .HasMaxLength(32)
                .IsUnicode(false);
            builder.Property(e => e.Content)
                .IsRequired();
        }
    }
}
