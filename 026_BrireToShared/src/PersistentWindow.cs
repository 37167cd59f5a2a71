/*
 * Binds a docked window to a control that implements IPersistentControl, giving the window, its
 * panel and the control one shared title and GUID. SetArgs does this for a newly opened window,
 * and AfterApplyWorkspace restores it from the panel ID after a workspace is applied. OnClosing
 * has the control save its settings.
 */
using System;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Shared;

namespace BrireTo.Shared
{
	/// <summary>
	/// Represents a persistent window type in the application docking system.
	/// </summary>
	public class PersistentWindow : DockWindow
	{
		private BrireTo.Controls.IPersistentControl persistentControl { get { return this.Control as BrireTo.Controls.IPersistentControl; } }

		#region Initialization

		public PersistentWindow()
		{
			this.UseGuidAsKey = true;
		}

		#endregion

		#region Public Methods

		public void SetArgs(BrireTo.Controls.IPersistentArgs args)
		{
			if (persistentControl == null)
			{
				throw new ArgumentNullException("persistentControl", "Control is null or is not type of IPersistentControl");
			}

			Guid guid = args.GetGUID();
			this.Text = args.Text;
            Panel.Text = this.Text;
            Panel.ID = guid;

            persistentControl.Name = this.Text;
            // The GUID is set before SetArgs, so the control already carries the panel's identity
            // when it processes the arguments.
            persistentControl.SetGuid(guid);
			persistentControl.SetArgs(args);
		}

        #endregion

        #region Overrides

		public override void AfterApplyWorkspace()
		{
            persistentControl.Name = this.Text;
            persistentControl.SetGuid(Panel.ID);

            // Settings are loaded only when IsInitializedFromGUI is false, so a control that is
            // already set up is left as it is.
            if (!persistentControl.IsInitializedFromGUI)
            {
                persistentControl.LoadSettings();
            }

            base.AfterApplyWorkspace();
		}

		protected override void OnClosing()
		{
			persistentControl.SaveSettings();

			base.OnClosing();
		}

		#endregion
	}
}
