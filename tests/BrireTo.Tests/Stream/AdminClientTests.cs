/*
 * Checks the admin client against the test server: logging in as an administrator, sending each
 * command kind and matching replies, and being refused at login. The client's Event handler pushes
 * every event into one blocking collection. Ask stamps the command with a fresh id, sends it, then
 * waits up to five seconds for the response carrying that id. It then checks that the response has
 * the expected type and converts it. While Ask waits, any other event it takes from the collection
 * is removed and lost, so tests read events in the order the server sends them.
 */
using System;
using System.Collections.Concurrent;
using BrireTo.Users.Admin;
using Xunit;

namespace BrireTo.Tests.Stream
{
    public class AdminClientTests : StreamServerTest
    {
        private readonly BriretoStreamAdminClient client = new BriretoStreamAdminClient();
        private readonly BlockingCollection<Event> events = new BlockingCollection<Event>();

        public AdminClientTests()
        {
            // Events may be raised on the client's own thread; the blocking collection lets the
            // test thread wait for them.
            client.Event += (sender, args) => events.Add(args.Data);
        }

        private T Ask<T>(AdminCommand command) where T : AdminResponse, new()
        {
            // Each call gets a new Guid, so a queued reply to an earlier command can never be
            // taken as this one's.
            command.CommandId = Guid.NewGuid().ToString();
            client.Send(command);
            var response = (AdminResponse)events.Next(p => p is AdminResponse r && r.CommandId == command.CommandId);
            // The new() constraint exists for this line. If the server answers with a different
            // response type, the test fails here instead of in the conversion.
            Assert.Equal(new T().ResponseType, response.ResponseType);
            return response.To<T>();
        }

        [Fact]
        public void AnswersEachKindOfResponse()
        {
            var provider = Connect();
            client.Connect("127.0.0.1", Server.Port, "admin", "admin");
            // OnLoggedIn must be the first event before any command is sent.
            Assert.IsType<OnLoggedIn>(events.Next());

            Assert.Equal("User BrireTo initialized on BRT-002 (EUR)", Ask<RspInitUser>(new CmdInitUser { Username = "BrireTo", Account = "BRT-002" }).Text);
            Assert.Equal(new[] { "BrireTo" }, Ask<RspLoggedInUsers>(new CmdGetLoggedInUsers()).ResultArray);

            var exchange = Ask<RspExchange>(new CmdExchange { Username = "BrireTo", AccountFrom = "BRT-001", AccountTo = "BRT-002", Amount = 1100 }).Result;
            Assert.True(exchange.IsFilled);
            Assert.Empty(exchange.Errors);
            var value = Ask<RspAccountValue>(new CmdGetAccountValue { Username = "BrireTo", Account = "BRT-001" });
            // The exchange debits the source account by its Amount, so 100000 − 1100 leaves 98900
            // on BRT-001, kept in USD.
            Assert.Equal(100000m - 1100, value.AccountValue);
            Assert.Equal("USD", value.CurrencyName);

            var reject = Ask<RspReject>(new CmdWithdraw { Username = "BrireTo", Account = "BRT-001", Amount = 1000000 });
            Assert.Equal(new[] { "Insufficient funds on BRT-001" }, reject.Errors);

            Ask<RspLogoutUser>(new CmdLogoutUser { Username = "BrireTo", Text = "maintenance" });
            // Logging the user out closes the stream provider opened by Connect above. The
            // server's text then reaches the base class's Errors as a provider error.
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            Assert.Equal("Logged out by server: maintenance", Errors.Next());
        }

        [Fact]
        public void OnlyAdministratorsWithTheirPasswordGetIn()
        {
            client.Connect("127.0.0.1", Server.Port, "admin", "wrong");
            Assert.Equal("Invalid username or password", Assert.IsType<OnLoggedOut>(events.Next()).Reason);
            // Waits for the refused connection to close before the same client connects again.
            WaitFor(() => !client.IsConnected);

            client.Connect("127.0.0.1", Server.Port, "BrireTo", "BrireTo");
            Assert.Equal("User BrireTo is not an administrator", Assert.IsType<OnLoggedOut>(events.Next()).Reason);
        }
    }
}
