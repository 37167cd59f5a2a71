/*
 * Maps UnhandledDomainEvent to the UnhandledDomainEvents table. Id is the key, the two times are
 * stored as datetime2, and the entity's type and id are required strings limited to 256 and 128
 * characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.DataAccess.Models;

namespace BrireTo.Model.DataAccess.Configurations
{
    internal sealed class UnhandledDomainEventConfiguration : IEntityTypeConfiguration<UnhandledDomainEvent>
    {
        public void Configure(EntityTypeBuilder<UnhandledDomainEvent> builder)
        {
            builder.ToTable("UnhandledDomainEvents");

            // Primary Key
            builder.HasKey(e => e.Id);

            // datetime2 keeps the full DateTime range and precision, which SQL Server's older
            // datetime type narrows.
            builder.Property(e => e.RaisedAt)
                .HasColumnType("datetime2");

            builder.Property(e => e.EntityType)
                .IsRequired()
                .HasMaxLength(256);

            builder.Property(e => e.EntityId)
                .IsRequired()
                .HasMaxLength(128);

            // The event body has no length limit.
            builder.Property(e => e.EventJson)
                .IsRequired();

            builder.Property(e => e.NextPickupTime)
                .HasColumnType("datetime2");
        }
    }
}
