/*
 * Builds and validates a snapshot of KYC administration settings: currencies, start page, country
 * blacklist, limits, KYC page lists, upload rules, feature flags and nested settings objects.
 * Create throws on a null nested settings object or on an editor failing IsKYCAdmin. It then
 * parses each raw input against its lookup type and collects at most one message per field into a
 * dictionary keyed by field name; any message turns the whole call into a failure result.
 * TrySetPageItems is the shared parser for the seven KYC page lists. Equality and hashing cover
 * the configuration values but leave out Id, Key, UserId, User and CreatedAt, so snapshots from
 * different editors or times compare equal when their content matches.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Files;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Model.Entities.Settings
{
    /// <summary>
    /// All properties have private setters, so callers cannot reassign values, though the
    /// collection properties are exposed as ICollection and the constructor is protected, leaving
    /// Create as the public way to build one.
    /// </summary>
    public class KYCAdminSettings : IEquatable<KYCAdminSettings>
    {
        /// <summary>
        /// Returns a success result holding the new settings, or a failure whose dictionary maps a
        /// field key to one message. Null nested settings and a non-admin editor throw instead of
        /// producing entries, so the result only ever describes bad field values.
        /// </summary>
        public static Result<KYCAdminSettings, IReadOnlyDictionary<string, string>> Create(
            User editor, string defaultCurrency, IReadOnlyCollection<string> baseCurrencies, bool sendCryptoWithoutMasterCheck,
             string startPage, bool isKYCRequired, IdentityVerificationSettings identityVerificationSettings, bool isKYCeComplianceEnabled, bool shouldNotBeUsAffiliated, CardSettings cardSettings,
             IReadOnlyCollection<string> blacklistedCountries, decimal maximumDepositAmountPerUser, int maximumPersonalInstrumentCount,
             IReadOnlyCollection<string> pagesToLoadAfterMaximumDepositAmountAllowedReached, IReadOnlyCollection<string> mandatoryRegistrationStepsForIndividuals,
             IReadOnlyCollection<string> mandatoryRegistrationStepsForCompanies, IReadOnlyCollection<string> requiredItemsForWalletAccess,
             IReadOnlyCollection<string> requiredItemsForTradingAccess, IReadOnlyCollection<string> requiredItemsForInvestmentAccess,
             IReadOnlyCollection<string> requiredItemsForBankingAccess, IReadOnlyCollection<string> allowedFileTypes, int maximumFileSizeInKb,
             int maximumNumberOfFiles, ExchangeSettings exchangeSettings, bool isAppBiometricEnabled,bool isSCAEnabled, bool isRailsrEnabled,
             bool isRegTekEnabled, bool isOneSignalEnabled, bool IsSumSubTransactionMonitoringEnabled, EDDSettings EDDSettings, InternalTransfersSettings internalTransfersSettings,
             BrandSettings brandSettings, EmailSettings emailSettings, MobileSettings mobileSettings, BankWithdrawalSettings bankWithdrawalSettngs, BankingSettings bankingSettings, UiV2Settings uiV2Settings, bool isAnonymousUserAllowed)
        {
            // EnsureThat throws ArgumentNullException for a null argument; the nested settings
            // objects are stored as given and later dereferenced without checks by Equals and
            // GetHashCode, so they must not be null.
            EnsureArg.IsNotNull(editor, nameof(editor));
            EnsureArg.IsNotNull(identityVerificationSettings, nameof(identityVerificationSettings));
            EnsureArg.IsNotNull(cardSettings, nameof(cardSettings));
            EnsureArg.IsNotNull(exchangeSettings, nameof(exchangeSettings));
            EnsureArg.IsNotNull(EDDSettings, nameof(EDDSettings));
            EnsureArg.IsNotNull(internalTransfersSettings, nameof(internalTransfersSettings));
            EnsureArg.IsNotNull(brandSettings, nameof(brandSettings));
            EnsureArg.IsNotNull(emailSettings, nameof(emailSettings));
            EnsureArg.IsNotNull(mobileSettings, nameof(mobileSettings));
            EnsureArg.IsNotNull(bankWithdrawalSettngs, nameof(bankWithdrawalSettngs));
            EnsureArg.IsNotNull(bankingSettings, nameof(bankingSettings));
            EnsureArg.IsNotNull(uiV2Settings, nameof(uiV2Settings));

            // Permission is checked after the null checks and before any field validation, so a
            // non-admin caller gets an exception and never sees field errors.
            if (!editor.IsKYCAdmin())
            {
                throw new BrireToException("User is not allowed to edit KYC admin settings.");
            }

            // Each call gets a fresh Key and a UTC creation time; cards, exchange settings and the
            // anonymous flag need no validation and are set up front, while the rest is filled in
            // as it passes its check.
            var settings = new KYCAdminSettings
            {
                Key = Guid.NewGuid(),
                UserId = editor.Id,
                CreatedAt = DateTime.UtcNow,
                Cards = cardSettings,
                Exchange = exchangeSettings,
                IsAnonymousUserAllowed = isAnonymousUserAllowed
            };

            // Errors are accumulated rather than thrown so one call reports every invalid field;
            // Dictionary.Add throws on a repeated key, so each field must add at most one message.
            var errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(defaultCurrency))
            {
                errors.Add(nameof(DefaultCurrency), $"Default currency is not provided.");
            }

            // The whitespace guard stops this from adding a second DefaultCurrency entry after the
            // check above, which would throw. Example: "  " adds only "not provided"; an unknown
            // non-blank code adds only "not supported".
            if (!Currency.TryFromValue(defaultCurrency, out var currency) && !string.IsNullOrWhiteSpace(defaultCurrency))
            {
                errors.Add(nameof(DefaultCurrency), $"Currency '{defaultCurrency}' is not supported.");
            }

            // Assigned even when parsing failed; any error makes the call return a failure, so
            // that value is never handed out.
            settings.DefaultCurrency = currency;

            // A null list is accepted and leaves BaseCurrencies empty with no error, unlike
            // allowedFileTypes further down.
            if (baseCurrencies != null)
            {
                // Only null or empty entries are caught here; a whitespace-only entry passes on to
                // TryFromValue and, failing there, is named in the unsupported list.
                var baseCurrenciesCheck = baseCurrencies.Any(x => string.IsNullOrEmpty(x));
                if (baseCurrenciesCheck == true)
                {
                    errors.Add(nameof(BaseCurrencies), "Some of base currencies are invalid.");
                }
                else
                {
                    var invalid = new List<string>(baseCurrencies.Count);
                    // Every entry is tried so one message can name all unsupported values.
                    // Example: ["X", "P", "Q"] where only X parses gives "Currencies 'P, Q' are
                    // not supported." Parsed values go into a HashSet, so repeats collapse into
                    // one.
                    foreach (var baseCurrency in baseCurrencies)
                    {
                        if (Currency.TryFromValue(baseCurrency, out var cur))
                        {
                            settings.BaseCurrencies.Add(cur);
                        }
                        else
                        {
                            invalid.Add(baseCurrency);
                        }
                    }

                    if (invalid.Any())
                    {
                        errors.Add(nameof(BaseCurrencies), $"Currencies '{string.Join(", ", invalid)}' are not supported.");
                    }
                }
            }

            // Start page errors use the literal key "DefaultStartPage", not the property name
            // StartPage, so anything matching errors to fields must use that key.
            if (string.IsNullOrWhiteSpace(startPage))
            {
                errors.Add("DefaultStartPage", $"Start page is not provided.");
            }

            // Same guard as for the currency: only one of the two start page messages can be
            // added.
            if (!StartPage.TryFromValue(startPage, out var startPageValue) && !string.IsNullOrWhiteSpace(startPage))
            {
                errors.Add("DefaultStartPage", $"Start page '{startPage}' is not supported.");
            }

            settings.SendCryptoWithoutMasterCheck = sendCryptoWithoutMasterCheck;
            settings.StartPage = startPageValue;

            settings.IsKYCRequired = isKYCRequired;

            settings.IdentityVerification = identityVerificationSettings;

            settings.IsKYCeComplianceEnabled = isKYCeComplianceEnabled;
            settings.ShouldNotBeUsAffiliated = shouldNotBeUsAffiliated;

            // Null means no blacklisted countries and no error; each given entry must be a key of
            // Countries.List.
            if (blacklistedCountries != null)
            {
                foreach (var country in blacklistedCountries)
                {
                    if (string.IsNullOrWhiteSpace(country) || !Countries.List.ContainsKey(country))
                    {
                        errors.Add(nameof(BlacklistedCountries), $"Some of blacklisted countries are invalid.");
                        // Stops at the first bad entry so only one message is added; countries
                        // before it were already added, which does not matter once the call fails.
                        break;
                    }

                    settings.BlacklistedCountries.Add(country);
                }
            }

            // Zero and negatives are rejected; any positive amount, e.g. 0.01, is stored.
            if (maximumDepositAmountPerUser <= 0)
            {
                errors.Add(nameof(MaximumDepositAmountPerUser), "Maximum Deposit Amount has invalid value.");
            }
            else
            {
                settings.MaximumDepositAmountPerUser = maximumDepositAmountPerUser;
            }

            // Same positivity rule as the deposit limit: 1 is the smallest accepted count.
            if (maximumPersonalInstrumentCount <= 0)
            {
                errors.Add(nameof(MaximumPersonalInstrumentCount), "Maximum Personal Instrument Count has invalid value");
            }
            else
            {
                settings.MaximumPersonalInstrumentCount = maximumPersonalInstrumentCount;
            }

            // Each list gets its own error key, so several lists can fail in one call without a
            // duplicate-key exception.
            TrySetPageItems(pagesToLoadAfterMaximumDepositAmountAllowedReached, settings.PagesToLoadAfterMaximumDepositAmountAllowedReached, errors,
                nameof(PagesToLoadAfterMaximumDepositAmountAllowedReached));
            TrySetPageItems(mandatoryRegistrationStepsForIndividuals, settings.MandatoryRegistrationStepsForIndividuals, errors,
                nameof(MandatoryRegistrationStepsForIndividuals));
            TrySetPageItems(mandatoryRegistrationStepsForCompanies, settings.MandatoryRegistrationStepsForCompanies, errors,
                nameof(MandatoryRegistrationStepsForCompanies));
            TrySetPageItems(requiredItemsForWalletAccess, settings.RequiredItemsForWalletAccess, errors,
                nameof(RequiredItemsForWalletAccess));
            TrySetPageItems(requiredItemsForTradingAccess, settings.RequiredItemsForTradingAccess, errors,
                nameof(RequiredItemsForTradingAccess));
            TrySetPageItems(requiredItemsForInvestmentAccess, settings.RequiredItemsForInvestmentAccess, errors,
                nameof(RequiredItemsForInvestmentAccess));
            TrySetPageItems(requiredItemsForBankingAccess, settings.RequiredItemsForBankingAccess, errors,
                nameof(RequiredItemsForBankingAccess));

            // Unlike base currencies, a null file type list is an error; an empty list passes and
            // leaves AllowedFileTypes empty.
            if (allowedFileTypes == null || allowedFileTypes.Any(x => string.IsNullOrEmpty(x)))
            {
                errors.Add(nameof(AllowedFileTypes), "Allowed file types are not set or invalid.");
            }
            else
            {
                var invalid = new List<string>(allowedFileTypes.Count);
                // Collects every unknown file type into one combined message, as for base
                // currencies.
                foreach (var fileType in allowedFileTypes)
                {
                    if (FileType.TryFromValue(fileType, out var type))
                    {
                        settings.AllowedFileTypes.Add(type);
                    }
                    else
                    {
                        invalid.Add(fileType);
                    }
                }

                if (invalid.Any())
                {
                    errors.Add(nameof(AllowedFileTypes), $"File types '{string.Join(", ", invalid)}' are not supported.");
                }
            }

            // The size limit and the file count limit must each be at least 1.
            if (maximumFileSizeInKb <= 0)
            {
                errors.Add(nameof(MaximumFileSizeInKb), $"Maximum file size has invalid value.");
            }
            else
            {
                settings.MaximumFileSizeInKb = maximumFileSizeInKb;
            }

            if (maximumNumberOfFiles <= 0)
            {
                errors.Add(nameof(MaximumNumberOfFiles), $"Maximum number of files has invalid value.");
            }
            else
            {
                settings.MaximumNumberOfFiles = maximumNumberOfFiles;
            }

            // Flags and nested settings objects take no validation; the objects were null-checked
            // at the top.
            settings.IsAppBiometricEnabled = isAppBiometricEnabled;
            settings.IsSCAEnabled = isSCAEnabled;
            settings.IsRailsrEnabled = isRailsrEnabled;
            settings.IsRegTekEnabled = isRegTekEnabled;
            settings.IsOneSignalEnabled = isOneSignalEnabled;
            settings.IsSumSubTransactionMonitoringEnabled = IsSumSubTransactionMonitoringEnabled;
            settings.EDD = EDDSettings;
            settings.InternalTransfers = internalTransfersSettings;
            settings.BrandSettings = brandSettings;
            settings.EmailSettings = emailSettings;
            settings.MobileSettings = mobileSettings;
            settings.BankWithdrawalSettings = bankWithdrawalSettngs;
            settings.BankingSettings = bankingSettings;
            settings.UiV2Settings = uiV2Settings;

            // Any collected error discards the partially built settings.
            if (errors.Any())
            {
                return Result.Failure<KYCAdminSettings, IReadOnlyDictionary<string, string>>(errors);
            }

            // CSharpFunctionalExtensions converts the settings implicitly into a success result.
            return settings;
        }

        /// <summary>
        /// True when the currency is the default or one of the base currencies; with default X and
        /// base currencies {Y}, X and Y are allowed and anything else is not. Throws on a null
        /// currency.
        /// </summary>
        public bool IsCurrencyAllowed(Currency currency)
        {
            EnsureArg.IsNotNull(currency, nameof(currency));

            return DefaultCurrency == currency || BaseCurrencies.Any(baseCurrency => baseCurrency == currency);
        }

        /// <summary>
        /// Parses page names into KYCPage values and adds them to the given collection; null input
        /// adds nothing and reports no error.
        /// </summary>
        private static void TrySetPageItems(
            IEnumerable<string> pages,
            ICollection<KYCPage> collection,
            IDictionary<string, string> errors,
            string errorKey)
        {
            if (pages != null)
            {
                foreach (var page in pages)
                {
                    // The blank check runs first, so blank names never reach KYCPage.TryFromValue.
                    if (string.IsNullOrWhiteSpace(page) || !KYCPage.TryFromValue(page, out var kycPage))
                    {
                        errors.Add(errorKey, $"Some of pages are invalid.");
                        // Returns on the first invalid name after adding one message under
                        // errorKey; pages earlier in the list stay in the collection.
                        return;
                    }

                    collection.Add(kycPage);
                }
            }
        }

        /// <summary>
        /// Creates an empty set for every collection property; Create adds to them directly, so
        /// they must exist before any parsing. Being sets, they drop repeated entries.
        /// </summary>
        protected KYCAdminSettings()
        {
            BaseCurrencies = new HashSet<Currency>();
            BlacklistedCountries = new HashSet<string>();
            PagesToLoadAfterMaximumDepositAmountAllowedReached = new HashSet<KYCPage>();
            MandatoryRegistrationStepsForIndividuals = new HashSet<KYCPage>();
            MandatoryRegistrationStepsForCompanies = new HashSet<KYCPage>();
            RequiredItemsForWalletAccess = new HashSet<KYCPage>();
            RequiredItemsForTradingAccess = new HashSet<KYCPage>();
            RequiredItemsForInvestmentAccess = new HashSet<KYCPage>();
            RequiredItemsForBankingAccess = new HashSet<KYCPage>();
            AllowedFileTypes = new HashSet<FileType>();
        }

        /// <summary>
        /// Never assigned in this class and left out of equality and hashing.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// A new Guid per Create call; left out of equality and hashing.
        /// </summary>
        public Guid Key { get; private set; }

        /// <summary>
        /// Id of the editor passed to Create; Create assigns only this, not the User navigation
        /// property below.
        /// </summary>
        public string UserId { get; private set; }

        public virtual User User { get; private set; }

        /// <summary>
        /// Creation time in UTC from Create; left out of equality and hashing.
        /// </summary>
        public DateTime CreatedAt { get; private set; }

        public Currency DefaultCurrency { get; private set; }

        /// <summary>
        /// Holds only the parsed base currencies; DefaultCurrency is not added here, and
        /// IsCurrencyAllowed checks both.
        /// </summary>
        public ICollection<Currency> BaseCurrencies { get; private set; }

        public bool SendCryptoWithoutMasterCheck { get; private set; }

        public StartPage StartPage { get; private set; }

        public bool IsKYCRequired { get; private set; }

        public bool IsKYCeComplianceEnabled { get; private set; }

        public bool ShouldNotBeUsAffiliated { get; private set; }

        public virtual CardSettings Cards { get; private set; }

        public virtual IdentityVerificationSettings IdentityVerification { get; private set; }

        /// <summary>
        /// Country keys exactly as given, each one found in Countries.List when built by Create.
        /// </summary>
        public ICollection<string> BlacklistedCountries { get; private set; }

        public decimal MaximumDepositAmountPerUser { get; private set; }

        public int MaximumPersonalInstrumentCount { get; private set; }

        /// <summary>
        /// The seven KYCPage sets are each filled by TrySetPageItems from the matching Create
        /// parameter.
        /// </summary>
        public ICollection<KYCPage> PagesToLoadAfterMaximumDepositAmountAllowedReached { get; private set; }

        public ICollection<KYCPage> MandatoryRegistrationStepsForIndividuals { get; private set; }

        public ICollection<KYCPage> MandatoryRegistrationStepsForCompanies { get; private set; }

        public ICollection<KYCPage> RequiredItemsForWalletAccess { get; private set; }

        public ICollection<KYCPage> RequiredItemsForTradingAccess { get; private set; }

        public ICollection<KYCPage> RequiredItemsForInvestmentAccess { get; private set; }

        public ICollection<KYCPage> RequiredItemsForBankingAccess { get; private set; }

        public ICollection<FileType> AllowedFileTypes { get; private set; }

        /// <summary>
        /// Positive whenever the object was built by a successful Create.
        /// </summary>
        public int MaximumFileSizeInKb { get; private set; }

        public int MaximumNumberOfFiles { get; private set; }

        public virtual ExchangeSettings Exchange { get; private set; }

        public bool IsAppBiometricEnabled { get; private set; }

        public bool IsSCAEnabled { get; private set; }

        public bool IsRailsrEnabled { get; private set; }

        public bool IsRegTekEnabled { get; private set; }

        public bool IsOneSignalEnabled { get; private set; }

        public bool IsSumSubTransactionMonitoringEnabled { get; private set; }

        public virtual EDDSettings EDD { get; private set; }

        public virtual InternalTransfersSettings InternalTransfers { get; private set; }

        public virtual BrandSettings BrandSettings { get; private set; }

        public virtual EmailSettings EmailSettings { get; private set; }

        public virtual MobileSettings MobileSettings { get; private set; }

        public virtual BankWithdrawalSettings BankWithdrawalSettings { get; private set; }

        public virtual BankingSettings BankingSettings { get; private set; }

        public virtual UiV2Settings UiV2Settings { get; private set; }

        public bool IsAnonymousUserAllowed { get; private set; }

        /// <summary>
        /// Compares every configuration value; collections use SequenceEqual, which walks both in
        /// enumeration order, and nested settings use their own Equals. Id, Key, UserId, User and
        /// CreatedAt take no part.
        /// </summary>
        public bool Equals(KYCAdminSettings other)
        {
            if (other is null)
            {
                return false;
            }

            // Shortcut for the same instance that skips the long comparison chain.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nested settings are dereferenced without null checks; Create guarantees they are not
            // null.
            return DefaultCurrency.Equals(other.DefaultCurrency)
                && BaseCurrencies.SequenceEqual(other.BaseCurrencies)
                && SendCryptoWithoutMasterCheck.Equals(other.SendCryptoWithoutMasterCheck)
                && IsKYCRequired == other.IsKYCRequired
                && IsKYCeComplianceEnabled == other.IsKYCeComplianceEnabled
                && ShouldNotBeUsAffiliated == other.ShouldNotBeUsAffiliated
                && BlacklistedCountries.SequenceEqual(other.BlacklistedCountries)
                && StartPage.Equals(other.StartPage)
                && MaximumDepositAmountPerUser == other.MaximumDepositAmountPerUser
                && MaximumPersonalInstrumentCount == other.MaximumPersonalInstrumentCount
                && PagesToLoadAfterMaximumDepositAmountAllowedReached.SequenceEqual(other.PagesToLoadAfterMaximumDepositAmountAllowedReached)
                && MandatoryRegistrationStepsForIndividuals.SequenceEqual(other.MandatoryRegistrationStepsForIndividuals)
                && MandatoryRegistrationStepsForCompanies.SequenceEqual(other.MandatoryRegistrationStepsForCompanies)
                && RequiredItemsForWalletAccess.SequenceEqual(other.RequiredItemsForWalletAccess)
                && RequiredItemsForTradingAccess.SequenceEqual(other.RequiredItemsForTradingAccess)
                && RequiredItemsForInvestmentAccess.SequenceEqual(other.RequiredItemsForInvestmentAccess)
                && RequiredItemsForBankingAccess.SequenceEqual(other.RequiredItemsForBankingAccess)
                && AllowedFileTypes.SequenceEqual(other.AllowedFileTypes)
                && MaximumFileSizeInKb == other.MaximumFileSizeInKb
                && MaximumNumberOfFiles == other.MaximumNumberOfFiles
                && Exchange.Equals(other.Exchange)
                && Cards.Equals(other.Cards)
                && IdentityVerification.Equals(other.IdentityVerification)
                && IsAppBiometricEnabled.Equals(other.IsAppBiometricEnabled)
                && IsSCAEnabled.Equals(other.IsSCAEnabled)
                && IsRailsrEnabled.Equals(other.IsRailsrEnabled)
                && IsRegTekEnabled.Equals(other.IsRegTekEnabled)
                && IsOneSignalEnabled.Equals(other.IsOneSignalEnabled)
                && EDD.Equals(other.EDD)
                && InternalTransfers.Equals(other.InternalTransfers)
                && BrandSettings.Equals(other.BrandSettings)
                && EmailSettings.Equals(other.EmailSettings)
                && MobileSettings.Equals(other.MobileSettings)
                && BankWithdrawalSettings.Equals(other.BankWithdrawalSettings)
                && BankingSettings.Equals(other.BankingSettings)
                && IsSumSubTransactionMonitoringEnabled == other.IsSumSubTransactionMonitoringEnabled
                && UiV2Settings.Equals(other.UiV2Settings)
                && IsAnonymousUserAllowed == other.IsAnonymousUserAllowed;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a derived instance never equals a base instance
        /// even with equal values; otherwise delegates to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((KYCAdminSettings) obj);
        }

        /// <summary>
        /// Combines the same fields as Equals with the multiply-by-397-then-XOR pattern, and
        /// unchecked lets the multiplication wrap instead of throwing. Example: running value 2 and
        /// a next field hashing to 1 give (2 * 397) ^ 1 = 795.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = DefaultCurrency.GetHashCode();
                hashCode = (hashCode * 397) ^ BaseCurrencies.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ SendCryptoWithoutMasterCheck.GetHashCode();
                hashCode = (hashCode * 397) ^ StartPage.GetHashCode();
                hashCode = (hashCode * 397) ^ IsKYCRequired.GetHashCode();
                hashCode = (hashCode * 397) ^ IsKYCeComplianceEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ ShouldNotBeUsAffiliated.GetHashCode();
                hashCode = (hashCode * 397) ^ BlacklistedCountries.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ MaximumDepositAmountPerUser.GetHashCode();
                hashCode = (hashCode * 397) ^ MaximumPersonalInstrumentCount.GetHashCode();
                hashCode = (hashCode * 397) ^ PagesToLoadAfterMaximumDepositAmountAllowedReached.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ MandatoryRegistrationStepsForIndividuals.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ MandatoryRegistrationStepsForCompanies.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ RequiredItemsForWalletAccess.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ RequiredItemsForTradingAccess.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ RequiredItemsForInvestmentAccess.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ RequiredItemsForBankingAccess.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ AllowedFileTypes.GetCollectionHashCode();
                hashCode = (hashCode * 397) ^ MaximumFileSizeInKb.GetHashCode();
                hashCode = (hashCode * 397) ^ MaximumNumberOfFiles.GetHashCode();
                hashCode = (hashCode * 397) ^ Exchange.GetHashCode();
                hashCode = (hashCode * 397) ^ Cards.GetHashCode();
                hashCode = (hashCode * 397) ^ IdentityVerification.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAppBiometricEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSCAEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsRailsrEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsRegTekEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsOneSignalEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ EDD.GetHashCode();
                hashCode = (hashCode * 397) ^ InternalTransfers.GetHashCode();
                hashCode = (hashCode * 397) ^ BrandSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ EmailSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ MobileSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ BankWithdrawalSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ BankingSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSumSubTransactionMonitoringEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ BankingSettings.GetHashCode();
                hashCode = (hashCode * 397) ^ UiV2Settings.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAnonymousUserAllowed.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Uses the static object.Equals, which returns true for two nulls, false when only one is
        /// null, and otherwise calls the overridden Equals(object).
        /// </summary>
        public static bool operator ==(KYCAdminSettings left, KYCAdminSettings right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Negation of ==, with the same null handling.
        /// </summary>
        public static bool operator !=(KYCAdminSettings left, KYCAdminSettings right)
        {
            return !Equals(left, right);
        }
    }
}
