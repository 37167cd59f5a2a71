/*
 * Maps SumSub applicant data as a derived type of IdentityVerificationCallback, the same base the
 * SumSub and Idenfy callbacks use, so all three share that base type's key and mappings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.SumSub;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Registration.SumSub
{
    internal sealed class SumSubApplicantDataConfiguration : IEntityTypeConfiguration<SumSubApplicantData>
    {
        public void Configure(EntityTypeBuilder<SumSubApplicantData> builder)
        {
	        builder.HasBaseType<IdentityVerificationCallback>();
        }
    }
}
