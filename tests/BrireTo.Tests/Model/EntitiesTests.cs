/*
 * Checks the domain model's rules. Payments move between statuses and raise an event only on a
 * legal change. KYC admin settings gather every invalid field into one error dictionary keyed by
 * field name, and refuse editors without the admin role. Registration entities parse their string
 * input. Users add roles once and keep a hashed pin code. A one-time password counts wrong
 * attempts. ModelFactory builds the users and the valid settings input.
 */
using System;
using System.Linq;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Banks.TellMoney;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Events;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Settings;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Entities.Users.Events;
using Xunit;

namespace BrireTo.Tests.Model
{
    public class PaymentTests
    {
        /// <summary>
        /// A deposit with amount 100 EUR and a deposit amount of 100, used as the valid starting
        /// payment.
        /// </summary>
        private static Payment NewDeposit() =>
            new Payment("u1", 7, PaymentType.Deposit, new Money(100m, Currency.EUR), 100m, "Deposit", "ORD-1");

        [Fact]
        public void Approve_FromCreated_ApprovesAndRaisesApproved()
        {
            var payment = NewDeposit();

            payment.Approve();

            Assert.Equal(PaymentStatus.Approved, payment.PaymentStatus);
            // Approve raises exactly one event, an Approved that carries the payment's Id.
            var raised = Assert.IsType<Approved>(Assert.Single(payment.ListRaisedEvents()));
            Assert.Equal(payment.Id, raised.PaymentId);
        }

        [Fact]
        public void Approve_AfterFail_ThrowsAndRaisesNothing()
        {
            var payment = NewDeposit();
            payment.Fail();

            // Approving a failed payment throws and leaves the status at Failed. HasRaisedEvents
            // being false also shows that Fail itself raised no event.
            Assert.Throws<BrireToException>(() => payment.Approve());
            Assert.Equal(PaymentStatus.Failed, payment.PaymentStatus);
            Assert.False(payment.HasRaisedEvents);
        }

        [Fact]
        public void Reject_AfterApprove_RejectsAndRaisesRejected()
        {
            var payment = NewDeposit();
            payment.Approve();

            payment.Reject();

            Assert.Equal(PaymentStatus.Rejected, payment.PaymentStatus);
            // Reject is allowed after Approve, so Rejected is the last of the raised events.
            Assert.IsType<Rejected>(payment.ListRaisedEvents().Last());
        }

        [Fact]
        public void Deposit_WithoutDepositAmount_IsRefused()
        {
            // The fifth argument, the deposit amount, is required for a Deposit; null makes the
            // constructor throw instead of returning a payment.
            Assert.Throws<ArgumentException>(() =>
                new Payment("u1", 7, PaymentType.Deposit, new Money(100m, Currency.EUR), null, "Deposit", "ORD-1"));
        }
    }

    public class KYCAdminSettingsTests
    {
        [Fact]
        public void Create_WithValidInput_ReturnsSettings()
        {
            var result = ModelFactory.CreateSettings(ModelFactory.NewKycAdmin("admin-1"));

            Assert.True(result.IsSuccess);
            // The defaults give EUR as the default currency and KP as the only blacklisted
            // country. GBP is in the allowed currency list the factory passes.
            Assert.Equal(Currency.EUR, result.Value.DefaultCurrency);
            Assert.Contains("KP", result.Value.BlacklistedCountries);
            Assert.True(result.Value.IsCurrencyAllowed(Currency.GBP));
        }

        [Fact]
        public void Create_WithInvalidInput_CollectsEveryError()
        {
            // Four bad inputs: an unknown currency, a list where one country of two is invalid, a
            // zero deposit limit and a zero file size.
            var result = ModelFactory.CreateSettings(ModelFactory.NewKycAdmin("admin-1"),
                defaultCurrency: "XXX", blacklistedCountries: new[] { "DE", "Atlantis" },
                maximumDepositAmountPerUser: 0m, maximumFileSizeInKb: 0);

            Assert.True(result.IsFailure);
            // All four fields are reported, not just the first one that fails; keys are sorted
            // because dictionary order is not fixed.
            Assert.Equal(new[] { "BlacklistedCountries", "DefaultCurrency", "MaximumDepositAmountPerUser", "MaximumFileSizeInKb" },
                result.Error.Keys.OrderBy(key => key));
        }

