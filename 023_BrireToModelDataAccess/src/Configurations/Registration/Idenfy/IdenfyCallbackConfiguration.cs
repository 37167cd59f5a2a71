/*
 * Maps the Idenfy callback as a derived type of IdentityVerificationCallback, so EF Core places it
 * in that base type's hierarchy and applies the base type's key and shared mappings to it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.Idenfy;

namespace BrireTo.Model.DataAccess.Configurations.Registration.Idenfy
{
    internal sealed class IdenfyCallbackConfiguration : IEntityTypeConfiguration<IdenfyCallback>
    {
        public void Configure(EntityTypeBuilder<IdenfyCallback> builder)
        {
	        builder.HasBaseType<IdentityVerificationCallback>();
        }
    }
}
