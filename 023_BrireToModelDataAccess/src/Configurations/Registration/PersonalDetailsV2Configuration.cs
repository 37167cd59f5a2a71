/*
 * Maps the second version of personal details as a subtype of the first, so it inherits the key,
 * user link and column rules configured for the first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Registration;

namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    internal sealed class PersonalDetailsV2Configuration : IEntityTypeConfiguration<PersonalDetailsV2>
    {
        public void Configure(EntityTypeBuilder<PersonalDetailsV2> builder)
		{
			builder.HasBaseType<PersonalDetailsV1>();
		}
	}
}
