/*
 * Checks two background services that report through a private tray NotifyIcon: the license
 * monitor and the update checker. The license monitor shows a balloon when the copy is unlicensed.
 * The update checker fetches release notes over HTTP. The tests poll the icon field until the
 * background work sets it, then hide the icon. The update test first runs a check with no server,
 * then serves a fixed release-notes document from a loopback HttpListener at the address the app
 * configuration names.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrireTo.Shared;
using Xunit;

namespace BrireTo.Tests.Shell
{
    [Collection("Shell")]
    public class LicenseAndUpdateTests
    {
        [Fact]
        public void LicenseMonitorShowsTheDemoNoticeWhenUnlicensed()
        {
            Global.Framework = new Framework();
            using (var form = new Form())
            {
                Global.MainForm = form;
                form.Show();
                var manager = new BrireTo.Shared.Licensing.LicenseManager();
                manager.EnableLicenseStatusMonitor();

                // the monitor waits 10 s before its first check
                Assert.True(ShellTestSupport.WaitFor(() => ShellTestSupport.GetField<NotifyIcon>(manager, "ntiLicense")?.Visible == true, 20));
                NotifyIcon icon = ShellTestSupport.GetField<NotifyIcon>(manager, "ntiLicense");
                Assert.Equal(ToolTipIcon.Info, icon.BalloonTipIcon);
                Assert.Contains("You are using an unlicensed copy of", icon.BalloonTipText);
                Assert.Contains("Demo will expire in 1 day(s).", icon.BalloonTipText);
                // Hidden so that no icon stays in the tray after the test.
                icon.Visible = false;
            }
        }

        /// <summary>
        /// The releases are listed oldest first, and GetReleases is expected to return them newest
        /// first. The newer release gives only a 64-bit setup address, so its Url86 reads back as
        /// null.
        /// </summary>
        private const string ReleaseNotes = "<?xml version=\"1.0\" encoding=\"utf-8\"?><data><releases>" +
            "<release version=\"1.2.0.0\" date=\"2024-01-02T00:00:00\"><notes><note>Older</note></notes></release>" +
            "<release version=\"99.1.0.0\" date=\"2024-06-01T00:00:00\" url64=\"http://127.0.0.1/setup64.msi\"><notes><note>Newest</note><note>Fixes</note></notes></release>" +
            "</releases></data>";

        [Fact]
        public void UpdateCheckReadsTheReleaseNotesTheSettingPointsAt()
        {
            Global.Setup = new SetupInfo(new SetupFolders());
            string uri = ConfigurationManager.AppSettings["rnURL"];
            // The setting must point at a loopback address with a port, so the listener below can
            // answer it.
            Assert.StartsWith("http://127.0.0.1:", uri);

            using (var form = new Form())
            {
                Global.MainForm = form;
                form.Show();

                // no server: the check reports its error
                var failed = new UpdateManager();
                ThreadPool.QueueUserWorkItem(failed.CheckForUpdates, null);
                // With nothing listening, the check fails and the icon's Tag holds the Exception
                // instead of releases.
                Assert.True(ShellTestSupport.WaitFor(() => ShellTestSupport.GetField<NotifyIcon>(failed, "ntiUpdates")?.Tag is Exception, 20));
                ShellTestSupport.GetField<NotifyIcon>(failed, "ntiUpdates").Visible = false;

                var listener = new HttpListener();
                // HttpListener prefixes must end in '/', so the prefix is the setting's URL cut
                // just after its last slash.
                listener.Prefixes.Add(uri.Substring(0, uri.LastIndexOf('/') + 1));
                listener.Start();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // Answers every request with the same document until the listener stops.
                    // GetContext then throws, the empty catch takes that exception, and the loop
                    // ends because IsListening is false.
                    while (listener.IsListening)
                    {
                        try
                        {
                            HttpListenerContext context = listener.GetContext();
                            byte[] body = Encoding.UTF8.GetBytes(ReleaseNotes);
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                });
                try
                {
                    var manager = new UpdateManager();
                    ReleaseInfo[] releases = manager.GetReleases(uri);
                    // Versions come back sorted newest first, whatever their order in the XML.
                    Assert.Equal(new[] { new Version(99, 1, 0, 0), new Version(1, 2, 0, 0) }, Array.ConvertAll(releases, p => p.Version));
                    Assert.Equal(new[] { "Newest", "Fixes" }, Array.ConvertAll(releases[0].Notes, p => p.Text));
                    Assert.Equal(new Uri("http://127.0.0.1/setup64.msi"), releases[0].Url64);
                    Assert.Null(releases[0].Url86);

                    ThreadPool.QueueUserWorkItem(manager.CheckForUpdates, null);
                    // A successful check stores the releases in the icon's Tag.
                    Assert.True(ShellTestSupport.WaitFor(() => ShellTestSupport.GetField<NotifyIcon>(manager, "ntiUpdates")?.Tag is ReleaseInfo[], 20));
                    NotifyIcon icon = ShellTestSupport.GetField<NotifyIcon>(manager, "ntiUpdates");
                    Assert.Contains("New version of", icon.BalloonTipText);
                    icon.Visible = false;
                    Assert.StartsWith("Version 99.1.0.0 is available", CheckForUpdatesForm.GetText(releases, Global.Setup.Product.Version, false));
                }
                finally
                {
                    // Stopping in finally ends the server loop even when an assertion fails.
                    listener.Stop();
                }
            }
        }
    }
}
