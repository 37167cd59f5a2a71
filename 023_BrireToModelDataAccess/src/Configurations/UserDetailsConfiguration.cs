using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Notifications.OneSignal;
using BrireTo.Model.Entities.Registration.Idenfy;
using BrireTo.Model.Entities.Registration.Railsr;
using BrireTo.Model.Entities.Registration.SumSub;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations
{
    /// <summary>
    /// Maps the smart enums of UserDetails, which EF Core's conventions cannot map, to their values.
    /// </summary>
    internal sealed class UserDetailsConfiguration : IEntityTypeConfiguration<UserDetails>
    {
        public void Configure(EntityTypeBuilder<UserDetails> builder)
        {
            builder.Property(e => e.IdenfyStatus)
                .HasConversion(clrValue => clrValue.Value, dbValue => IdenfyStatus.FromValue(dbValue));

            builder.Property(e => e.SumSubStatus)
                .HasConversion(clrValue => clrValue.Value, dbValue => SumSubStatus.FromValue(dbValue));

            builder.Property(e => e.BaanxVerificationState)
                .HasConversion(clrValue => clrValue.Value, dbValue => BaanxVerificationState.FromValue(dbValue));

            builder.Property(e => e.RailsrUserStatus)
                .HasConversion(clrValue => clrValue.Value, dbValue => RailsrUserStatus.FromValue(dbValue));

            // The Idenfy token is kept in the details row.
            builder.OwnsOne(e => e.IdenfyTokenInfo);

            // The player ids are nested objects, kept as JSON.
            builder.Property(e => e.OneSignalPlayerIDs)
                .HasConversion(
                    clrValue => JsonConvert.SerializeObject(clrValue),
                    dbValue => JsonConvert.DeserializeObject<OneSignalPlayerIDs>(dbValue));
        }
    }
}
