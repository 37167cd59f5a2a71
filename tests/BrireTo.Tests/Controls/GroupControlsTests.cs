/*
 * Drives the group-based bar chart and strategy-parameter controls through a GroupDispatcher
 * attached to a per-test Framework, then reads back what the controls built. Each test registers
 * groups with OnGroup, calls Init on a control, feeds GroupEvents and inspects the resulting chart
 * or tree. The bar chart test also checks that Close detaches the chart from the dispatcher. The
 * parameter tests check both the tree layout built from a list's name and the user command an edit
 * sends.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Controls.StrategyLogs;
using BrireTo.Groups;
using DevExpress.XtraCharts;
using Xunit;

namespace BrireTo.Tests.Controls
{
    /// <summary>
    /// Tests sharing the "Controls" collection run one after another, so windows and frameworks of
    /// the different control test classes never overlap.
    /// </summary>
    [Collection("Controls")]
    public class GroupControlsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own Framework,
        /// released in Dispose.
        /// </summary>
        private readonly Framework framework = new Framework("GroupControlsTest");

        public void Dispose() => framework.Dispose();

        [Fact]
        public void BarChartDrawsTheEventsOfItsGroups()
        {
            var dispatcher = framework.GroupDispatcher = new GroupDispatcher(framework);
            var equity = new Group("Equity");
            // The "Pad" field is what makes a group one the chart draws; the notes group below
            // lacks it and must produce no series.
            equity.Add("Pad", 0);
            var notes = new Group("Notes");   // no Pad: not a chart's group
            dispatcher.OnGroup(equity);       // made known before the chart opens

            var barChart = new BrireTo.Controls.BarChart.BarChart();
            barChart.Init(framework, null);
            // Announced after Init, while the chart is open; it still yields no series because it
            // has no Pad field.
            dispatcher.OnGroup(notes);
            var time = new DateTime(2024, 1, 2, 10, 0, 0);
            dispatcher.OnGroupEvent(new GroupEvent(equity, new TimeSeriesItem(time, 100)));
            dispatcher.OnGroupEvent(new GroupEvent(equity, new TimeSeriesItem(time.AddMinutes(1), 101.5)));
            dispatcher.OnGroupEvent(new GroupEvent(notes, new TimeSeriesItem(time, 1)));
            // UpdateGUI runs before the series is read, so the assertions see the events after the
            // chart has taken them in.
            barChart.UpdateGUI();

            var series = barChart.Controls.OfType<ChartControl>().Single().Series.Single();
            Assert.Equal("Equity", series.Name);
            // Both equity points, 100 then 101.5, arrive in order; the notes event with value 1 is
            // absent.
            Assert.Equal(new[] { 100, 101.5 }, ((IEnumerable)series.DataSource).Cast<TimeSeriesItem>().Select(p => p.Value));

            barChart.Close(new CancelEventArgs());
            // Comparing the queue length before and after one more event shows that a closed chart
            // no longer receives dispatcher events.
            int queued = barChart.Queue.Count;
            dispatcher.OnGroupEvent(new GroupEvent(equity, new TimeSeriesItem(time.AddMinutes(2), 102)));
            Assert.Equal(queued, barChart.Queue.Count);
        }

        [Fact]
        public void StrategyParametersShowsParameterListsAndSendsEdits()
        {
            var dispatcher = framework.GroupDispatcher = new GroupDispatcher(framework);
            var group = new Group("StrategyParameters");
            dispatcher.OnGroup(group);
            var control = new StrategyParameters();
            control.Init(framework, null);

            var parameters = new ParameterList { name = "Alpha" };
            parameters.parameters.Add(new Parameter("Qty", 10));
            parameters.methods.Add("Reset");
            // The list becomes one tree node: methods such as Reset become its child nodes, while
            // parameters such as Qty are exposed as properties of the node.
            dispatcher.OnGroupEvent(new GroupEvent(group, parameters));

            var tree = (TreeView)control.Controls.Find("trvParameters", true).Single();
            var node = (ParameterListNode)tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "Reset" }, node.Nodes.Cast<TreeNode>().Select(p => p.Text));

            string command = null;
            // Subscribed before the edit so the command raised by OnPropertyChanged is captured;
            // the assert right after the call relies on it arriving at once.
            framework.EventManager.Dispatcher.NewEvent += (s, e) => { if (e is OnUserCommand c) command = c.Command; };
            // Editing is switched on before Qty is set through the node's type converter, the way
            // a property grid would set it.
            node.IsEditAllowed = true;
            TypeDescriptor.GetConverter(node).GetProperties(node)["Qty"].SetValue(node, 20);
            control.OnPropertyChanged(node);
            // The command is tab-separated: the word Parameter, the list name, the parameter name,
            // the new value and the value's type name; here Alpha, Qty, 20 and System.Int32.
            Assert.Equal("Parameter\tAlpha\tQty\t20\tSystem.Int32", command);
            control.Close(new CancelEventArgs());
        }

        /// <summary>
        /// A list whose path has two levels not yet in the tree shows under a node for each.
        /// </summary>
        [Fact]
        public void StrategyParametersShowANestedListUnderItsFolders()
        {
            var dispatcher = framework.GroupDispatcher = new GroupDispatcher(framework);
            var group = new Group("StrategyParameters");
            dispatcher.OnGroup(group);
            var control = new StrategyParameters();
            control.Init(framework, null);

            // The slash-separated name is split into a path: Alpha and Leg1 become folder nodes
            // and Stop the list's own node.
            var parameters = new ParameterList { name = "Alpha/Leg1/Stop" };
            parameters.parameters.Add(new Parameter("Qty", 10));
            dispatcher.OnGroupEvent(new GroupEvent(group, parameters));

            var tree = (TreeView)control.Controls.Find("trvParameters", true).Single();
            var alpha = tree.Nodes.Cast<TreeNode>().Single();
            var leg = alpha.Nodes.Cast<TreeNode>().Single();
            var node = (ParameterListNode)leg.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "Alpha", "Leg1", "Stop" }, new[] { alpha.Text, leg.Text, node.Text });
            // The leaf node keeps a reference to the very list it was built from.
            Assert.Same(parameters, node.ParametersList);
            control.Close(new CancelEventArgs());
        }
    }
}
