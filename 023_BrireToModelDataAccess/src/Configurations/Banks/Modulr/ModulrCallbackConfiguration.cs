/*
 * Maps ModulrCallback records onto the ModulrCallbacks table, with the event fields required and
 * the Modulr user, account and payment ids optional.
 */
using JetBrains.Annotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Banks.Modulr.Callbacks;

namespace BrireTo.Model.DataAccess.Configurations.Banks.Modulr
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    [UsedImplicitly]
    internal class ModulrCallbackConfiguration : IEntityTypeConfiguration<ModulrCallback>
    {
        /// <inheritdoc />
        public void Configure(EntityTypeBuilder<ModulrCallback> builder)
        {
            builder.ToTable("ModulrCallbacks");

            // EventId is the primary key, so saving the same event twice fails with a key
            // violation rather than adding a duplicate row.
            builder.HasKey(e => e.EventId);

            builder.Property(e => e.CreatedAt).HasColumnType("datetime2");
            builder.Property(e => e.SentAt).HasColumnType("datetime2");

            // A callback missing any of EventName, EventTime or Payload cannot be saved.
            builder.Property(e => e.EventName).IsRequired();
            builder.Property(e => e.EventTime).IsRequired();
            builder.Property(e => e.Payload).IsRequired();
            builder.Property(e => e.UserId).HasColumnName("AspNetUserId");
            // These may be null, so a callback can be stored with no link to a Modulr user,
            // account or payment, and with no Error.
            builder.Property(e => e.ModulrUserId).IsRequired(false);
            builder.Property(e => e.ModulrAccountId).IsRequired(false);
            builder.Property(e => e.ModulrPaymentId).IsRequired(false);
            builder.Property(e => e.Error).IsRequired(false);
        }
    }
}
