/*
 * Tests the database and service configuration providers; TestSettings and OtherSettings are the
 * types whose XML records are loaded and saved under their full type names. The database tests
 * seed two users, per-user records, a configuration group and placeholder settings. They then log
 * in through DatabaseConfigurationProvider and check placeholder substitution, the precedence of
 * user settings and group records, and which records a save may write. The service test runs a
 * local HttpListener that answers a login and a configuration request, and checks that the
 * provider uses the returned token.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BrireTo.Configurations;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Services.Cryptography;
using BrireTo.Tests.DataAccess;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace BrireTo.Tests.Core
{
    public class TestSettings
    {
        public string User { get; set; }
        public string Hash { get; set; }
        public string Host { get; set; }
        public string Port { get; set; }
    }

    public class OtherSettings
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Ann has her own records; Bob is in group 1, whose records win over his and are read-only.
    /// </summary>
    public class DatabaseConfigurationProviderTests : DatabaseTest
    {
        /// <summary>
        /// The %…% placeholders are replaced on load: user name and password hash from the
        /// logged-in user, Host and Port from ConfigurationSettings rows.
        /// </summary>
        private const string Xml = "<TestSettings><User>%UserName%</User><Hash>%PasswordHash%</Hash><Host>%Host%</Host><Port>%Port%</Port></TestSettings>";
        /// <summary>
        /// Both users are stored with this hash, so "secret" logs in either of them.
        /// </summary>
        private readonly string hash = new PasswordHasher().HashPassword("secret");

        public DatabaseConfigurationProviderTests()
        {
            using (var context = new BrireToDbContext(ConnectionString))
            {
                var ann = User.Create("u1", "ann", "ann@example.com", hash);
                var bob = User.Create("u2", "bob", "bob@example.com", hash);
                context.Users.AddRange(ann, bob);
                context.ConfigurationRecords.Add(new ConfigurationRecord(ann, typeof(TestSettings).FullName, Xml, false));
                // The last argument marks this record read-only; u1's TestSettings record is
                // writable.
                context.ConfigurationRecords.Add(new ConfigurationRecord(ann, typeof(OtherSettings).FullName, "<OtherSettings><Value>fixed</Value></OtherSettings>", true));
                context.ConfigurationRecords.Add(new ConfigurationRecord(bob, typeof(TestSettings).FullName, "<TestSettings><Host>own</Host></TestSettings>", false));
                // Group 1 holds the full TestSettings template and is assigned to u2 below, so its
                // record overrides u2's own one.
                context.Database.ExecuteSqlRaw("INSERT INTO ConfigurationGroups (Id, Name, Description) VALUES ({0}, {1}, {2})", 1, "desk", "trading desk");
                context.Database.ExecuteSqlRaw("INSERT INTO ConfigurationGroupRecords (GroupId, \"Key\", Value) VALUES ({0}, {1}, {2})", 1, typeof(TestSettings).FullName, Xml);
                // Rows with no user apply to everyone: Host db.local and Port 1; the row for u1
                // overrides Port with 7.
                context.Database.ExecuteSqlRaw("INSERT INTO ConfigurationSettings (UserId, Placeholder, Value) VALUES ({0}, {1}, {2})", null, "%Host%", "db.local");
                context.Database.ExecuteSqlRaw("INSERT INTO ConfigurationSettings (UserId, Placeholder, Value) VALUES ({0}, {1}, {2})", null, "%Port%", "1");
                context.Database.ExecuteSqlRaw("INSERT INTO ConfigurationSettings (UserId, Placeholder, Value) VALUES ({0}, {1}, {2})", "u1", "%Port%", "7");
                bob.SetConfigurationGroup(context.ConfigurationGroups.Single());
                context.SaveChanges();
            }
        }

        private ConfigurationProvider Login(string name, string password)
        {
            // Each call builds a new provider, which checks name and password when it is
            // constructed and throws ApplicationException on failure.
            return new DatabaseConfigurationProvider(new ConfigurationManagerSettings { DatabaseConnectionString = ConnectionString, UserName = name, Password = password });
        }

        [Fact]
        public void Login_RefusesUnknownUserAndWrongPassword()
        {
            Assert.Throws<ApplicationException>(() => Login("carl", "secret"));
            var e = Assert.Throws<ApplicationException>(() => Login("ann", "wrong"));
            Assert.Equal("Invalid password for user 'ann'", e.Message);
        }

        [Fact]
        public void LoadConfiguration_ReplacesUserAndSettingPlaceholders_UserSettingsWin()
        {
            // For u1: User and Hash come from the user, Host db.local from the shared row, and
            // Port 7 from u1's own row rather than the shared 1.
            var settings = Login("ann", "secret").LoadConfiguration<TestSettings>(null);

            Assert.Equal("ann", settings.User);
            Assert.Equal(hash, settings.Hash);
            Assert.Equal("db.local", settings.Host);
            Assert.Equal("7", settings.Port);
        }

        [Fact]
        public void GroupRecord_WinsOverTheUsersRecord_AndIsNotOverwritten()
        {
            var provider = Login("bob", "secret");
            // Saved for u2, but the group record is the one read back, and u2's stored record
            // still holds own, not saved.
            provider.SaveConfiguration(new TestSettings { Host = "saved" });

            var settings = provider.LoadConfiguration<TestSettings>(null);
            Assert.Equal("bob", settings.User);
            // u2 has no Port row of its own, so the shared 1 is used.
            Assert.Equal("1", settings.Port);
            using (var context = new BrireToDbContext(ConnectionString))
                Assert.Contains("own", context.ConfigurationRecords.Single(p => p.UserId == "u2").Value);
        }

        [Fact]
        public void SaveConfiguration_WritesNewAndChangedRecords_NotReadOnlyOnes()
        {
            var provider = Login("ann", "secret");
            provider.SaveConfiguration(new TestSettings { Host = "saved" });
            // u1's OtherSettings record is read-only, so this save is not stored and fixed
            // remains.
            provider.SaveConfiguration(new OtherSettings { Value = "changed" });

            Assert.Equal("saved", provider.LoadConfiguration<TestSettings>(null).Host);
            Assert.Equal("fixed", provider.LoadConfiguration<OtherSettings>(null).Value);
            // u2 has no OtherSettings record at all, which loads as null.
            Assert.Null(Login("bob", "secret").LoadConfiguration<OtherSettings>(null));
        }

        [Fact]
        public void ConfigurationManager_UsesTheDatabaseProviderItsSavedSettingsName()
        {
            // A fresh temporary directory keeps this test's settings file apart from any other.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), ConfigurationManager.SettingsFileName);
            var manager = new ConfigurationManager(path, false);
            manager.Settings.IsDefault = false;
            manager.Settings.ConfigurationMode = ConfigurationMode.Database;
            manager.Settings.DatabaseConnectionString = ConnectionString;
            manager.Settings.UserName = "ann";
            manager.Settings.Password = "secret";
            manager.SaveSettings();

            // Built from the saved file; the directory is deleted straight after construction, yet
            // the provider created there still serves the load below.
            var loaded = new ConfigurationManager(path, true);
            Directory.Delete(Path.GetDirectoryName(path), true);

            Assert.IsType<DatabaseConfigurationProvider>(loaded.Provider);
            Assert.Equal("db.local", loaded.LoadConfiguration<TestSettings>(null).Host);
        }
    }

    public class ServiceConfigurationProviderTests
    {
        [Fact]
        public async Task ServiceMode_LogsInAndLoadsTheConfigurationWithTheToken()
        {
            // Binding to port 0 lets the system pick a free port, which is released again for the
            // listener.
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Serves exactly two requests in order: the login, answered with token t1 only on
            // /auth, then the configuration request, answered with XML only when it carries that
            // token as a bearer header and the OtherSettings key.
            var server = Task.Run(() =>
            {
                var login = listener.GetContext();
                Answer(login, login.Request.Url.AbsolutePath == "/auth" ? "{\"Token\":\"t1\"}" : "");
                var get = listener.GetContext();
                Answer(get, get.Request.Headers["Authorization"] == "Bearer t1" && get.Request.QueryString["configKey"] == typeof(OtherSettings).FullName
                    ? "<OtherSettings><Value>remote</Value></OtherSettings>" : "");
            });

            var provider = ConfigurationManager.CreateProvider(new ConfigurationManagerSettings
            {
                ConfigurationMode = ConfigurationMode.Service,
                ServiceURL = "http://127.0.0.1:" + port,
                UserName = "ann",
                Password = "secret",
            });
            var settings = provider.LoadConfiguration<OtherSettings>(null);

            // Awaiting the server task surfaces any exception it threw and confirms both requests
            // were served.
            await server;
            listener.Stop();
            Assert.IsType<ServiceConfigurationProvider>(provider);
            Assert.Equal("remote", settings.Value);
        }

        private static void Answer(HttpListenerContext context, string text)
        {
            // The body is written as UTF-8, and closing the response sends it.
            var body = Encoding.UTF8.GetBytes(text);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
