/*
 * Holds the Modulr banking configuration: an enabled flag, the customer type and legal entity, the
 * allowed currencies and a terms version. Raw strings are validated into smart-enum values through
 * the Create factory, which returns a Result instead of throwing. The public constructor is
 * private, so Create is the only outside way to build a populated instance.
 */
using EnsureThat;
using BrireTo.Model.Entities.Banks.Modulr.Users;
using System.Collections.Generic;

#pragma warning disable 8632

namespace BrireTo.Model.Entities.Settings
{
    public record BankingSettings
    {
        /// <summary>
        /// Reached only from Create, which has already resolved each enum, so the guards here only
        /// reject nulls.
        /// </summary>
        private BankingSettings(
            bool isModulrEnabled,
            ModulrUserType modulrCustomerType,
            ModulrUserLegalEntity modulrCustomerLegalEntity,
            IReadOnlyCollection<ModulrAllowedCurrency> modulrAllowedCurrencies,
            int modulrTcsVersion)
        {
            EnsureArg.IsNotNull(modulrCustomerType, nameof(modulrCustomerType));
            EnsureArg.IsNotNull(modulrCustomerLegalEntity, nameof(modulrCustomerLegalEntity));
            EnsureArg.IsNotNull(modulrAllowedCurrencies, nameof(modulrAllowedCurrencies));

            IsModulrEnabled = isModulrEnabled;
            ModulrCustomerType = modulrCustomerType;
            ModulrCustomerLegalEntity = modulrCustomerLegalEntity;
            ModulrAllowedCurrencies = modulrAllowedCurrencies;
            ModulrTcsVersion = modulrTcsVersion;
        }

        /// <summary>
        /// Starts with an empty currency list, so ModulrAllowedCurrencies is not null on this path,
        /// unlike the other properties.
        /// </summary>
        protected BankingSettings()
        {
            this.ModulrAllowedCurrencies = new List<ModulrAllowedCurrency>();
        }

        /// <summary>
        /// Checks run in a fixed order: customer type, then legal entity, then each currency. The
        /// first invalid input returns its own failure message and no instance is built. This is
        /// all-or-nothing, unlike BankWithdrawalSettings, which drops unknown values.
        /// </summary>
        public static CSharpFunctionalExtensions.Result<BankingSettings> Create(
            bool isModulrEnabled,
            string? modulrCustomerType,
            string? modulrCustomerLegalEntity,
            IEnumerable<string> modulrAllowedCurrencies,
            int modulrTcsVersion)
        {
            if (!ModulrUserType.TryFromValue(modulrCustomerType, out var customerType))
            {
                return CSharpFunctionalExtensions.Result.Failure<BankingSettings>(
                    "Invalid Modulr customer type.");
            }

            if (!ModulrUserLegalEntity.TryFromValue(modulrCustomerLegalEntity, out var legalEntity))
            {
                return CSharpFunctionalExtensions.Result.Failure<BankingSettings>(
                    "Invalid Modulr legal entiry");
            }

            // An empty currency sequence passes every check and yields a successful result with no
            // allowed currencies.
            var allowedCurrencies = new List<ModulrAllowedCurrency>();
            foreach (var modulrAllowedCurrency in modulrAllowedCurrencies)
            {
                // A single unrecognised currency, such as ["GBP", "XYZ"], fails the whole call,
                // even though earlier entries were valid.
                if (!ModulrAllowedCurrency.TryFromValue(modulrAllowedCurrency, out var currency))
                {
                    return CSharpFunctionalExtensions.Result.Failure<BankingSettings>(
                        "Invalid Modulr allowed currency");
                }

                allowedCurrencies.Add(currency);
            }

            return CSharpFunctionalExtensions.Result.Success(
                new BankingSettings(
                    isModulrEnabled,
                    customerType,
                    legalEntity,
                    allowedCurrencies,
                    modulrTcsVersion));
        }

        public bool IsModulrEnabled { get; private set; }

        public ModulrUserType ModulrCustomerType { get; private set; }

        public ModulrUserLegalEntity ModulrCustomerLegalEntity { get; private set; }

        public IReadOnlyCollection<ModulrAllowedCurrency> ModulrAllowedCurrencies { get; private set; }

        /// <summary>
        /// Neither constructor sets this or the GBP id below, so through these paths they stay
        /// null.
        /// </summary>
        public string? ModulrEurAdminUserId { get; private set; }

        public string? ModulrGbpAdminUserId { get; private set; }

        /// <summary>
        /// Stored exactly as given; no range check is applied.
        /// </summary>
        public int ModulrTcsVersion { get; private set; }
    }
}
