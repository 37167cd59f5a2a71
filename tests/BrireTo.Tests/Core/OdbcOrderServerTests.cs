/*
 * Tests the ODBC order server against a running MariaDB in MySQL mode. Each instance names a
 * random database and opens servers through Open, which records them. Dispose closes those
 * servers, drops the database over a connection made from the server part only, and disposes the
 * framework. Saves are written in the background, so the tests read through LoadWhen, which polls
 * Load until enough messages arrive or ten seconds pass. The cases cover series ids across a
 * reopen, a round trip of command, report and account messages, a save made before Open, and the
 * upgrade of a table from before versioning.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace BrireTo.Tests.Core
{
    /// <summary>
    /// The ODBC order server in MySQL mode on MariaDB through unixODBC (.ci/mariadb.sh starts the server and
    /// makes the user). BRIRETO_MARIADB_ODBC overrides the server part of the connection string. Each test
    /// gets a database of its own, which the order server creates and the test drops.
    /// </summary>
    public class OdbcOrderServerTests : IDisposable
    {
        /// <summary>
        /// The environment variable replaces the whole server part, so it must end with a
        /// semicolon, because the database clause is appended to it.
        /// </summary>
        private static readonly string Server = Environment.GetEnvironmentVariable("BRIRETO_MARIADB_ODBC")
            ?? "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;UID=brireto;PWD=brireto;";

        /// <summary>
        /// Twelve hex characters of a new GUID give each instance its own database, so tests never
        /// share tables.
        /// </summary>
        private readonly string database = "brireto_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly Framework framework = new Framework("Test");
        private readonly List<OdbcOrderServer> servers = new List<OdbcOrderServer>();

        public OdbcOrderServerTests()
        {
            // Fails here, with the driver's message, when MariaDB or the ODBC driver is missing.
            using (var connection = new OdbcConnection(Server))
                connection.Open();
        }

        /// <summary>
        /// Appends this instance's database and MySQL=1 to the server part; every server and
        /// Execute call uses this string.
        /// </summary>
        private string ConnectionString => Server + "DATABASE=" + database + ";MySQL=1;";

        private OdbcOrderServer Open()
        {
            var server = new OdbcOrderServer(framework, ConnectionString);
            // The server is recorded before Open so that Dispose closes it even when the assert
            // below fails.
            servers.Add(server);
            server.Open();
            Assert.True(server.IsOpen, "the order server did not open " + database + " (see its output)");
            return server;
        }

        /// <summary>
        /// Runs one statement on a fresh connection to the test database; the upgrade test uses it
        /// to roll the schema back.
        /// </summary>
        private void Execute(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                new OdbcCommand(sql, connection).ExecuteNonQuery();
            }
        }

        private static List<ExecutionMessage> LoadWhen(OdbcOrderServer server, string series, int count)
        {
            var watch = Stopwatch.StartNew();
            List<ExecutionMessage> messages;
            // Polls every 20 ms. After about 10 s it returns whatever was loaded even if count was
            // not reached, so the caller's assert reports the short list.
            while ((messages = server.Load(series)).Count < count && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            return messages;
        }

        public void Dispose()
        {
            // The servers close before the drop, so nothing of theirs still uses the database.
            foreach (var server in servers)
                server.Close();
            // Connects with the server part only, so the drop does not depend on the database
            // being dropped.
            using (var connection = new OdbcConnection(Server))
            {
                connection.Open();
                new OdbcCommand("DROP DATABASE IF EXISTS `" + database + "`", connection).ExecuteNonQuery();
            }
            framework.Dispose();
        }

        [Fact]
        public void Open_CreatesMissingDatabase_AndSeriesIdsSurviveReopen()
        {
            var server = Open();
            int orders = server.Get("orders");
            // Asking again for the same series gives back the same id, not a new one.
            Assert.Equal(orders, server.Get("orders"));
            server.Close();

            server = Open();
            // After Close and a fresh Open, the id is read back from the database rather than
            // assigned again.
            Assert.Equal(orders, server.Get("orders"));
            int other = server.Get("other");
            Assert.NotEqual(orders, other);
            // A second series gets its own id, and that id is not zero.
            Assert.NotEqual(0, other);
        }

        [Fact]
        public void Save_WritesInBackground_AndLoadReadsEachSeriesBack()
        {
            var server = Open();
            int series = server.Get("orders");
            // The 123 ms in this time check that stored times keep their milliseconds.
            var time = new DateTime(2024, 3, 5, 14, 30, 15, 123);
            var command = new ExecutionCommand
            {
                Id = 11, OrderId = 7, ClOrderId = "c7", Symbol = "ABC", Type = ExecutionCommandType.Replace,
                OrdType = OrderType.Limit, Side = OrderSide.Sell, Qty = 150m, Price = 12.5, TransactTime = time,
                MinQty = 10m, ExecInst = "G", ClientID = "client-1", DateTime = time
            };
            var report = new ExecutionReport
            {
                OrderId = 7, ExecType = ExecType.Trade, OrdStatus = OrderStatus.PartiallyFilled, CumQty = 50m,
                LeavesQty = 100m, LastPx = 12.4, Commission = 0.75, ExecId = "e1", Text = "part"
            };
            var account = new AccountReport(time, 3, CurrencyId.EUR, -25.5, TxType.Fee, "fee") { IsAccountCurrencyChanged = true };
            server.Save(command, series);
            server.Save(report, series);
            server.Save(account, series);
            // Saved without a series, so Load(null) reads it and Load("orders") does not.
            server.Save(new ExecutionCommand { OrderId = 99 });

            // Waits for the three messages of the series, which come back in the order they were
            // saved.
            var messages = LoadWhen(server, "orders", 3);

            Assert.Equal(3, messages.Count);
            Assert.All(messages, m => Assert.True(m.IsLoaded));
            var c = Assert.IsType<ExecutionCommand>(messages[0]);
            Assert.Equal(new object[] { 11, 7, "c7", "ABC", ExecutionCommandType.Replace, OrderType.Limit, OrderSide.Sell, 150m, 12.5, time, 10m, "G", "client-1", time },
                new object[] { c.Id, c.OrderId, c.ClOrderId, c.Symbol, c.Type, c.OrdType, c.Side, c.Qty, c.Price, c.TransactTime, c.MinQty, c.ExecInst, c.ClientID, c.DateTime });
            var r = Assert.IsType<ExecutionReport>(messages[1]);
            Assert.Equal(new object[] { 7, ExecType.Trade, OrderStatus.PartiallyFilled, 50m, 100m, 12.4, 0.75, "e1", "part" },
                new object[] { r.OrderId, r.ExecType, r.OrdStatus, r.CumQty, r.LeavesQty, r.LastPx, r.Commission, r.ExecId, r.Text });
            var a = Assert.IsType<AccountReport>(messages[2]);
            Assert.Equal(new object[] { 3, (int)CurrencyId.EUR, -25.5, TxType.Fee, true, "fee", time },
                new object[] { a.PortfolioId, a.CurrencyId, a.Amount, a.TxType, a.IsAccountCurrencyChanged, a.Text, a.DateTime });
            // The message saved without a series is the only one in the unnamed series.
            Assert.Equal(99, Assert.Single(LoadWhen(server, null, 1)).OrderId);
            Assert.Empty(server.Load("unknown"));
        }

        [Fact]
        public void Save_BeforeOpen_DoesNotStopTheWriter()
        {
            // Built without Open, so the first Save has no open database to write to.
            var server = new OdbcOrderServer(framework, ConnectionString);
            servers.Add(server);
            server.Save(new ExecutionCommand { OrderId = 1 });
            // The pause gives the background writer time to take up the first message before Open.
            Thread.Sleep(500);

            server.Open();
            server.Save(new ExecutionCommand { OrderId = 2 });

            // Only the message saved after Open is found, which shows the writer still runs after
            // the earlier Save.
            Assert.Equal(2, Assert.Single(LoadWhen(server, null, 1)).OrderId);
        }

        [Fact]
        public void Open_UpgradesTableFromBeforeVersions()
        {
            var instrument = new Instrument(InstrumentType.Stock, "XYZ", "XYZ Corp", CurrencyId.GBP);
            framework.InstrumentManager.Add(instrument);
            var server = Open();
            // The command carries only the instrument id and USD; it is saved before the layout is
            // rolled back.
            server.Save(new ExecutionCommand { OrderId = 5, InstrumentId = instrument.Id, CurrencyId = CurrencyId.USD });
            Assert.Single(LoadWhen(server, null, 1));
            server.Close();
            // The layout before versioning: no versions table, none of the columns of version 1 and later.
            Execute("DROP TABLE versions");
            Execute("ALTER TABLE MESSAGES DROP COLUMN messageId_, DROP COLUMN transactTime_, DROP COLUMN symbol_, DROP COLUMN clientIDstr_, "
                + "DROP COLUMN minQty_, DROP COLUMN pegDifference_, DROP COLUMN execInst_, DROP COLUMN amount_, "
                + "DROP COLUMN isAccountCurrencyChanged, DROP COLUMN txType");

            server = Open();
            // The upgraded table must accept an account report, which needs the restored txType
            // column.
            server.Save(new AccountReport(DateTime.Today, 1, CurrencyId.USD, 10, TxType.Transfer, null));

            var messages = LoadWhen(server, null, 2);
            Assert.Equal(2, messages.Count);
            var c = Assert.IsType<ExecutionCommand>(messages[0]);
            // The symbol and currency expected are the instrument's, XYZ and GBP, not the USD
            // saved on the command.
            Assert.Equal(new object[] { 5, "XYZ", (int)CurrencyId.GBP }, new object[] { c.Id, c.Symbol, c.CurrencyId });
            Assert.Equal(TxType.Transfer, Assert.IsType<AccountReport>(messages[1]).TxType);
        }
    }
}
