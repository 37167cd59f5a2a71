/*
 * Registers Callback as a CybavoCallback subtype with no columns of its own, so its rows are
 * stored in the CybavoCallbacks table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments.Cybavo;

namespace BrireTo.Model.DataAccess.Configurations.Payments.Cybavo
{
    internal sealed class CallbackConfiguration : IEntityTypeConfiguration<Callback>
    {
        public void Configure(EntityTypeBuilder<Callback> builder)
        {
            builder.HasBaseType<CybavoCallback>();
        }
    }
}
