/*
 * Checks a release feed for a newer product version and reports the result through a tray icon.
 * GetReleases downloads the feed XML, turns each release and its notes into ReleaseInfo objects
 * and sorts them newest first. CheckForUpdates compares the newest version with the running
 * product version. It then marshals onto the main form's thread to show a balloon, either
 * announcing the update or reporting the failure. The icon's Tag carries the releases or the
 * exception, and clicking the icon or balloon reads it to show the update dialog or an error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BrireTo.Xml;

namespace BrireTo.Shared
{
    public class UpdateManager
    {
        #region Fields

        /// <summary>
        /// Created lazily on the UI thread and then reused for every later notification.
        /// </summary>
        private NotifyIcon ntiUpdates;

        #endregion

        #region Constructors

        public UpdateManager()
        {
            ntiUpdates = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every network, XML or version-parse failure propagates to the caller. The sort compares
        /// Y to X, which gives descending order: versions 1.2, 1.10 and 1.9 come back as 1.10, 1.9,
        /// 1.2, because Version compares each part numerically.
        /// </summary>
        public ReleaseInfo[] GetReleases(string uri)
        {
            // Download data
            WebClient client = new WebClient();
            byte[] data = client.DownloadData(uri);

            // Load data document
            DataXmlDocument document = new DataXmlDocument();
            document.Load(new MemoryStream(data));

            // Create release info
            List<ReleaseInfo> releases = new List<ReleaseInfo>();
            foreach (ReleaseXmlNode releaseNode in document.Releases)
            {
                // Create release info
                ReleaseInfo release = new ReleaseInfo();
                release.Version = releaseNode.Version;
                release.Date = releaseNode.Date;
                release.Url86 = releaseNode.Url86;
                release.Url64 = releaseNode.Url64;

                // Create note info
                List<NoteInfo> notes = new List<NoteInfo>();
                foreach (NoteXmlNode noteNode in releaseNode.Notes)
                {
                    // Create note info
                    NoteInfo note = new NoteInfo();
                    note.Text = noteNode.Text;

                    // Add it to notes
                    notes.Add(note);
                }
                release.Notes = notes.ToArray();

                // Add to list
                releases.Add(release);
            }

            // Sort from the newest to oldest
            releases.Sort((releaseX, releaseY) => releaseY.Version.CompareTo(releaseX.Version));

            // Return array
            return releases.ToArray();
        }

        /// <summary>
        /// The state argument is not used. The method blocks for three seconds before contacting
        /// the feed. A missing "rnURL" setting, a download failure or a bad feed all end in the
        /// catch block and are reported as a warning balloon rather than thrown.
        /// </summary>
        public void CheckForUpdates(object state)
        {
            // Sleep a little time
            Thread.Sleep(TimeSpan.FromSeconds(3));

            try
            {
                // Get URL
                string uri = ConfigurationManager.AppSettings["rnURL"];

                // Get release notes
                ReleaseInfo[] releases = GetReleases(uri);
                // An empty feed shows nothing. Otherwise only the first release, which is the
                // newest after sorting, is compared.
                if (releases.Length == 0)
                    return;

                // Check for new version
                if (releases[0].Version > Global.Setup.Product.Version)
                {
                    // Kept as a delegate so that all NotifyIcon work happens on the main form's
                    // thread.
                    Action action = () =>
                    {
                        // Create notification icon
                        InitNotifyIcon();
                        ntiUpdates.Tag = releases;
                        ntiUpdates.Text = $"New version of {Application.ProductName} is available.";
                        ntiUpdates.BalloonTipIcon = ToolTipIcon.Info;
                        ntiUpdates.BalloonTipTitle = $"{Application.ProductName} Updates";
                        ntiUpdates.BalloonTipText = $"New version of {Application.ProductName} is available. Click icon for details...";

                        // Show notify icon
                        ShowNotifyIcon();
                    };

                    // Invoke blocks until the action has run on the UI thread. An exception thrown
                    // inside it is raised again here and falls into the catch below.
                    Global.MainForm.Invoke(action);
                }
            }
            catch (Exception e)
            {
                // Storing the exception in Tag lets the click handler show its message later.
                Action action = () =>
                {
                    // Create notification icon
                    InitNotifyIcon();
                    ntiUpdates.Tag = e;
                    ntiUpdates.BalloonTipIcon = ToolTipIcon.Warning;
                    ntiUpdates.BalloonTipTitle = $"{Application.ProductName} Updates";
                    ntiUpdates.BalloonTipText = $"Error checking for updates. Click icon for details...";

                    // Show notify icon
                    ShowNotifyIcon();
                };

                Global.MainForm.Invoke(action);
            }
        }

        /// <summary>
        /// Creating the icon only once keeps the Click and BalloonTipClicked handlers from being
        /// attached more than once.
        /// </summary>
        private void InitNotifyIcon()
        {
            if (ntiUpdates == null)
            {
                // New NotifyIcon
                ntiUpdates = new NotifyIcon();
                ntiUpdates.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                ntiUpdates.Click += ntiUpdates_Click;
                ntiUpdates.BalloonTipClicked += ntiLicense_BalloonTipClicked;
            }
        }

        private void ShowNotifyIcon()
        {
            ntiUpdates.Visible = true;
            // The balloon timeout is given in milliseconds, here 7000.
            ntiUpdates.ShowBalloonTip((int)TimeSpan.FromSeconds(7).TotalMilliseconds);
        }

        private void ntiUpdates_Click(object sender, EventArgs e)
        {
            OnNotifyIconClicked(sender, e);
        }

        private void ntiLicense_BalloonTipClicked(object sender, EventArgs e)
        {
            OnNotifyIconClicked(sender, e);
        }

        /// <summary>
        /// The icon is hidden first. Tag then decides what to show: an Exception brings up a
        /// message box, and a ReleaseInfo array opens CheckForUpdatesForm modally over the main
        /// form. Any error here is swallowed so that a click never throws.
        /// </summary>
        private void OnNotifyIconClicked(object sender, EventArgs e)
        {
            // Catch errors
            try
            {
                // Hide the NotifyIcon
                ntiUpdates.Visible = false;

                // Activate main form
                Global.MainForm.Activate();

                // Check for error, of course that would be unusual
                if (ntiUpdates.Tag is Exception)
                {
                    Exception error = (Exception)ntiUpdates.Tag;
                    MessageBox.Show(Global.MainForm, error.Message, "Error Checking For Updates", MessageBoxButtons.OK,MessageBoxIcon.Error);
                }

                // Check for updates, show him
                if (ntiUpdates.Tag is ReleaseInfo[])
                {
                    // Create CheckForUpdatesForm
                    ReleaseInfo[] releases = (ReleaseInfo[])ntiUpdates.Tag;
                    // The dialog is disposed right after ShowDialog returns, because modal forms
                    // are not disposed automatically when they close.
                    CheckForUpdatesForm form = new CheckForUpdatesForm(false) { Releases = releases };

                    // Show form
                    form.ShowDialog(Global.MainForm);

                    // Clean up resources
                    form.Dispose();
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