        [Fact]
        public void Create_ByUserWithoutAdminRole_Throws()
        {
            // An editor without the admin role throws rather than getting a failure result.
            Assert.Throws<BrireToException>(() => ModelFactory.CreateSettings(ModelFactory.NewUser("u1")));
        }
    }

    public class RegistrationTests
    {
        [Fact]
        public void EmploymentCreate_ForEmployed_KeepsSectorAndPosition()
        {
            var user = ModelFactory.NewUser("u1");

            // Status and sector are given as enum names in strings and parsed by Create.
            var result = EmploymentV1.Create(user, "127.0.0.1", "agent", "fp", "EmployedFulltime", "AccountancyBankingFinance", null, "Director");

            // If creation fails, the assertion message lists the errors.
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join(";", result.Error) : null);
            Assert.Equal(EmploymentSector.AccountancyBankingFinance, result.Value.EmploymentSector);
            Assert.Equal("u1", result.Value.UserId);
        }

        [Fact]
        public void EmploymentCreate_WithUnknownStatus_FailsOnStatus()
        {
            // Only the status is reported; the null sector, employer and position are not errors
            // in this case.
            var result = EmploymentV1.Create(ModelFactory.NewUser("u1"), "127.0.0.1", "agent", "fp", "Astronaut", null, null, null);

            Assert.Equal("EmploymentStatus", Assert.Single(result.Error.Keys));
        }

        [Fact]
        public void NationalIdentifier_ForEuNational_AsksForNationalNumber()
        {
            // For this EU country code, the missing national number is the only error, even though
            // the other inputs are all null.
            var result = NationalIdentifier.Create("FR", null, null, null, null);

            Assert.Equal("NationalNumber", Assert.Single(result.Error.Keys));
        }
    }

    public class UserTests
    {
        [Fact]
        public void AddUserRole_AddsClaimOnceAndRaisesUserRoleAdded()
        {
            var user = ModelFactory.NewUser("u1");

            Assert.True(user.AddUserRoleIfNotExists(UserRoles.Level1));
            // The second add of the same role returns false and raises no second event, so exactly
            // one UserRoleAdded remains.
            Assert.False(user.AddUserRoleIfNotExists(UserRoles.Level1));

            Assert.True(user.HasUserRole(UserRoles.Level1));
            var raised = Assert.IsType<UserRoleAdded>(Assert.Single(user.ListRaisedEvents()));
            Assert.Equal(UserRoles.Level1, raised.Role);
            Assert.Equal("u1", user.GetIdAsString());
        }

        [Fact]
        public void AddAdminRole_WithoutAdminRole_Throws()
        {
            var user = ModelFactory.NewUser("u1");

            // Admin roles need the admin role first; this plain user has none, so the call throws
            // and the user is not a KYC admin.
            Assert.Throws<BrireToException>(() => user.AddAdminRoleIfNotExists(AdminRoles.SuperAdmin));
            Assert.False(user.IsKYCAdmin());
        }

        [Fact]
        public void PinCode_IsStoredHashedAndVerified()
        {
            var user = ModelFactory.NewUser("u1");

            user.SetPinCode("123456");

            // Only the hash is stored; VerifyPinCode checks a candidate against it.
            Assert.NotEqual("123456", user.Details.PinCodeHashed);
            Assert.True(user.VerifyPinCode("123456"));
            Assert.False(user.VerifyPinCode("654321"));
        }
    }

    public class OneTimePasswordTests
    {
        [Fact]
        public void VerifyPassword_AcceptsTheCodeAndCountsFailures()
        {
            var otp = new TellMoneyConsentVerification(ModelFactory.NewUser("u1"), "consent-1");

            Assert.Matches("^[0-9]{6}$", otp.PlainTextPassword);
            Assert.True(otp.IsValid);
            // A correct code leaves the failure count at 0.
            Assert.True(otp.VerifyPassword(otp.PlainTextPassword, true));
            Assert.Equal(0, otp.FailedAttemptsCount);

            // The wrong code is chosen so it can never equal the generated one: if the code is
            // 000001, 000002 is used instead.
            var wrong = otp.PlainTextPassword == "000001" ? "000002" : "000001";
            // Exactly MaxFailedAttemptsCount wrong tries are enough to exceed the limit.
            for (var i = 0; i < OneTimePassword.MaxFailedAttemptsCount; i++)
                Assert.False(otp.VerifyPassword(wrong, true));
            Assert.True(otp.IsFailedAttemptsCountExceeded);
        }
    }
}
