/*
 * Maps the KYCAdminSettings entity onto database columns for Entity Framework Core. Configure
 * first calls ConfigureValues, then registers each settings group as an owned type through
 * OwnsOne, and hands each group to a static method that sets its columns one property at a time.
 * Owned types are stored in their owner's table by default, so the explicit column names give
 * flat, prefixed columns in place of EF Core's default of navigation name, underscore and property
 * name. Fees, markups and limits are fixed to decimal(20,10), and three card properties are stored
 * through conversions to and from their Value.
 */
namespace BrireTo.Model.DataAccess.Configurations.Registration
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using BrireTo.Model.Entities.Cards;
    using BrireTo.Model.Entities.Payments;
    using BrireTo.Model.Entities.Settings;

    internal sealed partial class KYCAdminSettingsConfiguration : IEntityTypeConfiguration<KYCAdminSettings>
    {
        /// <summary>
        /// Holds no state. Every configure method below is static and works only on the builder it
        /// is given.
        /// </summary>
        public KYCAdminSettingsConfiguration()
        {
        }

        /// <summary>
        /// EF Core calls this while it builds the model. The owned groups all land in one table, so
        /// a column name used in one group must not be reused in another unless the two properties
        /// are meant to share that column.
        /// </summary>
        public void Configure(EntityTypeBuilder<KYCAdminSettings> builder)
        {
            // ConfigureValues runs before any owned navigation is added, so the owner's own
            // mappings are set up before the settings groups.
            ConfigureValues(builder);

            // Each OwnsOne call passes a method group as its build action. No ToTable call is
            // made, so the group's properties become columns of the owner's table and not of a
            // separate table.
            builder
                .OwnsOne(kycSettings => kycSettings.Exchange, ConfigureExchangeSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.Cards, ConfigureCardSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.IdentityVerification, ConfigureIdentityVerificationSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.EDD, ConfigureEDDSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.InternalTransfers, ConfigureInternalTransfersSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.BrandSettings, ConfigureBrandSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.EmailSettings, ConfigureEmailSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.BankWithdrawalSettings, ConfigureBankWithdrawalSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.MobileSettings, ConfigureMobileSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.BankingSettings, ConfigureBankingSettings);

            builder
                .OwnsOne(kycSettings => kycSettings.UiV2Settings, ConfigureUiV2Settings);
        }

        private static void ConfigureExchangeSettings(OwnedNavigationBuilder<KYCAdminSettings, ExchangeSettings> ownedNavigationBuilder)
        {
            // decimal(20,10) has precision 20 and scale 10: ten digits before the point and ten
            // after. The largest magnitude is 9,999,999,999.9999999999, and a fee of 0.0025 is
            // stored as 0.0025000000.
            ownedNavigationBuilder
                .Property(vo => vo.ExchangeFee)
                .HasColumnName("ExchangeFee")
                .HasColumnType("decimal(20,10)");

            // No column type is given here, so the provider's default for the property's CLR type
            // applies.
            ownedNavigationBuilder
                .Property(vo => vo.ExchangeInclusiveFees)
                .HasColumnName("ExchangeInclusiveFees");

            ownedNavigationBuilder
                .Property(vo => vo.ExchangePreSettlement)
                .HasColumnName("ExchangePreSettlement");

            ownedNavigationBuilder
                .Property(vo => vo.ExchangeInternalConversionMarkup)
                .HasColumnName("ExchangeInternalConversionMarkup")
                .HasColumnType("decimal(20,10)");
        }

        private static void ConfigureCardSettings(OwnedNavigationBuilder<KYCAdminSettings, CardSettings> ownedNavigationBuilder)
        {
            // Card columns keep the property names unchanged. Renaming either the property or the
            // column string separates the two and needs a matching schema change.
            ownedNavigationBuilder
                .Property(vo => vo.IsBaanxEnabled)
                .HasColumnName("IsBaanxEnabled");

            ownedNavigationBuilder
                .Property(vo => vo.IsStylopayEnabled)
                .HasColumnName("IsStylopayEnabled");

            // Writes store clrValue.Value, and reads rebuild the object with
            // CardBalancesType.FromValue. Both directions must agree, or rows already in the table
            // will not round-trip.
            ownedNavigationBuilder
                .Property(vo => vo.CardBalances)
                .HasColumnName("CardBalances")
                .HasConversion(clrValue => clrValue.Value, dbValue => CardBalancesType.FromValue(dbValue));

            ownedNavigationBuilder
                .Property(vo => vo.CardFeeType)
                .HasColumnName("CardFeeType")
                .HasConversion(clrValue => clrValue.Value, dbValue => FeeValueType.FromValue(dbValue));

            ownedNavigationBuilder
                .Property(vo => vo.CardFee)
                .HasColumnName("CardFee")
                .HasColumnType("decimal(20,10)");

            // Uses the same FeeValueType conversion as CardFeeType, so both columns hold the same
            // kind of stored value. A change to FeeValueType's Value or FromValue affects both
            // columns.
            ownedNavigationBuilder
                .Property(vo => vo.CardCollateralMarginType)
                .HasColumnName("CardCollateralMarginType")
                .HasConversion(clrValue => clrValue.Value, dbValue => FeeValueType.FromValue(dbValue));

            // Stored with the same ten-digit scale as CardFee, whichever FeeValueType
            // CardCollateralMarginType holds.
            ownedNavigationBuilder
                .Property(vo => vo.CardCollateralMarginValue)
                .HasColumnName("CardCollateralMarginValue")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.CardInclusiveFees)
                .HasColumnName("CardInclusiveFees");

            ownedNavigationBuilder
                .Property(vo => vo.CardInternalExchangeMarkup)
                .HasColumnName("CardInternalExchangeMarkup")
                .HasColumnType("decimal(20,10)");
        }

        private static void ConfigureIdentityVerificationSettings(OwnedNavigationBuilder<KYCAdminSettings, IdentityVerificationSettings> ownedNavigationBuilder)
        {
            // The column names add a KYC prefix that the property names lack. Lookups in raw SQL
            // or migrations must use the column string, not the property name.
            ownedNavigationBuilder
                .Property(vo => vo.IsIDenfyEnabled)
                .HasColumnName("IsKYCIDenfyEnabled");

            ownedNavigationBuilder
                .Property(vo => vo.IsSumSubEnabled)
                .HasColumnName("IsKYCSumSubEnabled");

            // Like the other non-decimal properties, the attempt limit and the score below take
            // the provider's default type for their CLR type.
            ownedNavigationBuilder
                .Property(vo => vo.MaximumNumberOfAttempts)
                .HasColumnName("KYCMaximumNumberOfAttempts");

            // No maximum length is configured for the level-name strings, so the provider's
            // default string column type is used.
            ownedNavigationBuilder
                .Property(vo => vo.SumSubDefaultLevelName)
                .HasColumnName("SumSubDefaultLevelName");

            ownedNavigationBuilder
                .Property(vo => vo.UseSumSubForTradingAccess)
                .HasColumnName("UseSumSubForTradingAccess");

            ownedNavigationBuilder
                .Property(vo => vo.SumSubLevelNameForTradingAccess)
                .HasColumnName("SumSubLevelNameForTradingAccess");

            ownedNavigationBuilder
                .Property(vo => vo.UseSumSubScoringForTradingAccess)
                .HasColumnName("UseSumSubScoringForTradingAccess");

            ownedNavigationBuilder
                .Property(vo => vo.MinimalSumSubScoreForTradingAccess)
                .HasColumnName("MinimalSumSubScoreForTradingAccess");
        }

        private static void ConfigureEDDSettings(OwnedNavigationBuilder<KYCAdminSettings, EDDSettings> ownedNavigationBuilder)
        {
            // The Edd prefix is added only at column level. The three Block flags keep their short
            // names on the EDDSettings type.
            ownedNavigationBuilder
                .Property(vo => vo.BlockTrades)
                .HasColumnName("EddBlockTrades");

            ownedNavigationBuilder
                .Property(vo => vo.BlockTransfers)
                .HasColumnName("EddBlockTransfers");

            ownedNavigationBuilder
                .Property(vo => vo.BlockCardUse)
                .HasColumnName("EddBlockCardUse");

            // The three monthly limit levels share the same scale. A limit of 25000 is stored as
            // 25000.0000000000, and values with more than ten integer digits do not fit.
            ownedNavigationBuilder
                .Property(vo => vo.MonthlyLimitLevel1)
                .HasColumnName("EddMonthlyLimitLevel1")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.MonthlyLimitLevel2)
                .HasColumnName("EddMonthlyLimitLevel2")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.MonthlyLimitLevel3)
                .HasColumnName("EddMonthlyLimitLevel3")
                .HasColumnType("decimal(20,10)");
        }

        private static void ConfigureInternalTransfersSettings(OwnedNavigationBuilder<KYCAdminSettings, InternalTransfersSettings> ownedNavigationBuilder)
        {
            ownedNavigationBuilder
                .Property(vo => vo.IsEnabled)
                .HasColumnName("IsInternalTransfersEnabled");

            // Daily, monthly and minimum transfer limits all use decimal(20,10). This mapping does
            // not enforce any ordering between them, such as the minimum staying below the daily
            // limit.
            ownedNavigationBuilder
                .Property(vo => vo.DailyLimit)
                .HasColumnName("InternalTransfersDailyLimit")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.MonthlyLimit)
                .HasColumnName("InternalTransfersMonthlyLimit")
                .HasColumnType("decimal(20,10)");

            ownedNavigationBuilder
                .Property(vo => vo.MinLimit)
                .HasColumnName("InternalTransfersMinLimit")
                .HasColumnType("decimal(20,10)");

            // The two flags below are prefixed with InternalTransfers in the column name, which
            // groups them with the limits in the flat table.
            ownedNavigationBuilder
                .Property(vo => vo.SettleFXOnSenderAccount)
                .HasColumnName("InternalTransfersSettleFXOnSenderAccount");

            ownedNavigationBuilder
                .Property(vo => vo.IsMultiCurrencyEnabled)
                .HasColumnName("IsInternalTransfersMultiCurrencyEnabled");
        }

        private static void ConfigureBrandSettings(OwnedNavigationBuilder<KYCAdminSettings, BrandSettings> OwnedNavigationBuilder)
        {
            // The brand and host strings get no length or type setting, so each takes the
            // provider's default string type.
            OwnedNavigationBuilder
                .Property(vo => vo.BrandNameLong)
                .HasColumnName("BrandNameLong");

            OwnedNavigationBuilder
                .Property(vo => vo.BrandNameShort)
                .HasColumnName("BrandNameShort");

            OwnedNavigationBuilder
                .Property(vo => vo.AppHostUrl)
                .HasColumnName("AppHostUrl");

            OwnedNavigationBuilder
                .Property(vo => vo.AppHostUrlPrimary)
                .HasColumnName("AppHostUrlPrimary");

            OwnedNavigationBuilder
                .Property(vo => vo.AppHostUrlSecondary)
                .HasColumnName("AppHostUrlSecondary");

            OwnedNavigationBuilder
                .Property(vo => vo.AppHostUrlTertiary)
                .HasColumnName("AppHostUrlTertiary");
        }

        private static void ConfigureEmailSettings(OwnedNavigationBuilder<KYCAdminSettings, EmailSettings> OwnedNavigationBuilder)
        {
            // The email columns keep the property names as they stand, so renaming a property also
            // changes its mapped column unless the column string is kept.
            OwnedNavigationBuilder
                .Property(vo => vo.AdminEmail)
                .HasColumnName("AdminEmail");

            OwnedNavigationBuilder
                .Property(vo => vo.PaymentsEmail)
                .HasColumnName("PaymentsEmail");

            OwnedNavigationBuilder
                .Property(vo => vo.MessageFromEmailField)
                .HasColumnName("MessageFromEmailField");

            OwnedNavigationBuilder
                .Property(vo => vo.MessageFromNameField)
                .HasColumnName("MessageFromNameField");

            OwnedNavigationBuilder
                .Property(vo => vo.EmailApiSecretName)
                .HasColumnName("EmailApiSecretName");

            // The HTML header and footer are plain string columns with no length cap set here.
            OwnedNavigationBuilder
                .Property(vo => vo.EmailHtmlHeader)
                .HasColumnName("EmailHtmlHeader");

            OwnedNavigationBuilder
                .Property(vo => vo.EmailHtmlFooter)
                .HasColumnName("EmailHtmlFooter");
        }

        private static void ConfigureMobileSettings(OwnedNavigationBuilder<KYCAdminSettings, MobileSettings> OwnedNavigationBuilder)
        {
            // The four store and association columns gain a Mobile prefix. The version and build
            // columns below do not.
            OwnedNavigationBuilder
                .Property(vo => vo.AppleAssociation)
                .HasColumnName("MobileAppleAssociation");

            OwnedNavigationBuilder
                .Property(vo => vo.GoogleAssociation)
                .HasColumnName("MobileGoogleAssociation");

            OwnedNavigationBuilder
                .Property(vo => vo.AppleStore)
                .HasColumnName("MobileAppleStore");

            OwnedNavigationBuilder
                .Property(vo => vo.GoogleStore)
                .HasColumnName("MobileGoogleStore");

            // The minor version, major version and build are kept as three separate columns.
            // Comparing app versions therefore means reading all three.
            OwnedNavigationBuilder
                .Property(vo => vo.AppVersionMinor)
                .HasColumnName("AppVersionMinor");

            OwnedNavigationBuilder
                .Property(vo => vo.AppVersionMajor)
                .HasColumnName("AppVersionMajor");

            OwnedNavigationBuilder
                .Property(vo => vo.AppBuild)
                .HasColumnName("AppBuild");
        }

        private static void ConfigureUiV2Settings(OwnedNavigationBuilder<KYCAdminSettings, UiV2Settings> ownedNavigationBuilder)
        {
            // Every UI v2 flag is written to a column with an upper-case UIV2 prefix. Column
            // strings must keep that exact spelling to match the existing schema.
            ownedNavigationBuilder
                .Property(vo => vo.PaymentsEnabled)
                .HasColumnName("UIV2PaymentsEnabled");
            ownedNavigationBuilder
                .Property(vo => vo.TradingEnabled)
                .HasColumnName("UIV2TradingEnabled");
            ownedNavigationBuilder
                .Property(vo => vo.WalletEnabled)
                .HasColumnName("UIV2WalletEnabled");
            ownedNavigationBuilder
                .Property(vo => vo.MarginEnabled)
                .HasColumnName("UIV2MarginEnabled");
            ownedNavigationBuilder
                .Property(vo => vo.FiatEnabled)
                .HasColumnName("UIV2FiatEnabled");
            ownedNavigationBuilder
                .Property(vo => vo.CardsEnabled)
                .HasColumnName("UIV2CardsEnabled");
            // The yield flag follows the same UIV2 column pattern as the six flags before it.
            ownedNavigationBuilder
                .Property(vo => vo.YieldEnabled)
                .HasColumnName("UIV2YieldEnabled");
        }
    }
}
