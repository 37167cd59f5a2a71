/*
 * Stores FinancialV1's five funding and risk smart enums as their Values, read back through each
 * type's FromValue. The proof-of-funds file ids go through HasValuesConversion into a single
 * column.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    /// <summary>
    /// Maps the smart enums of FinancialV1, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class FinancialV1Configuration : IEntityTypeConfiguration<FinancialV1>
    {
        public void Configure(EntityTypeBuilder<FinancialV1> builder)
        {
            builder.Property(e => e.SourceOfFunds)
                .HasConversion(clrValue => clrValue.Value, dbValue => SourceOfFunds.FromValue(dbValue));

            builder.Property(e => e.NetWorth)
                .HasConversion(clrValue => clrValue.Value, dbValue => NetWorth.FromValue(dbValue));

            builder.Property(e => e.EstimatedDeposit)
                .HasConversion(clrValue => clrValue.Value, dbValue => EstimatedDeposit.FromValue(dbValue));

            builder.Property(e => e.RiskHorizon)
                .HasConversion(clrValue => clrValue.Value, dbValue => RiskHorizon.FromValue(dbValue));

            builder.Property(e => e.RiskAppetite)
                .HasConversion(clrValue => clrValue.Value, dbValue => RiskAppetite.FromValue(dbValue));

            // Each Guid is written with ToString and read back with Guid.Parse, which throws
            // FormatException on text that is not a Guid. The HashSet built from the parsed ids
            // drops any id stored twice.
            builder.Property(e => e.ProofOfFundsFileRecordIds)
                .HasValuesConversion(id => id.ToString(), Guid.Parse, ids => new HashSet<Guid>(ids));
        }
    }
}
