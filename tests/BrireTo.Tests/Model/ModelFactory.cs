/*
 * Builds model objects for the entity tests. Users go through User.Create with the hash of a fixed
 * password. A KYC admin is a user given the Admin role and then the Compliance admin role.
 * CreateSettings calls KYCAdminSettings.Create with fixed valid input, and only the four fields
 * the validation tests change can be overridden.
 */
using System.Collections.Generic;
using BrireTo.Model.Entities.Banks.Modulr.Users;
using BrireTo.Model.Entities.Settings;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Services.Cryptography;
using CSharpFunctionalExtensions;

namespace BrireTo.Tests.Model
{
    /// <summary>
    /// Builds users as the user store creates them, and valid KYC settings input.
    /// </summary>
    internal static class ModelFactory
    {
        public const string Password = "Secret#1";

        public static User NewUser(string id, string userName = "user@example.com")
        {
            return User.Create(id, userName, userName, new PasswordHasher().HashPassword(Password));
        }

        public static User NewKycAdmin(string id)
        {
            var user = NewUser(id, "admin@example.com");
            // The Admin role is added first, because AddAdminRoleIfNotExists throws for a user
            // without it.
            user.TryAddRole(new Role { Id = "r-admin", Name = Role.KnownRoleNames.Admin });
            user.AddAdminRoleIfNotExists(AdminRoles.Compliance);
            return user;
        }

        public static Result<KYCAdminSettings, IReadOnlyDictionary<string, string>> CreateSettings(
            User editor, string defaultCurrency = "EUR", IReadOnlyCollection<string> blacklistedCountries = null,
            decimal maximumDepositAmountPerUser = 10000m, int maximumFileSizeInKb = 2048)
        {
            // ExchangeSettings.Create and BankingSettings.Create return Results. Taking Value
            // throws if either fails, so an invalid fixed value stops the test there instead of
            // showing up as a settings error.
            return KYCAdminSettings.Create(
                editor, defaultCurrency, new[] { "EUR", "GBP" }, false,
                "Fiat", true,
                new IdentityVerificationSettings(false, false, 3, null, false, null, false, 0m),
                false, false, CardSettings.Default,
                blacklistedCountries ?? new[] { "KP" }, maximumDepositAmountPerUser, 10,
                new string[0], new[] { "PersonalDetails", "Address" }, new string[0], new string[0],
                new string[0], new string[0], new string[0], new[] { "pdf", "jpg" }, maximumFileSizeInKb, 5,
                ExchangeSettings.Create("0.5", false, false, "0.1").Value, false, false, false, false, false, false,
                new EDDSettings(false, false, false, 1000m, 5000m, 10000m),
                new InternalTransfersSettings(true, 1000m, 10000m, 1m, false, false),
                new BrandSettings("Brireto Markets", "Brireto", "https://app.example.com", "https://a.example.com", "https://b.example.com", "https://c.example.com"),
                new EmailSettings("admin@example.com", "pay@example.com", "no-reply@example.com", "Brireto", "email-api", "<header/>", "<footer/>"),
                new MobileSettings("apple", "google", "https://apple.example.com", "https://google.example.com", 1, 2, 3),
                new BankWithdrawalSettings(10m, "Too small", new string[0]),
                BankingSettings.Create(true, ModulrUserType.LLC.Value, ModulrUserLegalEntity.GB.Value, new[] { "EUR" }, 1).Value,
                new UiV2Settings(true, true, true, false, true, false, false),
                false);
        }
    }
}
