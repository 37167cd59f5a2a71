/*
 * Lists the framework's providers in a details view, one row per provider with its name, id, kinds
 * and status. Each row's Tag holds the provider itself, so selection and menu commands act on it.
 * The list is built in OnInit and rebuilt whole, sorted by name, whenever the dispatcher reports a
 * provider added or a status change. Those handlers are attached in OnInit and detached in
 * OnClosing. The selected provider is also what the properties pane edits through PropertyObject.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using BrireTo;
using BrireTo.Shared;

namespace TorleTor
{
    /// <summary>
    /// View > Providers: the framework's providers with their id, kind and status, kept current
    /// through the dispatcher's provider events. The context menu connects or disconnects the
    /// selected provider and shows its settings in the properties pane.
    /// </summary>
    class ProviderListWindow : DockWindow, IPropertyEditable
    {
        private ListView listView;
        private ContextMenuStrip menu;
        private ToolStripMenuItem menuConnect;
        private ToolStripMenuItem menuDisconnect;

        public ProviderListWindow()
        {
            InitializeComponent();
        }

        public object PropertyObject => SelectedProvider;

        /// <summary>
        /// Null when no row is selected; the cast relies on Fill having put an IProvider in every
        /// row's Tag.
        /// </summary>
        private IProvider SelectedProvider => listView.SelectedItems.Count == 0 ? null : (IProvider)listView.SelectedItems[0].Tag;

        protected override void OnInit()
        {
            base.OnInit();
            // Filling before subscribing means the first events can only rebuild a list that
            // already exists.
            Fill();
            Global.Framework.EventManager.Dispatcher.ProviderAdded += Dispatcher_ProviderChanged;
            Global.Framework.EventManager.Dispatcher.ProviderStatusChanged += Dispatcher_ProviderChanged;
        }

        protected override void OnClosing()
        {
            Global.Framework.EventManager.Dispatcher.ProviderAdded -= Dispatcher_ProviderChanged;
            Global.Framework.EventManager.Dispatcher.ProviderStatusChanged -= Dispatcher_ProviderChanged;
            base.OnClosing();
        }

        /// <summary>
        /// The status text of a provider's row ("" when it is not listed).
        /// </summary>
        public string GetStatusText(int providerId)
        {
            // A linear search over the rows by provider id. The text comes from the fourth column,
            // Status, which Fill writes using the private overload below, so it reflects the last
            // refill rather than the provider's current Status.
            var item = listView.Items.Cast<ListViewItem>().FirstOrDefault(p => ((IProvider)p.Tag).Id == providerId);
            return item == null ? string.Empty : item.SubItems[3].Text;
        }

        private void Fill()
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            // Clearing and re-adding every row on each event keeps the rows ordered by name and
            // leaves no stale row, at the cost of a full rebuild; BeginUpdate and EndUpdate hold
            // repainting until it is done.
            foreach (IProvider provider in Global.Framework.ProviderManager.Providers.OrderBy(p => p.Name))
            {
                var item = new ListViewItem(new[] { provider.Name, provider.Id.ToString(), GetKind(provider), GetStatusText(provider) }) { Tag = provider };
                listView.Items.Add(item);
            }
            listView.EndUpdate();
        }

        private static string GetKind(IProvider provider)
        {
            var kinds = new[]
            {
                provider is IDataProvider ? "Data" : null,
                provider is IExecutionProvider ? "Execution" : null,
                provider is IInstrumentProvider ? "Instrument" : null,
                provider is IHistoricalDataProvider ? "Historical" : null,
            };
            // Nulls are dropped before joining. A provider that is both a data and an execution
            // provider shows "Data, Execution", and one with none of the four interfaces shows an
            // empty string.
            return string.Join(", ", kinds.Where(p => p != null));
        }

        /// <summary>
        /// Status names have aliases (Connected, CONNECTED); the list shows the capitalised one.
        /// </summary>
        private static string GetStatusText(IProvider provider)
        {
            switch (provider.Status)
            {
                case ProviderStatus.Connected: return "Connected";
                case ProviderStatus.Connecting: return "Connecting";
                case ProviderStatus.Disconnecting: return "Disconnecting";
                case ProviderStatus.Disconnected: return "Disconnected";
                // Statuses outside the four named cases show their enum name.
                default: return provider.Status.ToString();
            }
        }

        /// <summary>
        /// Provider events come from any thread; the list is refilled on the UI thread.
        /// </summary>
        private void Dispatcher_ProviderChanged(object sender, ProviderEventArgs args)
        {
            // BeginInvoke throws when the window has no handle, and a disposed window has nothing
            // to refill, so such events are ignored.
            if (IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
                BeginInvoke((Action)Fill);
            else
                Fill();
        }

        private void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IProvider provider = SelectedProvider;
            // With no selection both items are disabled; otherwise IsConnected decides which one
            // of the two is enabled.
            menuConnect.Enabled = provider != null && !provider.IsConnected;
            menuDisconnect.Enabled = provider != null && provider.IsConnected;
        }

        private void menuConnect_Click(object sender, EventArgs e)
        {
            SelectedProvider?.Connect();
        }

        private void menuDisconnect_Click(object sender, EventArgs e)
        {
            SelectedProvider?.Disconnect();
        }

        private void menuProperties_Click(object sender, EventArgs e)
        {
            Global.ToolWindowManager.ShowProperties(this, true);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null-conditional lets selection changes pass quietly while
            // Global.ToolWindowManager is unset.
            Global.ToolWindowManager?.ShowProperties(this, false);
        }

        private void InitializeComponent()
        {
            this.listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, Name = "listView" };
            foreach (var column in new[] { "Name", "Id", "Kind", "Status" })
                this.listView.Columns.Add(column, column == "Name" ? 140 : 80);
            this.menu = new ContextMenuStrip();
            this.menuConnect = new ToolStripMenuItem("Connect", null, this.menuConnect_Click);
            this.menuDisconnect = new ToolStripMenuItem("Disconnect", null, this.menuDisconnect_Click);
            this.menu.Items.AddRange(new ToolStripItem[] { this.menuConnect, this.menuDisconnect, new ToolStripSeparator(), new ToolStripMenuItem("Properties", null, this.menuProperties_Click) });
            this.menu.Opening += this.menu_Opening;
            this.listView.ContextMenuStrip = this.menu;
            this.listView.SelectedIndexChanged += this.listView_SelectedIndexChanged;
            this.SuspendLayout();
            this.Controls.Add(this.listView);
            this.Control = this.listView;
            this.ImageOptions.SvgImage = TorleTor.Properties.Resources.cloud_search_outline;
            this.InitialDockLocation = DockingStyle.Left;
            this.Size = new System.Drawing.Size(340, 200);
            this.Text = "Providers";
            this.ResumeLayout(false);
        }
    }
}
