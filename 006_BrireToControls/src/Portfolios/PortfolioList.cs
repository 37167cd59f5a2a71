/*
 * Keeps a tree of portfolio names that only grows. UpdateGUI gathers the names of the framework's
 * portfolios, plus the accounts named by ExecutionMessage and AccountData events drained from the
 * queue. It adds a node for each name not seen before and rebuilds the tree in sorted order. Init
 * registers the control as a queue reader and does the first fill; OnClosing unregisters it. Nodes
 * are held in a name-keyed dictionary and are never removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace BrireTo.Controls.Portfolios
{
    /// <summary>
    /// The names of the portfolios: those of the framework's portfolio manager and the accounts
    /// the queue's events name, one node each in name order. A double click (or Enter) on a node
    /// asks to view that portfolio.
    /// </summary>
    public class PortfolioList : FrameworkControl
    {
        private readonly TreeList treeList = new TreeList { Name = "treeList", Dock = DockStyle.Fill };
        /// <summary>
        /// String keys use the default ordinal, case-sensitive comparer, so names that differ only
        /// in case get separate nodes.
        /// </summary>
        private readonly Dictionary<string, PortfolioNode> nodes = new Dictionary<string, PortfolioNode>();
        private PermanentQueue<Event> queue;

        public event PortfolioNameEventHandler ViewPortfolio;

        public PortfolioList()
        {
            treeList.DoubleClick += (s, e) => OnViewPortfolio();
            treeList.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    OnViewPortfolio();
            };
            Controls.Add(treeList);
        }

        public string SelectedPortfolioName => (treeList.FocusedNode as PortfolioNode)?.PortfolioName;

        public void Init(PermanentQueue<Event> queue)
        {
            // Calls the two-argument Init with nulls when no framework is set yet.
            if (framework == null)
                Init(null, null);
            this.queue = queue;
            // A null queue is allowed; the list then shows only the portfolio manager's names.
            queue?.AddReader(this);
            UpdateGUI();
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            queue?.RemoveReader(this);
        }

        public void UpdateGUI()
        {
            // Outside simulation, a suspended update skips the refresh, and queued events stay
            // queued until a later call.
            if (framework == null || (framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                return;
            var names = framework.PortfolioManager.Portfolios.Select(p => p.Name).ToList();
            if (queue != null)
            {
                // Drains every pending event for this reader; events of other types are read and
                // dropped.
                foreach (var e in queue.DequeueAll(this))
                {
                    if (e is ExecutionMessage message)
                        names.Add(message.Account);
                    else if (e is AccountData data)
                        names.Add(data.Account);
                }
            }
            // Empty names and known names are dropped, and Distinct runs before the adds. So two
            // events naming the same new account, e.g. two reports for "A1", give one node rather
            // than a duplicate-key exception on Dictionary.Add.
            var added = names.Where(p => !string.IsNullOrEmpty(p) && !nodes.ContainsKey(p)).Distinct().ToList();
            // When nothing is new the tree is left untouched, even though the drained events are
            // consumed.
            if (added.Count == 0)
                return;
            treeList.BeginUpdate();
            foreach (var name in added)
                nodes.Add(name, new PortfolioNode(name));
            // All nodes are detached and re-added in current-culture order, so a new name lands in
            // its sorted place; BeginUpdate keeps this to one repaint.
            treeList.Nodes.Clear();
            foreach (var node in nodes.Values.OrderBy(p => p.PortfolioName, StringComparer.CurrentCulture))
                treeList.Nodes.Add(node);
            treeList.EndUpdate();
        }

        private void OnViewPortfolio()
        {
            var name = SelectedPortfolioName;
            // Nothing is raised when no node is focused or the focused node is not a
            // PortfolioNode.
            if (name != null)
                ViewPortfolio?.Invoke(this, new PortfolioNameEventArgs(name));
        }
    }
}
