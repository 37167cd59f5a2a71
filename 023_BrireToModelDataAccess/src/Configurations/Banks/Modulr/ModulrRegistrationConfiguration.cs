/*
 * Maps the registration entity to the ModulrRegistrations table, renaming its key and user id
 * columns and storing Status as its Value, rebuilt through ModulrRegistrationStatus.FromValue on
 * read.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Registrations;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr;

internal class ModulrRegistrationConfiguration : IEntityTypeConfiguration<ModulrRegistration>
{
    public void Configure(EntityTypeBuilder<ModulrRegistration> builder)
    {
        builder.ToTable("ModulrRegistrations");
        builder.HasKey(e => e.Id);

        // The key keeps the name Id in code while its column is ModulrRegistrationId, so raw SQL
        // and migrations must use the column name.
        builder
            .Property(e => e.Id)
            .HasColumnName("ModulrRegistrationId");

        builder
            .Property(e => e.CreatedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.UserId)
            .HasColumnName("AspNetUserId");

        builder
            .Property(e => e.Status)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrRegistrationStatus.FromValue(dbValue))
            .IsRequired();
    }
}
