using System;
using DevExpress.XtraEditors;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace BrireTo.Shared.Licensing
{
    /// <summary>
    /// Provides methods for license management
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseManager()
        {
            // Initialize
            ntiLicense = null;
        }

        /// <summary>
        /// Enables the application's license status monitor to proactively notify 
        /// the user when the licesne is going to expire or is using an unlicensed 
        /// version of the software.
        /// </summary>
        public void EnableLicenseStatusMonitor()
        {
            // Subscribe events
            Global.MainForm.Disposed += new EventHandler(MainForm_Disposed);

            // Start thread
            Thread thread = new Thread(new ParameterizedThreadStart(LicenseStatusMonitorThread));
            // The thread name identifies the monitor in the debugger's thread list.
            thread.Name = "LicenseStatusMonitor";
            // The loop mostly sleeps, so it does not need to compete with the UI thread.
            thread.Priority = ThreadPriority.BelowNormal;
            // As a background thread, the endless loop below does not keep the process alive once
            // the main form closes.
            thread.IsBackground = true;
            thread.Start();
        }

        #region Private Members

        /// <summary>
        /// Monitors the application's license status and proactively notifies the user of issues.
        /// </summary>
        /// <param name="obj">Thread data</param>
        private void LicenseStatusMonitorThread(object obj)
        {
            // Any exception, including one from Invoke after the main form is gone, ends the
            // monitor thread without notice.
            try
            {
                // Wait 10 seconds
                Thread.Sleep(TimeSpan.FromSeconds(10));

                // Enter thread execution loop
                while (true)
                {
                    // Get license
                    ILicenseInfo licenseInfo = Global.Framework.LicenseManager.GetLicense();

                    // Check license
                    if (licenseInfo.Licensed == true)
                    {
                        // Check if there is an expiration date
                        if (licenseInfo.ExpirationDateLockEnabled == true)
                        {
                            // Check if less than 5 days
                            int daysRemaining = (int)(licenseInfo.ExpirationDate - DateTime.Now).TotalDays + 1;
                            // Whole days are counted up, e.g. 4.3 days left truncates to 4, then
                            // adds 1 to give 5, so a warning is shown. A date already past also
                            // gives 5 or less, so the warning repeats every cycle.
                            if (daysRemaining <= 5)
                            {
                                // Show notification
                                Action action = delegate ()
                                {
                                    // Initialize notify icon
                                    InitNotifyIcon();

                                    // Configure notify icon properties
                                    ntiLicense.Text = string.Format("{0} license will expire in {1} days(s)", Application.ProductName, daysRemaining);
                                    // NotifyIcon limits Text to 63 characters and throws if it is
                                    // longer, so a long product name would end the monitor through
                                    // the catch-all.
                                    ntiLicense.BalloonTipIcon = ToolTipIcon.Warning;
                                    ntiLicense.BalloonTipTitle = string.Format("{0} license", Application.ProductName);
                                    ntiLicense.BalloonTipText = string.Format("The license will expire in {0} day(s).{1}Click icon to view details...", daysRemaining, Environment.NewLine);

                                    // Show notify icon
                                    ShowNotifyIcon();
                                };
                                // The icon is created and changed only on the UI thread. Invoke
                                // blocks this thread until the delegate has run.
                                Global.MainForm.Invoke(action);
                            }
                        }
                    }
                    else
                    {
                        // Compute days remaining
                        int daysRemaining = licenseInfo.EvaluationTime - licenseInfo.EvaluationTimeCurrent + 1;

                        // Show notification
                        Action cb = delegate ()
                        {
                            // Initialize notify icon
                            InitNotifyIcon();

                            // Configure notify icon properties
                            ntiLicense.Text = string.Format("{0} demo will expire in {1} day(s)", Application.ProductName, daysRemaining);
                            ntiLicense.BalloonTipIcon = ToolTipIcon.Info;
                            ntiLicense.BalloonTipTitle = string.Format("{0} license", Application.ProductName);
                            // An unlicensed copy is reported every cycle, whatever the number of
                            // days remaining.
                            ntiLicense.BalloonTipText = string.Format("You are using an unlicensed copy of {0}.{1}Demo will expire in {2} day(s).", 
                                Application.ProductName,
                                Environment.NewLine,
                                daysRemaining);

                            // Show notify icon
                            ShowNotifyIcon();
                        };
                        // Same UI-thread rule as above; the icon and its handlers belong to the
                        // main form's message loop.
                        Global.MainForm.Invoke(cb);
                    }

                    // Wait 24 hours
                    DateTime started = DateTime.Now;
                    // Sleeping in one-minute steps against the clock means a changed system clock
                    // shortens or lengthens the daily wait.
                    while (DateTime.Now - started < TimeSpan.FromDays(1))
                    {
                        // Wait 1 minute
                        Thread.Sleep(TimeSpan.FromMinutes(1));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initializes the notify icon
        /// </summary>
        private void InitNotifyIcon()
        {
            // Check if disposed
            if (ntiLicense == null)
            {
                // Initialize notify icon
                ntiLicense = new NotifyIcon();
                // The icon is created only once and reused on every later cycle. A tray icon needs
                // an Icon to appear, so it takes the executable's own icon.
                ntiLicense.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                // Clicking the icon and clicking its balloon both open the same dialog.
                ntiLicense.Click += new EventHandler(ntiLicense_Click);
                ntiLicense.BalloonTipClicked += new EventHandler(ntiLicense_BalloonTipClicked);
            }
        }

        /// <summary>
        /// Displays the notify icon
        /// </summary>
        private void ShowNotifyIcon()
        {
            // Show icon
            ntiLicense.Visible = true;

            // Show balloon tip
            ntiLicense.ShowBalloonTip((int)(TimeSpan.FromSeconds(10).TotalMilliseconds));
        }

        /// <summary>
        /// Called when the notify icon is clicked
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void ntiLicense_Click(object sender, EventArgs e)
        {
            // Invoke handler
            OnNotifyIconClicked(sender, e);
        }

        /// <summary>
        /// Called when the notify icon's balloon tip text is clicked
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void ntiLicense_BalloonTipClicked(object sender, EventArgs e)
        {
            // Invoke handler
            OnNotifyIconClicked(sender, e);
        }

        /// <summary>
        /// Called when the notify icon is clicked
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void OnNotifyIconClicked(object sender, EventArgs e)
        {
            // Failures while opening the dialog are ignored, so a click never raises an error.
            try
            {
                // Hide icon
                ((NotifyIcon)sender).Visible = false;

                // Activate
                Global.MainForm.Activate();

                // Show license dialog
                LicenseForm form = new LicenseForm();
                // The call blocks until the dialog closes, with the main form as owner.
                form.ShowDialog(Global.MainForm);
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                form.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called when the main form is disposed
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void MainForm_Disposed(object sender, EventArgs e)
        {
            // Dispose license manager
            try
            {
                // Check if notify icon has been initialized
                if (ntiLicense != null)
                {
                    // Dispose notify icon
                    ntiLicense.Dispose();
                }
            }
            catch
            {
            }
        }

        #region Private Fields

        /// <summary>
        /// The license notify icon
        /// </summary>
        private NotifyIcon ntiLicense;

        #endregion

        #endregion
    }
}
