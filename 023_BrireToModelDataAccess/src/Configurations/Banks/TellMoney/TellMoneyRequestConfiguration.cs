/*
 * Maps TellMoneyRequest to the TellMoneyRequests table, names its key column RequestId and its
 * user column AspNetUserId, and stores the Type and Status objects through value converters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.TellMoney;
using System;

namespace BrireTo.Model.DataAccess.Configurations.Banks.TellMoney;

internal class TellMoneyRequestConfiguration : IEntityTypeConfiguration<TellMoneyRequest>
{
    public void Configure(EntityTypeBuilder<TellMoneyRequest> builder)
    {
        builder.ToTable(nameof(TellMoneyRequest) + "s");

        builder.HasKey(e => e.Id);
        builder.Property(e => e.Id)
            .HasColumnName("Request" + nameof(TellMoneyRequest.Id));

        builder.Property(e => e.CreatedAt)
            .HasColumnType("datetime2");
        builder.Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder.Property(e => e.UserId)
            .HasColumnName("AspNetUserId");

        // Each converter writes clrValue.Value to the column and rebuilds the object with
        // FromValue when reading. Both converted properties are marked required, so their columns
        // are created NOT NULL.
        builder.Property(e => e.Type)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => TellMoneyRequestType.FromValue(dbValue))
            .IsRequired(required: true);
        builder.Property(e => e.Status)
            .HasConversion(
                clrValue => clrValue.Value,
                dbValue => TellMoneyRequestStatus.FromValue(dbValue))
            .IsRequired(required: true);
    }
}
