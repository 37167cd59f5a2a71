using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Settings.ContentTemplates;

namespace BrireTo.Model.DataAccess.Configurations.Settings
{
    /// <summary>
    /// Maps the smart enums of ContentTemplate, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class ContentTemplateConfiguration : IEntityTypeConfiguration<ContentTemplate>
    {
        public void Configure(EntityTypeBuilder<ContentTemplate> builder)
        {
            // The class carries no key of its own, so the table keeps one as a shadow property.
            builder.Property<Guid>("Id");
            builder.HasKey("Id");

            builder.Property(e => e.Area)
                .HasConversion(clrValue => clrValue.Value, dbValue => ContentTemplateArea.FromValue(dbValue));
        }
    }
}
