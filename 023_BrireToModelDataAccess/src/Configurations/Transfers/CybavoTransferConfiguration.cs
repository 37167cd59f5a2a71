using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using BrireTo.Model.Entities.Transfers;

namespace BrireTo.Model.DataAccess.Configurations.Transfers
{
    /// <summary>
    /// The extra data the provider returns is kept as JSON in the transfer's row.
    /// </summary>
    internal sealed class CybavoTransferConfiguration : IEntityTypeConfiguration<CybavoTransfer>
    {
        public void Configure(EntityTypeBuilder<CybavoTransfer> builder)
        {
            builder.Property(e => e.Data)
                .HasConversion(
                    clrValue => JsonConvert.SerializeObject(clrValue),
                    dbValue => JsonConvert.DeserializeObject<CybavoTransferData>(dbValue));
        }
    }
}
