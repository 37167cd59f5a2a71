using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using BrireTo.Controls;

namespace BrireTo.Docking.WinForms
{
    /// <summary>
    /// A window of the dock manager: a user control shown in a dock panel of its own. The manager
    /// creates it (IDockManager.Open), sets its key and calls OnInit; closing calls OnClosing.
    /// </summary>
    public class DockControl : DevExpress.XtraEditors.XtraUserControl
    {
        private ControlSettings settings;

        public DockControl()
        {
            InitialDockLocation = DockingStyle.Fill;
            PersistState = true;
        }

        /// <summary>
        /// What the window shows (an instrument, a provider, a GUID string...); windows of one
        /// type are told apart by it. Set before OnInit.
        /// </summary>
        [Browsable(false)]
        public object Key { get; internal set; }

        /// <summary>
        /// Windows keyed by a GUID string: the dock panel carries the GUID as its ID, so a restored
        /// layout gives the window back the same GUID (and its saved state).
        /// </summary>
        [Browsable(false)]
        public bool UseGuidAsKey { get; set; }

        /// <summary>
        /// The main control the window hosts.
        /// </summary>
        [Browsable(false)]
        public Control Control { get; set; }

        /// <summary>
        /// The dock panel holding the window; null until the manager opens it.
        /// </summary>
        [Browsable(false)]
        public DockPanel Panel { get; internal set; }

        [Browsable(false)]
        public DockManager Manager { get; internal set; }

        /// <summary>
        /// The window's own values, saved with the manager's settings (windows.settings.xml) under
        /// its type and key.
        /// </summary>
        [Browsable(false)]
        public ControlSettings Settings
        {
            get { return settings ?? (settings = new ControlSettings()); }
            internal set { settings = value; }
        }

        public ImageOptions ImageOptions { get; } = new ImageOptions();

        /// <summary>
        /// Where the window docks when it opens: a side, or Fill for the document area.
        /// </summary>
        public DockingStyle InitialDockLocation { get; set; }

        /// <summary>
        /// Whether the window is part of the saved layout.
        /// </summary>
        public bool PersistState { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (Panel != null)
                    Panel.Text = value;
            }
        }

        internal void Init()
        {
            OnInit();
        }

        internal void Closing()
        {
            OnClosing();
        }

        /// <summary>
        /// Runs once the window is open and keyed.
        /// </summary>
        protected virtual void OnInit()
        {
        }

        /// <summary>
        /// Runs before the window closes, while it is still whole.
        /// </summary>
        protected virtual void OnClosing()
        {
        }

        /// <summary>
        /// Runs after a saved layout has opened the window again.
        /// </summary>
        public virtual void AfterApplyWorkspace()
        {
        }

        /// <summary>
        /// Closes the window through its manager.
        /// </summary>
        /// <param name="removeSettings">forget the window's saved settings too (the user closes
        /// it), rather than keeping them (the program closes it)</param>
        public void Close(bool removeSettings)
        {
            if (Manager != null)
                Manager.Close(this, removeSettings);
            else
                Dispose();
        }

        /// <summary>
        /// Runs the action on the UI thread: through Invoke from another thread, at once on it.
        /// </summary>
        public void InvokeAction(Action action)
        {
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        /// <summary>
        /// Brings the window to the front of its dock area and focuses it.
        /// </summary>
        public new void Show()
        {
            base.Show();
            if (Panel != null)
            {
                Panel.Visible = true;
                // a document comes over the others; a panel docked to a side keeps its place
                if (Panel.Dock == DockingStyle.Fill)
                    Panel.BringToFront();
            }
            Focus();
        }
    }
}
