/*
 * Lists each optimizer of the framework's optimization manager as one row with its name and a
 * summary of its parameters, keeping the optimizer object in the row's Tag so the selected row
 * doubles as PropertyObject. A selection change calls OnShowProperties(false) and a double click
 * calls OnShowProperties(true). RefreshList rebuilds the rows; it runs through OnInit, and from
 * the context menu's Refresh item.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using BrireTo.Optimization;

namespace BrireTo.Controls.Optimization
{
    /// <summary>
    /// The framework's optimisers, one row each (name, parameters); the optimiser chosen is the
    /// control's property object, so the host shows its properties.
    /// </summary>
    public class OptimizerList : FrameworkControl
    {
        /// <summary>
        /// MultiSelect false keeps at most one row selected, so PropertyObject's SelectedItems[0]
        /// is the whole selection; HideSelection false keeps it highlighted after focus leaves.
        /// </summary>
        private readonly ListView lvOptimizers = new ListView { Name = "lvOptimizers", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };

        public OptimizerList()
        {
            lvOptimizers.Columns.Add("Name", 150);
            lvOptimizers.Columns.Add("Parameters", 250);
            lvOptimizers.SelectedIndexChanged += (s, e) => OnShowProperties(false);
            lvOptimizers.DoubleClick += (s, e) => OnShowProperties(true);
            var menu = new ContextMenuStrip();
            menu.Items.Add("Refresh", null, (s, e) => RefreshList());
            lvOptimizers.ContextMenuStrip = menu;
            Controls.Add(lvOptimizers);
        }

        public override object PropertyObject => lvOptimizers.SelectedItems.Count == 0 ? null : lvOptimizers.SelectedItems[0].Tag;

        /// <summary>
        /// The host window only creates the control: it joins the current framework once shown.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Initializes only once, only when a current framework exists, and never in the
            // designer.
            if (!IsInitialized && Framework.Current != null && !DesignMode)
                Init(null, null);
        }

        protected override void OnInit()
        {
            RefreshList();
        }

        public void RefreshList()
        {
            lvOptimizers.BeginUpdate();
            // Clearing first keeps a refresh from adding duplicate rows; BeginUpdate and EndUpdate
            // hold off repainting until the rebuild ends.
            lvOptimizers.Items.Clear();
            foreach (Optimizer optimizer in framework.OptimizationManager.Optimizers)
            {
                // A parameter Fast with bounds 5 and 20 and step 1 shows as "Fast [5..20 by 1]",
                // with parameters joined by ", "; an optimizer without parameters gets an empty
                // cell.
                string parameters = string.Join(", ", optimizer.Parameters.Select(p => p.Name + " [" + p.LowerBound + ".." + p.UpperBound + " by " + p.Step + "]"));
                lvOptimizers.Items.Add(new ListViewItem(new[] { optimizer.Name, parameters }) { Tag = optimizer });
            }
            lvOptimizers.EndUpdate();
        }
    }
}
