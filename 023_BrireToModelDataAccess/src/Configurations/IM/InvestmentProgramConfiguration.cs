/*
 * Maps the ManagementFee and PerformanceFee values of InvestmentProgram as owned types. Their Fee
 * and Period members are therefore stored as columns of the program's own row rather than as
 * separate entities with keys of their own. The program's table and key are not set here and
 * follow convention.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.IM;

namespace BrireTo.Model.DataAccess.Configurations.IM
{
    internal sealed class InvestmentProgramConfiguration : IEntityTypeConfiguration<InvestmentProgram>
    {
        public void Configure(EntityTypeBuilder<InvestmentProgram> builder)
        {
            builder.OwnsOne(program => program.ManagementFee,
                ownedNavigationBuilder =>
                {
                    // Without these explicit names the columns would default to
                    // navigation-prefixed names such as ManagementFee_Fee. PerformanceFee below
                    // follows the same flat naming pattern.
                    ownedNavigationBuilder.Property(vo => vo.Fee)
                        .HasColumnName("ManagementFee");
                    ownedNavigationBuilder.Property(vo => vo.Period)
                        .HasColumnName("ManagementFeePeriod");
                });

            builder.OwnsOne(program => program.PerformanceFee,
                ownedNavigationBuilder =>
                {
                    ownedNavigationBuilder.Property(vo => vo.Fee)
                        .HasColumnName("PerformanceFee");
                    ownedNavigationBuilder.Property(vo => vo.Period)
                        .HasColumnName("PerformanceFeePeriod");
                });
        }
    }
}
