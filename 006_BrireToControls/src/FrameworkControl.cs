using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireTo.Controls
{
    /// <summary>
    /// Base of the controls a dock window hosts: the window hands it the framework and its
    /// arguments through Init, and closes it through Close.
    /// </summary>
    public class FrameworkControl : DevExpress.XtraEditors.XtraUserControl
    {
        protected Framework framework;
        protected object owner;
        protected object[] args;
        protected ControlSettings settings = new ControlSettings();

        /// <summary>
        /// While true, live (non-simulation) updates are dropped, e.g. while the program loads or
        /// a long operation runs; simulation updates always pass.
        /// </summary>
        public static bool UpdatedSuspened { get; set; }

        /// <summary>
        /// Asks the host to show PropertyObject; the flag says whether to move the focus there.
        /// </summary>
        public event Action<FrameworkControl, bool> ShowProperties;

        public Framework Framework => framework;
        public ControlSettings Settings => settings;
        public bool IsInitialized { get; private set; }
        public bool IsClosing { get; private set; }

        /// <summary>
        /// The object whose properties the host shows for this control; none by default.
        /// </summary>
        public virtual object PropertyObject => null;

        /// <summary>
        /// Gives the control its framework (the current one when null), its owner and its
        /// arguments, then lets it set itself up in OnInit.
        /// </summary>
        public void Init(Framework framework, object owner, params object[] args)
        {
            this.framework = framework ?? Framework.Current;
            this.owner = owner;
            this.args = args ?? new object[0];
            OnInit();
            IsInitialized = true;
        }

        public void Close(CancelEventArgs args)
        {
            if (IsClosing)
                return;
            OnClosing(args);
            IsClosing = !args.Cancel;
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnClosing(CancelEventArgs args)
        {
        }

        protected void OnShowProperties(bool focus)
        {
            ShowProperties?.Invoke(this, focus);
        }

        /// <summary>
        /// Runs the action on the control's thread: at once when already there (or when the
        /// control has no handle yet), else through BeginInvoke, so a caller on another thread
        /// never waits on the UI.
        /// </summary>
        public void InvokeAction(Action action)
        {
            if (IsDisposed || Disposing)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(action);
                }
                catch (InvalidOperationException)
                {
                    // the handle went away while closing
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Runs the action on the control's thread and waits for it: at once when already there
        /// (or when the control has no handle yet).
        /// </summary>
        public void InvokeAndWait(Action action)
        {
            if (InvokeRequired && IsHandleCreated)
                Invoke(action);
            else
                action();
        }
    }
}
