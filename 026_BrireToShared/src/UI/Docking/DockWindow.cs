using BrireTo.Docking.WinForms;

namespace BrireTo.Shared
{
    /// <summary>
    /// A dock window of the shell whose refreshing can be held back while a strategy runs fast
    /// (the main form suspends all of them, and windows opened meanwhile start suspended).
    /// </summary>
    public class DockWindow : DockControl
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
