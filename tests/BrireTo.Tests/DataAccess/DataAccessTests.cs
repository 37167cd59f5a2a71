/*
 * Tests of the EF Core database context, each on a fresh SQLite file. They cover a user saved with
 * its details and pin code, domain events raised by entities being written as UnhandledDomainEvent
 * rows on save, the KYC admin settings repository reading the newest settings row, and the service
 * registration picking the SQL Server provider. Writes and reads go through separate context
 * instances, so each read loads from the file and not from a change tracker that still holds the
 * entities. The base class creates the schema in its constructor, and xUnit calls Dispose after
 * each test, which deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BrireTo.Model.DataAccess;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.DataAccess.DependencyInjection;
using BrireTo.Model.DataAccess.Models;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Events;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.SumSub;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Entities.Users.Events;
using BrireTo.Model.Repositories.Registration;
using BrireTo.Tests.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BrireTo.Tests.DataAccess
{
    /// <summary>
    /// A new SQLite database file for each test, the stand-in for SQL Server.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        protected DatabaseTest()
        {
            // A new GUID in "N" form (32 hex digits, no dashes) gives each test its own file, so
            // no two tests share rows.
            File = Path.Combine(Path.GetTempPath(), "brireto-" + Guid.NewGuid().ToString("N") + ".db");
            ConnectionString = "Data Source=" + File;
            // EnsureCreated builds the tables from the model without migrations, so every later
            // context on this connection string finds them in place.
            using (var context = new BrireToDbContext(ConnectionString))
                context.Database.EnsureCreated();
        }

        protected string File { get; }

        protected string ConnectionString { get; }

        public void Dispose()
        {
            // The type is named in full because the File property hides System.IO.File inside this
            // class.
            System.IO.File.Delete(File);
        }
    }

    public class BrireToDbContextTests : DatabaseTest
    {
        [Fact]
        public void SavesAndLoadsUserWithDetails()
        {
            using (var context = new BrireToDbContext(ConnectionString))
            {
                Assert.Equal("Microsoft.EntityFrameworkCore.Sqlite", context.Database.ProviderName);
                var user = ModelFactory.NewUser("u1", "ann@example.com");
                user.SetPinCode("4321");
                context.Users.Add(user);
                context.SaveChanges();
            }

            // Include is needed to load Details; without it user.Details would not be loaded from
            // the file.
            using (var context = new BrireToDbContext(ConnectionString))
            {
                var user = context.Users.Include(u => u.Details).Single(u => u.Id == "u1");
                Assert.Equal("ANN@EXAMPLE.COM", user.NormalizedUserName);
                Assert.Equal(SumSubStatus.Empty, user.Details.SumSubStatus);
                // VerifyPinCode must accept the same "4321" that SetPinCode was given, after the
                // value has gone through the database.
                Assert.True(user.VerifyPinCode("4321"));
            }
        }

        [Fact]
        public void SavingRaisedEvents_WritesUnhandledDomainEventsOnce()
        {
            Guid paymentId;
            using (var context = new BrireToDbContext(ConnectionString))
            {
                var account = new omUser("u1");
                context.Users.Add(ModelFactory.NewUser("u1"));
                context.omUsers.Add(account);
                // The user and account are saved before the payment, whose constructor takes their
                // ids.
                context.SaveChanges();

                var payment = new Payment("u1", account.Id, PaymentType.Deposit, new Money(50m, Currency.GBP), 50m, "Deposit", "ORD-7");
                payment.Approve();
                paymentId = payment.Id;
                context.Payments.Add(payment);
                context.SaveChanges();
                // The second save has no new changes and must not write the Approved event again;
                // Single below fails if it does.
                context.SaveChanges();
            }

            using (var context = new BrireToDbContext(ConnectionString))
            {
                var row = context.Set<UnhandledDomainEvent>().Single();
                // Only the prefix is checked, so EntityType may hold more text after the type's
                // full name.
                Assert.StartsWith(typeof(Payment).FullName, row.EntityType);
                Assert.Equal(paymentId.ToString(), row.EntityId);

                // The stored JSON, read back as the base DomainEvent type, must come out as
                // Approved with the same payment id and RaisedAt as the row.
                var approved = Assert.IsType<Approved>(DomainEventSerializer.DeserializeFromJson<BrireTo.Model.Entities.DomainEvent>(row.EventJson));
                Assert.Equal(paymentId, approved.PaymentId);
                Assert.Equal(approved.RaisedAt, row.RaisedAt);
            }

            // a save cancelled before it starts leaves every entity's events to the next save
            using (var context = new BrireToDbContext(ConnectionString))
            {
                var account = context.omUsers.Single();
                foreach (var order in new[] { "ORD-8", "ORD-9" })
                {
                    var payment = new Payment("u1", account.Id, PaymentType.Deposit, new Money(50m, Currency.GBP), 50m, "Deposit", order);
                    payment.Approve();
                    context.Payments.Add(payment);
                }
                // A token that is already cancelled makes SaveChangesAsync throw before anything
                // is written. The plain save after it writes both payments' events, so the count
                // is the earlier 1 plus 2, which is 3.
                Assert.ThrowsAny<OperationCanceledException>(() => context.SaveChangesAsync(new CancellationToken(true)).GetAwaiter().GetResult());
                context.SaveChanges();
                Assert.Equal(3, context.Set<UnhandledDomainEvent>().Count());
            }
        }

        [Fact]
        public void KYCAdminSettingsRepository_LoadsTheNewestSettings()
        {
            // The context is registered here with the SQLite connection string, and the repository
            // is resolved from a scope of this container.
            var services = new ServiceCollection()
                .AddDbContext<BrireToDbContext>(options => options.UseSqlite(ConnectionString))
                .AddKYCAdminSettingsRepository()
                .BuildServiceProvider();

            using (var scope = services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<BrireToDbContext>();
                var editor = ModelFactory.NewKycAdmin("admin-1");
                context.Users.Add(editor);
                context.KYCAdminSettings.Add(ModelFactory.CreateSettings(editor, blacklistedCountries: new[] { "KP" }).Value);
                context.SaveChanges();
            }

            using (var context = new BrireToDbContext(ConnectionString))
            {
                var editor = context.Users.Include(u => u.Roles).ThenInclude(r => r.Role).Include(u => u.Claims).Single();
                context.KYCAdminSettings.Add(ModelFactory.CreateSettings(editor, blacklistedCountries: new[] { "IR", "SY" }).Value);
                context.SaveChanges();
            }

            using (var scope = services.CreateScope())
            {
                var repository = scope.ServiceProvider.GetRequiredService<IKYCAdminSettingsRepository>();
                // Only the newest row's countries IR and SY come back, not KP from the first row;
                // they are sorted so the comparison does not depend on storage order.
                Assert.Equal(new[] { "IR", "SY" }, repository.ListBlacklistedCountriesAsync(CancellationToken.None).Result.OrderBy(c => c));
                Assert.False(repository.ShouldNotBeUsAffiliatedAsync(CancellationToken.None).Result);

            }

            using (var context = new BrireToDbContext(ConnectionString))
            {
                // Ordering by CreatedAt descending picks the newest row; the checks below show
                // that its currencies, registration steps, brand and banking settings survived the
                // save and load.
                var settings = context.KYCAdminSettings.OrderByDescending(row => row.CreatedAt).First();
                Assert.Equal(Currency.EUR, settings.DefaultCurrency);
                Assert.Equal(new[] { Currency.EUR, Currency.GBP }, settings.BaseCurrencies.OrderBy(c => c.Value));
                Assert.Contains(KYCPage.Address, settings.MandatoryRegistrationStepsForIndividuals);
                Assert.Equal("Brireto", settings.BrandSettings.BrandNameShort);
                Assert.Equal("EUR", settings.BankingSettings.ModulrAllowedCurrencies.Single().Value);
            }
        }

        [Fact]
        public void KYCAdminSettingsRepository_WithoutSettings_BlocksNoCountry()
        {
            using (var context = new BrireToDbContext(ConnectionString))
            {
                // The already-open context is registered as a singleton so the repository can be
                // resolved without a scope; no settings row has been saved.
                var repository = new ServiceCollection().AddSingleton(context).AddKYCAdminSettingsRepository()
                    .BuildServiceProvider().GetRequiredService<IKYCAdminSettingsRepository>();

                Assert.Empty(repository.ListBlacklistedCountriesAsync(CancellationToken.None).Result);
            }
        }

        [Fact]
        public void AddBrireToDbContext_HandsOutSqlServerContext()
        {
            // No server is contacted: the test only reads the provider name and the model, and
            // neither opens a connection.
            var services = new ServiceCollection()
                .AddBrireToDbContext("Server=localhost;Database=BrireTo;Trusted_Connection=True")
                .BuildServiceProvider();

            using (var scope = services.CreateScope())
            {
                var context = scope.ServiceProvider.GetRequiredService<BrireToDbContext>();
                Assert.Equal("Microsoft.EntityFrameworkCore.SqlServer", context.Database.ProviderName);
                Assert.NotNull(context.Model.FindEntityType(typeof(UnhandledDomainEvent)));
            }
        }
    }
}
