/*
 * Collects provider errors from the dispatcher into a locked queue and moves them into a details
 * ListView in batches when UpdateGUI runs. OnInit subscribes the handler and OnClosing
 * unsubscribes it. The handler only enqueues, so no control is touched from the dispatcher's
 * thread. Each batch is drained under the lock, then added outside it, and the list scrolls to its
 * last row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireTo.Controls.Providers
{
    /// <summary>
    /// The errors, warnings and messages the providers report, newest last: time, provider,
    /// type, id, code and text. Errors are collected as they come (from any thread) and shown on
    /// UpdateGUI, which the host calls on its timer.
    /// </summary>
    public class ProviderErrorList : FrameworkControl
    {
        private readonly ListView listView;
        private readonly Queue<ProviderError> pending = new Queue<ProviderError>();

        public ProviderErrorList()
        {
            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (var column in new[] { "DateTime", "Provider", "Type", "Id", "Code", "Text" })
                listView.Columns.Add(column, column == "Text" ? 400 : 90);
            var menu = new ContextMenuStrip();
            // Clear empties only the rows already shown; errors still pending appear at the next
            // UpdateGUI.
            menu.Items.Add("Clear", null, (s, e) => listView.Items.Clear());
            listView.ContextMenuStrip = menu;
            Controls.Add(listView);
        }

        protected override void OnInit()
        {
            framework.EventManager.Dispatcher.ProviderError += Dispatcher_ProviderError;
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            framework.EventManager.Dispatcher.ProviderError -= Dispatcher_ProviderError;
        }

        private void Dispatcher_ProviderError(object sender, ProviderError error)
        {
            lock (pending) pending.Enqueue(error);
        }

        public void UpdateGUI()
        {
            if (framework == null)
                Init(null, null);
            ProviderError[] errors;
            lock (pending)
            {
                // Copying and clearing inside one lock hands each error to exactly one batch,
                // while the list itself is filled outside the lock.
                errors = pending.ToArray();
                pending.Clear();
            }
            if (errors.Length == 0)
                return;
            listView.BeginUpdate();
            foreach (var error in errors)
            {
                // An unknown provider id is shown as its number instead of a name.
                var provider = framework.ProviderManager.GetProvider(error.ProviderId);
                listView.Items.Add(new ListViewItem(new[]
                {
                    error.DateTime.ToString(), provider != null ? provider.Name : error.ProviderId.ToString(), error.Type.ToString(),
                    error.Id.ToString(), error.Code.ToString(), error.Text
                }));
            }
            listView.EndUpdate();
            // Items is non-empty here because at least one row was just added, so the index is
            // valid.
            listView.Items[listView.Items.Count - 1].EnsureVisible();
        }
    }
}
