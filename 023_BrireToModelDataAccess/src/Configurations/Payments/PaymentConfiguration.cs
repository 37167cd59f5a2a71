/*
 * Maps the base Payment entity to the omPayments table, which the derived payment configurations
 * extend through HasBaseType. It sets the key column, links each payment to a user and an account,
 * stores amounts as decimal(30,18) and converts the currency to its Value and back. Shared
 * constants bound the description and order id lengths.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.DataAccess.Configurations.Payments;

internal sealed class PaymentConfiguration : IEntityTypeConfiguration<Payment>
{
    public void Configure(EntityTypeBuilder<Payment> builder)
    {
        builder.ToTable("omPayments");

        // Id keeps its name in code but is stored in the PaymentId column; derived payment types
        // inherit this key.
        builder.Property(e => e.Id)
            .HasColumnName("PaymentId");
        builder.HasKey(e => e.Id);

        builder.Property(e => e.CreatedAt)
            .HasColumnType("datetime2");

        builder.Property(e => e.ModifiedAt)
            .HasColumnType("datetime2");

        builder.Property(e => e.UserId)
            .HasColumnName("AspNetUserId")
                .HasMaxLength(128) // https://learn.microsoft.com/en-us/aspnet/core/security/authentication/identity-configuration?view=aspnetcore-7.0
                .IsRequired();
        // HasOne<User>() with no navigation on either side still creates the foreign key from
        // AspNetUserId to users, so each payment must reference an existing user.
        builder.HasOne<User>()
            .WithMany()
            .HasForeignKey(e => e.UserId);
        
        builder.HasOne(e => e.Account)
            .WithMany()
            .HasForeignKey(e => e.AccountId);
        
        // Same precision as the transfer amounts: up to 12 integer and 18 fractional digits.
        builder.Property(e => e.Amount)
            .HasColumnType("decimal(30,18)");
        
        // EF Core 3.1 Doesn't have built-in support for "Strongly Typed Ids", 
        // as newer versions do, so we'll have to use a workaround
        // https://stackoverflow.com/questions/47730309/use-linq-expression-as-conversion-function
        builder.Property(e => e.Currency)
            .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue))
            .HasMaxLength(3)
            .IsRequired();
        
        // DepositAmount is nullable, unlike Amount, so a payment can be saved without one.
        builder.Property(e => e.DepositAmount)
            .HasColumnType("decimal(30,18)")
            .IsRequired(false);

        builder.Property(e => e.Description)
            .HasMaxLength(DataAccessConstants.PaymentDescriptionMaxLength)
            .IsRequired();

        // Both Description and OrderId are required, so empty-string values are the only way to
        // leave them blank.
        builder.Property(e => e.OrderId)
            .HasMaxLength(DataAccessConstants.PaymentOrderIdMaxLength)
            .IsRequired();
    }
}
