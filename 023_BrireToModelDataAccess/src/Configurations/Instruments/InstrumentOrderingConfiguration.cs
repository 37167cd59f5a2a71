/*
 * Maps InstrumentOrdering to the InstrumentOrderings table, keyed by InstrumentOrderingId, and
 * links each row to a User through a required 128-character AspNetUserId. The Ordering value is
 * kept in a required OrderingJson column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Instruments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Instruments
{
    internal sealed class InstrumentOrderingConfiguration : IEntityTypeConfiguration<InstrumentOrdering>
    {
        public void Configure(EntityTypeBuilder<InstrumentOrdering> builder)
        {
            builder.ToTable("InstrumentOrderings");
            builder.Property(e => e.Id)
                .HasColumnName("InstrumentOrderingId");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.Date)
                .HasColumnType("datetime2");
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .HasMaxLength(128)
                .IsRequired();
            // Neither side declares a navigation, so this only adds the foreign key to users, and
            // one user may have many orderings.
            builder.HasOne<User>()
                .WithMany()
                .HasForeignKey(e => e.UserId);
            builder.Property(e => e.Ordering)
                .HasColumnName("OrderingJson")
                .IsRequired();
        }
    }
}
