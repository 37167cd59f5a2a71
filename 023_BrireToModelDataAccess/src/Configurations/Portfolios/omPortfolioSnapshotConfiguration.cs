/*
 * Gives portfolio snapshots a composite key of UserId and Date, so EF Core tracks at most one
 * snapshot per user per date.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Portfolios;

namespace BrireTo.Model.DataAccess.Configurations.Portfolios
{
    internal sealed class omPortfolioSnapshotConfiguration : IEntityTypeConfiguration<omPortfolioSnapshot>
    {
        public void Configure(EntityTypeBuilder<omPortfolioSnapshot> builder)
        {
			builder.HasKey(e => new
			{
				e.UserId,
				e.Date
			});
		}
    }
}
