/*
 * Shows release information in a dialog. OnLoad uses Releases as set by the caller or fetches them
 * through UpdateManager, then fills a read-only text box with the output of GetText. GetText is
 * static and depends only on its arguments and the process bitness.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Shared
{
    /// <summary>
    /// Lists the releases from the release notes (the rnURL setting), newest first, and says
    /// whether one is newer than the running version; with showReleaseNotes every release's notes
    /// are listed, otherwise only those of newer releases.
    /// </summary>
    public class CheckForUpdatesForm : XtraForm
    {
        private readonly bool showReleaseNotes;
        private TextBox txtReleases;
        private SimpleButton btnClose;

        public CheckForUpdatesForm(bool showReleaseNotes)
        {
            this.showReleaseNotes = showReleaseNotes;
            InitializeComponent();
            // The caption follows the same flag that GetText receives.
            Text = showReleaseNotes ? "Release Notes" : "Check For Updates";
        }

        /// <summary>
        /// The releases to show; when not set, the form reads them as it loads.
        /// </summary>
        public ReleaseInfo[] Releases { get; set; }

        /// <summary>
        /// The text the form shows for the releases and the running version.
        /// </summary>
        public static string GetText(ReleaseInfo[] releases, Version current, bool showReleaseNotes)
        {
            var text = new StringBuilder();
            // Only the first release is compared with current, so an empty array reports the
            // running version as the latest.
            bool newer = releases.Length > 0 && releases[0].Version > current;
            text.AppendLine(newer
                ? string.Format("Version {0} is available (you have {1}).", releases[0].Version, current)
                : string.Format("You have the latest version ({0}).", current));
            foreach (ReleaseInfo release in releases)
            {
                // The break relies on the newest-first order: with current 2.1 and releases 2.3,
                // 2.2, 2.1, only 2.3 and 2.2 are listed.
                if (!showReleaseNotes && release.Version <= current)
                    break;
                text.AppendLine();
                text.AppendLine(string.Format("{0} ({1:d})", release.Version, release.Date));
                foreach (NoteInfo note in release.Notes)
                    text.AppendLine("  - " + note.Text);
                // A 64-bit process shows Url64 and falls back to Url86, a 32-bit one does the
                // reverse, and the line is left out when both are null.
                if (release.Url64 != null || release.Url86 != null)
                    text.AppendLine("  " + (Environment.Is64BitProcess ? release.Url64 ?? release.Url86 : release.Url86 ?? release.Url64));
            }
            return text.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (Releases == null)
                    Releases = new UpdateManager().GetReleases(ConfigurationManager.AppSettings["rnURL"]);
                txtReleases.Text = GetText(Releases, Global.Setup.Product.Version, showReleaseNotes);
            }
            catch (Exception ex)
            {
                // A failure while fetching or formatting shows its message in the box, and the
                // form still opens.
                txtReleases.Text = "Error checking for updates: " + ex.Message;
            }
            // base.OnLoad runs after the text is set, so Load event handlers see the filled box.
            base.OnLoad(e);
        }

        /// <summary>
        /// The anchors stretch the text box with the form and keep the button at the bottom right.
        /// As the CancelButton with DialogResult.Cancel, Escape or Close ends a modal showing.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtReleases = new TextBox();
            this.btnClose = new SimpleButton();
            this.SuspendLayout();
            this.txtReleases.Multiline = true;
            this.txtReleases.ReadOnly = true;
            this.txtReleases.ScrollBars = ScrollBars.Vertical;
            this.txtReleases.Location = new Point(12, 12);
            this.txtReleases.Size = new Size(460, 300);
            this.txtReleases.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtReleases.Name = "txtReleases";
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(397, 320);
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "Close";
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(484, 355);
            this.Controls.Add(this.txtReleases);
            this.Controls.Add(this.btnClose);
            this.Name = "CheckForUpdatesForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
