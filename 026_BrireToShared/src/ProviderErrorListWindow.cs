/*
 * Docks a provider error list and refreshes it on each timer-manager tick, registering in the
 * constructor and unregistering when the window closes.
 */
using System.Windows.Forms;
using BrireTo.Controls.Providers;

namespace BrireTo.Shared
{
	public partial class ProviderErrorListWindow : DockWindow, IUpdatableToolWindow
	{
		public ProviderErrorListWindow()
		{
		  InitializeComponent();
		  Global.TimerManager.Add(this);
		}

		void IUpdatableToolWindow.Update()
		{
		  providerErrorList1.UpdateGUI();
		}

		protected override void OnClosing()
		{
		  Global.TimerManager.Remove(this);
		  base.OnClosing();
		}

	}
}
