using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Statements;

namespace BrireTo.Model.DataAccess.Configurations.Statements
{
    /// <summary>
    /// Maps the smart enums of StatementsGenerationTask, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class StatementsGenerationTaskConfiguration : IEntityTypeConfiguration<StatementsGenerationTask>
    {
        public void Configure(EntityTypeBuilder<StatementsGenerationTask> builder)
        {
            builder.Property(e => e.Type)
                .HasConversion(clrValue => clrValue.Value, dbValue => StatementType.FromValue(dbValue));

            builder.Property(e => e.Status)
                .HasConversion(clrValue => clrValue.Value, dbValue => StatementsGenerationTaskStatus.FromValue(dbValue));
        }
    }
}
