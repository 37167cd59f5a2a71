/*
 * Maps the SumSub callback as a derived type of IdentityVerificationCallback, so EF Core treats it
 * as part of that base type's hierarchy and applies the base mappings to it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.Idenfy;
using BrireTo.Model.Entities.Registration.SumSub;

namespace BrireTo.Model.DataAccess.Configurations.Registration.SumSub
{
    internal sealed class SumSubCallbackConfiguration : IEntityTypeConfiguration<SumSubCallback>
    {
        public void Configure(EntityTypeBuilder<SumSubCallback> builder)
        {
	        builder.HasBaseType<IdentityVerificationCallback>();
        }
    }
}
