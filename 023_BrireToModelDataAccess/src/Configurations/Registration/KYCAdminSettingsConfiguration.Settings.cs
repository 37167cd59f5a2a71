/*
 * Holds the value-conversion part of KYCAdminSettingsConfiguration: private static helpers that
 * register converters and column settings on the entity builder or on the builder of one of its
 * owned value objects. ConfigureValues covers properties on KYCAdminSettings itself. The other two
 * helpers map the withdrawal and banking value objects, naming every column explicitly instead of
 * using EF Core's default names for owned properties.
 */
namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using BrireTo.Model.Entities.Banks.Modulr.Users;
    using BrireTo.Model.Entities.Files;
    using BrireTo.Model.Entities.Payments;
    using BrireTo.Model.Entities.Registration;
    using BrireTo.Model.Entities.Settings;

    internal sealed partial class KYCAdminSettingsConfiguration
    {
        /// <summary>
        /// The smart enums go in as their values; each collection goes in one column, its values
        /// separated by commas.
        /// </summary>
        private static void ConfigureValues(EntityTypeBuilder<KYCAdminSettings> builder)
        {
            // DefaultCurrency uses the same Currency type as the BaseCurrencies set below, so both
            // store the same kind of value.
            builder.Property(e => e.DefaultCurrency)
                .HasConversion(clrValue => clrValue.Value, dbValue => Currency.FromValue(dbValue));

            builder.Property(e => e.StartPage)
                .HasConversion(clrValue => clrValue.Value, dbValue => StartPage.FromValue(dbValue));

            // Loading rebuilds a HashSet, so a value stored twice comes back once.
            builder.Property(e => e.BaseCurrencies)
                .HasValuesConversion(currency => currency.Value, Currency.FromValue, currencies => new HashSet<Currency>(currencies));

            // Country strings pass through unchanged both ways; only the joining into one column
            // and the set rebuild apply.
            builder.Property(e => e.BlacklistedCountries)
                .HasValuesConversion(country => country, country => country, countries => new HashSet<string>(countries));

            builder.Property(e => e.AllowedFileTypes)
                .HasValuesConversion(fileType => fileType.Value, FileType.FromValue, fileTypes => new HashSet<FileType>(fileTypes));

            // The seven page collections share one converter, so their property expressions are
            // listed once and configured in this loop. A further ICollection<KYCPage> property
            // gets the same mapping only if its expression is added here.
            foreach (var pages in new Expression<Func<KYCAdminSettings, ICollection<KYCPage>>>[]
            {
                e => e.PagesToLoadAfterMaximumDepositAmountAllowedReached,
                e => e.MandatoryRegistrationStepsForIndividuals,
                e => e.MandatoryRegistrationStepsForCompanies,
                e => e.RequiredItemsForWalletAccess,
                e => e.RequiredItemsForTradingAccess,
                e => e.RequiredItemsForInvestmentAccess,
                e => e.RequiredItemsForBankingAccess,
            })
            {
                builder.Property(pages)
                    .HasValuesConversion(page => page.Value, KYCPage.FromValue, values => new HashSet<KYCPage>(values));
            }
        }

        private static void ConfigureBankWithdrawalSettings(OwnedNavigationBuilder<KYCAdminSettings, BankWithdrawalSettings> ownedNavigationBuilder)
        {
            // decimal(20,10) allows 20 digits with 10 after the point, so the whole part has at
            // most 10 digits, as in 9999999999.9999999999.
            ownedNavigationBuilder
                .Property(vo => vo.MinWithdrawal)
                .HasColumnName("BankMinWithdrawal")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.MinWithdrawalBreachMessage)
                .HasColumnName("BankMinWithdrawalBreachMessage");

            // Allowed accounts load as a List rather than a set, so repeated values are kept.
            ownedNavigationBuilder
                .Property(vo => vo.AllowedAccounts)
                .HasColumnName("BankWithdrawalAllowedAccounts")
                .HasValuesConversion(account => account.Value, BankWithdrawalAccount.FromValue, accounts => accounts.ToList());
        }

        private static void ConfigureBankingSettings(OwnedNavigationBuilder<KYCAdminSettings, BankingSettings> ownedNavigationBuilder)
        {
            // Every column name here is fixed with HasColumnName, so renaming a property of the
            // value object does not rename its column.
            ownedNavigationBuilder
                .Property(vo => vo.IsModulrEnabled)
                .HasColumnName("IsModulrEnabled");

            // The customer type and legal entity are stored as their smart enums' Values, like the
            // entity's own enum properties.
            ownedNavigationBuilder
                .Property(vo => vo.ModulrCustomerType)
                .HasColumnName("ModulrCustomerType")
                .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserType.FromValue(dbValue));

            ownedNavigationBuilder
                .Property(vo => vo.ModulrCustomerLegalEntity)
                .HasColumnName("ModulrCustomerLegalEntity")
                .HasConversion(clrValue => clrValue.Value, dbValue => ModulrUserLegalEntity.FromValue(dbValue));

            // Allowed currencies load as a List, unlike the entity's BaseCurrencies set.
            ownedNavigationBuilder
                .Property(vo => vo.ModulrAllowedCurrencies)
                .HasColumnName("ModulrAllowedCurrencies")
                .HasValuesConversion(currency => currency.Value, ModulrAllowedCurrency.FromValue, currencies => currencies.ToList());

            // This and the two properties after it map directly, with only their column names set.
            ownedNavigationBuilder
                .Property(vo => vo.ModulrEurAdminUserId)
                .HasColumnName("ModulrEurAdminUserId");

            ownedNavigationBuilder
                .Property(vo => vo.ModulrGbpAdminUserId)
                .HasColumnName("ModulrGbpAdminUserId");

            ownedNavigationBuilder
                .Property(vo => vo.ModulrTcsVersion)
                .HasColumnName("ModulrTcsVersion");
        }
    }
}
