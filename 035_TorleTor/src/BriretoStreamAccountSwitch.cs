/*
 * Keeps a toolbar combo box in step with the account of the stream provider (id 47). When that
 * provider reports Connected, the list is filled with its accounts and its current account is
 * selected; any other status leaves the control disabled. Account and Accounts are read and
 * written by reflection on the provider's runtime type. Picking another entry disconnects the
 * provider on a pool thread, waits for Disconnected, sets the new account and connects again.
 * UpdateProviderStatus applies the provider's present status without waiting for a status event.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using BrireTo;
using BrireTo.Shared;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorleTor
{
    class BriretoStreamAccountSwitch
    {
        const int BriretoStreamProviderId = 47;

        IProvider provider;
        PropertyInfo propertyAccount;
        PropertyInfo propertyAccounts;

        BarEditItem control;
        RepositoryItemComboBox comboBox;

        public BriretoStreamAccountSwitch(BarEditItem control, RepositoryItemComboBox comboBox)
        {
            // The provider and both property handles are fetched once here and reused by every
            // later status event and account switch.
            provider = Global.Framework.ProviderManager.GetProvider(BriretoStreamProviderId);
            propertyAccount = provider.GetType().GetProperty("Account");
            propertyAccounts = provider.GetType().GetProperty("Accounts");

            Global.Framework.EventManager.Dispatcher.ProviderStatusChanged += Dispatcher_ProviderStatusChanged;

            this.control = control;
            this.comboBox = comboBox;

            // Stays disabled until a Connected status is seen, so no account can be chosen before
            // the list is filled.
            control.Enabled = false;
            comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
        }

        public void UpdateProviderStatus()
        {
            Dispatcher_ProviderStatusChanged(this, new ProviderEventArgs(provider));
        }

        private void Dispatcher_ProviderStatusChanged(object sender, ProviderEventArgs args)
        {
            // The dispatcher reports status changes for every provider, so events for other ids
            // are dropped here.
            if (args.Provider.Id != BriretoStreamProviderId)
            {
                return;
            }
            if (args.Provider.Status == ProviderStatus.Connected)
            {
                // Both values are read on the event's own thread; only the control updates below
                // are marshalled to the UI thread.
                string account = (string) propertyAccount.GetValue(provider);
                string[] accounts = (string[]) propertyAccounts.GetValue(provider);
                Invoke(() =>
                {
                    // Clearing first means a reconnect replaces the list instead of appending a
                    // second copy of each account.
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(accounts);
                    control.EditValue = account;
                    control.Enabled = true;
                });
            }
            else
            {
                Invoke(() =>
                {
                    control.Enabled = false;
                });
            }
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // EditValue is read on the UI thread before the task starts; the background work only
            // uses this captured string.
            string account = (string)control.EditValue;
            Task.Run(() =>
            {
                provider.Disconnect();
                // Polls about every millisecond, so the new account is set only once the old
                // session has fully reported Disconnected.
                while (provider.Status != ProviderStatus.Disconnected)
                {
                    Task.Delay(TimeSpan.FromMilliseconds(1)).Wait();
                }
                propertyAccount.SetValue(provider, account);
                provider.Connect();
            });
        }

        /// <summary>
        /// Runs directly when already on the UI thread, since provider events can arrive on any
        /// thread. A main form without a handle (closed at exit) runs it directly too, as .NET
        /// answers InvokeRequired there; Mono answers true and its Invoke throws.
        /// </summary>
        private void Invoke(Action action)
        {
            if (BrireTo.Shared.Global.MainForm.InvokeRequired && BrireTo.Shared.Global.MainForm.IsHandleCreated)
            {
                BrireTo.Shared.Global.MainForm.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }

}
