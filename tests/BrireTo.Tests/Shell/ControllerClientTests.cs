/*
 * Runs a controller server on a free port and lets a QuantControllerManager connect to it from a
 * settings file. It checks three things: the client connects with the file's username, a framework
 * event is forwarded through the controller logger, and a text command sent by the server reaches
 * both the client and the framework dispatcher. Waits allow 10 seconds for each asynchronous step.
 * Cleanup disconnects the client, stops the server and disposes the global framework.
 */
using System;
using System.IO;
using BrireTo.PCC;
using BrireTo.Shared;
using BrireTo.Shared.QuantController;
using Xunit;

namespace BrireTo.Tests.Shell
{
    [Collection("Shell")]
    public class ControllerClientTests
    {
        [Fact]
        public void ClientReachesControllerForwardsEventsAndReceivesCommands()
        {
            // Port 0 lets the server pick its port, which is then written into the settings file.
            var server = new ControllerServer.Server(0);
            server.Start();
            Global.Framework = new Framework();
            var file = new FileInfo(Path.Combine(ShellTestSupport.NewTempFolder().FullName, "quantcontroller.xml"));
            File.WriteAllText(file.FullName, "<?xml version=\"1.0\" encoding=\"utf-8\"?><quant_controller><settings>" +
                "<host>127.0.0.1</host><port>" + server.Port + "</port><username>trader</username><password>pw</password>" +
                "<update_status_interval>1</update_status_interval><auto_connect>true</auto_connect></settings></quant_controller>");
            QuantControllerManager manager = null;
            try
            {
                // auto_connect in the settings starts the client
                manager = new QuantControllerManager("BrireTo", file);
                // Constructing the manager reads the file, so the username comes from its
                // settings.
                Assert.Equal("trader", manager.Client.Username);
                Assert.True(ShellTestSupport.WaitFor(() => manager.Client.IsConnected, 10));
                // The server lists the client under the name given to the manager.
                Assert.Equal(new[] { "BrireTo" }, server.Clients);

                // Adding this logger is what forwards framework events to the controller.
                Global.Framework.EventLoggerManager.Add(new CONTROLLERLogger(Global.Framework, manager.Client));
                Global.Framework.EventManager.OnEvent(new Trade(new DateTime(2024, 1, 2), 4, 1, 100.5, 10, 1));
                // GetEvents gives a count first and text second. The forwarded trade must raise
                // the count and appear as text starting "Trade ".
                Assert.True(ShellTestSupport.WaitFor(() => server.GetEvents("BrireTo").Item1 >= 1, 10));
                Assert.StartsWith("Trade ", server.GetEvents("BrireTo").Item2);

                string received = null;
                OnUserCommand command = null;
                // The command is checked on both sides: as the client's OnCommand text and as an
                // OnUserCommand event on the framework dispatcher.
                manager.Client.OnCommand += (s, e) => received = ((TextInfo)e.Command.Obj).Content;
                Global.Framework.EventManager.Dispatcher.NewEvent += (s, e) => { if (e is OnUserCommand c) command = c; };
                // Send returns a positive value when the command went out to the named client.
                Assert.True(server.Send("BrireTo", "stop strategy") > 0);
                Assert.True(ShellTestSupport.WaitFor(() => received != null && command != null, 10));
                Assert.Equal("stop strategy", received);
                Assert.Equal("stop strategy", command.Command);
            }
            finally
            {
                // manager stays null if its constructor threw, hence the null-conditional.
                manager?.Client.Disconnect();
                server.Stop();
                Global.Framework.Dispose();
            }
        }
    }
}
