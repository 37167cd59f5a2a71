/*
 * Shows one row per strategy log, with its strategy, symbol and log name and the time and value of
 * its latest record. A StrategyLogManager registered with the group dispatcher gathers the logs
 * and only raises a flag when something arrives. The shared timer then calls Update, which adds
 * rows for new logs and rewrites the last two columns. When the framework is cleared, the manager
 * is swapped for a new one and the next Update empties the list first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireTo;
using BrireTo.Controls.StrategyLogs;
using BrireTo.Shared;

namespace TorleTor
{
    /// <summary>
    /// View > Strategy Monitor: the strategies' logs (groups with a LogName field), one row a
    /// log with its latest record, refreshed on the shared timer when a record has come in.
    /// </summary>
    class StrategyMonitorWindow : DockWindow, IUpdatableToolWindow
    {
        private ListView listView;
        private StrategyLogManager manager;
        private readonly Dictionary<StrategyLog, ListViewItem> rows = new Dictionary<StrategyLog, ListViewItem>();
        /// <summary>
        /// Set from listener and dispatcher callbacks and read in Update on the timer, hence
        /// volatile.
        /// </summary>
        private volatile bool changed;
        private volatile bool cleared;

        public StrategyMonitorWindow()
        {
            InitializeComponent();
        }

        protected override void OnInit()
        {
            base.OnInit();
            Attach();
            Global.Framework.EventManager.Dispatcher.FrameworkCleared += Dispatcher_FrameworkCleared;
            Global.TimerManager.Add(this);
        }

        protected override void OnClosing()
        {
            Global.TimerManager.Remove(this);
            Global.Framework.EventManager.Dispatcher.FrameworkCleared -= Dispatcher_FrameworkCleared;
            Global.Framework.GroupDispatcher.RemoveListener(manager);
            base.OnClosing();
        }

        private void Attach()
        {
            manager = new StrategyLogManager();
            manager.LogAdded += (s, e) => changed = true;
            manager.LogItemAdded += (s, e) => changed = true;
            Global.Framework.GroupDispatcher.AddListener(manager);
        }

        private void Dispatcher_FrameworkCleared(object sender, FrameworkEventArgs e)
        {
            // A cleared framework starts its groups anew: the logs of the last run are dropped.
            Global.Framework.GroupDispatcher.RemoveListener(manager);
            Attach();
            // cleared is written before changed, so once Update sees changed it also sees cleared
            // and empties the rows before filling them from the new manager.
            cleared = true;
            changed = true;
        }

        void IUpdatableToolWindow.Update()
        {
            // A suspended window leaves changed set, so the missed pass runs once updates resume.
            if (IsUpdateSuspended || !changed)
                return;
            // Reset before reading the manager, so a record arriving mid-pass sets the flag again
            // and triggers another pass.
            changed = false;
            listView.BeginUpdate();
            if (cleared)
            {
                cleared = false;
                rows.Clear();
                listView.Items.Clear();
            }
            // Holding SyncRoot keeps out any other code that takes the same lock while the lists
            // and logs are walked.
            lock (manager.SyncRoot)
            {
                foreach (StrategyLogList list in manager.Lists)
                {
                    foreach (StrategyLog log in list.Logs)
                    {
                        // rows maps each log to its row, so a log gets a row only once and later
                        // passes only update its time and value; a log without records keeps both
                        // cells blank.
                        if (!rows.TryGetValue(log, out ListViewItem item))
                        {
                            item = new ListViewItem(new[] { list.StrategyName, list.Symbol, log.Name, string.Empty, string.Empty });
                            rows.Add(log, item);
                            listView.Items.Add(item);
                        }
                        if (log.Count > 0)
                        {
                            var last = log.Last;
                            item.SubItems[3].Text = last.DateTime.ToString(Global.TimePatternMs);
                            item.SubItems[4].Text = Convert.ToString(last.Value);
                        }
                    }
                }
            }
            listView.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.SuspendLayout();
            this.listView.Dock = DockStyle.Fill;
            this.listView.View = View.Details;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            foreach (string column in new[] { "Strategy", "Symbol", "Log", "Time", "Value" })
                this.listView.Columns.Add(column, column == "Time" ? 120 : 100);
            this.Controls.Add(this.listView);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new Size(708, 472);
            this.Text = "Strategy Monitor";
            this.ResumeLayout(false);
        }
    }
}
