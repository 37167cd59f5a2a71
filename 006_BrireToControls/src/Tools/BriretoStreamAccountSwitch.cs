/*
 * Keeps a combo box in step with the accounts of provider 47 and switches that provider's account
 * when the user picks another entry. The constructor finds the provider's Account and Accounts
 * properties by reflection and subscribes to provider status changes. It then runs the status
 * handler once, so the box reflects the current state at once. On Connected the handler refills
 * the box on the owner control's thread while a flag mutes the selection handler; any other status
 * disables the box. A user selection disconnects the provider on a worker task, waits for
 * Disconnected, sets the new account and connects again.
 */
using DevExpress.XtraEditors;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BrireTo.Controls.Tools
{
    internal class BriretoStreamAccountSwitch
    {
        private IProvider provider;
        private PropertyInfo propertyAccount;
        private PropertyInfo propertyAccounts;
        private ComboBoxEdit comboBox;
        private Control ownerControl;
        private bool isFreezed;

        public BriretoStreamAccountSwitch(ComboBoxEdit comboBox, Framework framework, Control ownerControl)
        {
            // The same id 47 is tested in the status handler, so the two must change together.
            this.provider = framework.ProviderManager.GetProvider(47);

            // Properties are found by name on the provider's runtime type; GetProperty returns
            // null when no such public property exists.
            this.propertyAccount = provider.GetType().GetProperty("Account");
            this.propertyAccounts = provider.GetType().GetProperty("Accounts");
            framework.EventManager.Dispatcher.ProviderStatusChanged += Dispatcher_ProviderStatusChanged;

            this.comboBox = comboBox;
            this.ownerControl = ownerControl;
            // The box stays disabled until a Connected status has filled it.
            this.comboBox.Enabled = false;
            this.comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;

            // Calling the handler directly with the current status fills and enables the box if
            // the provider is already connected.
            Dispatcher_ProviderStatusChanged(this, new ProviderEventArgs(provider));
        }

        private void Dispatcher_ProviderStatusChanged(object sender, ProviderEventArgs args)
        {
            // Status changes of every other provider are ignored.
            if (args.Provider.Id == 47)
            {
                if (args.Provider.Status == ProviderStatus.Connected)
                {
                    // Both values are read on the raising thread; only the control updates run
                    // through Invoke.
                    string selectedAccount = (string)propertyAccount.GetValue(provider);
                    string[] accounts = (string[])propertyAccounts.GetValue(provider);

                    Invoke(() =>
                    {
                        // Clear, AddRange and setting SelectedItem all raise SelectedIndexChanged;
                        // the flag makes that handler return, so refilling never starts a
                        // reconnect.
                        isFreezed = true;
                        comboBox.Properties.Items.Clear();
                        comboBox.Properties.Items.AddRange(accounts);
                        comboBox.SelectedItem = selectedAccount;
                        comboBox.Enabled = true;
                        isFreezed = false;
                    });
                }
                else
                {
                    Invoke(() =>
                    {
                        // Disabling stops account changes while the provider is not connected.
                        comboBox.Enabled = false;
                    });
                }
            }
        }

        private void ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            string newAccount = (string)comboBox.SelectedItem;

            // Runs on a worker task because it waits for the provider to disconnect.
            Task.Run(() =>
            {
                provider.Disconnect();

                // Polls roughly every millisecond with no time limit until the provider reports
                // Disconnected.
                while (provider.Status != ProviderStatus.Disconnected)
                {
                    Task.Delay(System.TimeSpan.FromMilliseconds(1)).Wait();
                }

                // The account is changed only once the provider has disconnected, then Connect is
                // called.
                propertyAccount.SetValue(provider, newAccount);

                provider.Connect();
            });
        }

        /// <summary>
        /// Runs the action on the owner control's thread, calling it directly when already there or
        /// when the control has no handle (closed at exit), as .NET answers InvokeRequired there;
        /// Mono answers true and its Invoke throws.
        /// </summary>
        private void Invoke(System.Action action)
        {
            if (ownerControl.InvokeRequired && ownerControl.IsHandleCreated)
                ownerControl.Invoke(action);
            else
                action.Invoke();
        }
    }
}
