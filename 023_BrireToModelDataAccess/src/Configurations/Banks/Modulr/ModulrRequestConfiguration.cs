/*
 * Maps the request entity to the ModulrRequests table in the same way: Id is the key stored as
 * ModulrRequestId, UserId is stored as AspNetUserId, and Type and Status are stored as their
 * Value.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Requests;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr;

internal class ModulrRequestConfiguration : IEntityTypeConfiguration<ModulrRequest>
{
    public void Configure(EntityTypeBuilder<ModulrRequest> builder)
    {
        builder.ToTable("ModulrRequests");
        builder.HasKey(e => e.Id);

        builder
            .Property(e => e.Id)
            .HasColumnName("ModulrRequestId");

        builder
            .Property(e => e.CreatedAt)
            .HasColumnType("datetime2");

        builder
            .Property(e => e.UserId)
            .HasColumnName("AspNetUserId");

        // Both conversions are required, so every request row must carry a type and a status;
        // reads turn each stored value back into its type through FromValue.
        builder
            .Property(e => e.Type)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrRequestType.FromValue(dbValue))
            .IsRequired();

        builder
            .Property(e => e.Status)
            .HasConversion(clrValue => clrValue.Value, dbValue => ModulrRequestStatus.FromValue(dbValue))
            .IsRequired();
    }
}
