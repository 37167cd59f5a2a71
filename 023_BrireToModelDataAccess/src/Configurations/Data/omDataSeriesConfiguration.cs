/*
 * Maps omDataSeries to the omDataSeries table keyed by Id. Name is a required column of up to 128
 * characters, twice the limit used for omDataFile names.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Data;

namespace BrireTo.Model.DataAccess.Configurations.Data
{
    internal sealed class omDataSeriesConfiguration : IEntityTypeConfiguration<omDataSeries>
    {
        public void Configure(EntityTypeBuilder<omDataSeries> builder)
        {
            builder.ToTable("omDataSeries");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.Name)
                .IsRequired()
                .HasMaxLength(128);
        }
    }
}
