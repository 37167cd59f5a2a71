/*
 * Maps PersonalInstrument to the PersonalInstruments table keyed by PersonalInstrumentId. It
 * stores CreatedAt as datetime2 and ties each row to its owning user.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using BrireTo.Model.Entities.Instruments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Instruments
{
    internal sealed class PersonalInstrumentConfiguration : IEntityTypeConfiguration<PersonalInstrument>
    {
        public void Configure(EntityTypeBuilder<PersonalInstrument> builder)
        {
            builder.ToTable("PersonalInstruments");
            builder.Property(e => e.Id)
                .HasColumnName("PersonalInstrumentId");
            builder.HasKey(e => e.Id);
            builder.Property(e => e.CreatedAt)
                .HasColumnType("datetime2");
            builder.Property(e => e.UserId)
                .HasColumnName("AspNetUserId")
                .HasMaxLength(128)
                .IsRequired();
            // Each instrument belongs to exactly one User through the required AspNetUserId, while
            // a user may own many. No navigation property is needed on either side.
            builder.HasOne<User>()
                .WithMany()
                .HasForeignKey(e => e.UserId);
        }
    }
}
