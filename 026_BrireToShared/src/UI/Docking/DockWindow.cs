using BrireTo.Docking.WinForms;

namespace BrireTo.Shared
{
    /// <summary>
    /// A dock window of the shell whose refreshing can be held back while a strategy runs fast
    /// (the main form suspends all of them, and windows opened meanwhile start suspended).
    /// </summary>
    public class DockWindow : DockControl, IPropertyEditable
    {
        /// <summary>
        /// Set while updates are suspended; read by windows as they open.
        /// </summary>
        public static bool UpdateSuspended { get; set; }

        /// <summary>
        /// Whether this window's updates are held back now.
        /// </summary>
        public bool IsUpdateSuspended { get; private set; }

        protected override void OnInit()
        {
            IsUpdateSuspended = UpdateSuspended;
            base.OnInit();

            // the hosted control gets the framework, this window as its owner and the key as its argument
            // and shows its objects in the properties pane through this window
            if (Control is BrireTo.Controls.FrameworkControl control)
            {
                control.Init(Global.Framework, this, Key == null ? new object[0] : new[] { Key });
                control.ShowProperties += (sender, focus) => Global.ToolWindowManager.ShowProperties(this, focus);
            }
        }

        object IPropertyEditable.PropertyObject => (Control as BrireTo.Controls.FrameworkControl)?.PropertyObject;

        protected override void OnClosing()
        {
            (Control as BrireTo.Controls.FrameworkControl)?.Close(new System.ComponentModel.CancelEventArgs());
            base.OnClosing();
        }

        public virtual void SuspendUpdates()
        {
            IsUpdateSuspended = true;
        }

        public virtual void ResumeUpdates()
        {
            IsUpdateSuspended = false;
        }
    }
}
