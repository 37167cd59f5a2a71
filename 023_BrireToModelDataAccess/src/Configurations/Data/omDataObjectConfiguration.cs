/*
 * Maps omDataObject to the omDataObjects table with Id as primary key. No other property is
 * configured here, so the rest follow convention or attributes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Data;

namespace BrireTo.Model.DataAccess.Configurations.Data
{
    internal sealed class omDataObjectConfiguration : IEntityTypeConfiguration<omDataObject>
    {
        public void Configure(EntityTypeBuilder<omDataObject> builder)
        {
            builder.ToTable("omDataObjects");
            builder.HasKey(e => e.Id);
        }
    }
}
