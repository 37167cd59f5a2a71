using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrireTo.Tests.Shell;
using System.Windows.Forms;
using BrireTo.Controls.StrategyLogs;
using BrireTo.Groups;
using TorleTor.Projects;
using Xunit;

namespace BrireTo.Tests.Program
{
    using Global = TorleTor.Global;

    /// <summary>
    /// A solution made from the strategy template, its strategy and scenario
    /// written as a user would, built and run by the solution runner in each strategy mode on a
    /// framework of the test's own, over bars stored in its data manager.
    /// </summary>
    [Collection("Shell")]
    public class RunTests : IDisposable
    {
        private readonly SolutionTests solution = new SolutionTests();
        private readonly Framework framework = new Framework("Run");
        private readonly Instrument instrument = new Instrument(InstrumentType.Stock, "RUN");
        private readonly List<SolutionRunnerState> states = new List<SolutionRunnerState>();
        private readonly DateTime start = new DateTime(2024, 1, 2, 10, 0, 0);

        /// <summary>
        /// Buys on a bar when flat and sells what it holds on the next; logs each close.
        /// </summary>
        private const string Strategy = @"using BrireTo;
namespace $ns
{
    public class MyStrategy : Strategy
    {
        [Parameter] public int Qty = 1;
        public MyStrategy(Framework framework, string name) : base(framework, name) { }
        protected override void OnBar(Bar bar)
        {
            Log(""Close"", bar.Close);
            Position position = GetPosition(Instruments[0]);
            if (position == null || position.Amount == 0) Buy(Instruments[0], Qty); else Sell(Instruments[0], position.Amount);
        }
    }
    public class MyScenario : Scenario
    {
        public MyScenario(Framework framework) : base(framework) { }
        public override void Run()
        {
            strategy = new MyStrategy(Framework, ""MyStrategy"");
            strategy.AddInstrument(""RUN"");
            DataSimulator.DateTime1 = new System.DateTime(2024, 1, 2, 10, 1, 0);
            DataSimulator.DateTime2 = new System.DateTime(2024, 1, 2, 10, 8, 0);
        }
    }
}";

        public RunTests()
        {
            Global.Framework = framework;
            framework.GroupDispatcher = new GroupDispatcher(framework);
            framework.InstrumentManager.Add(instrument, false);
            // ten one-minute bars closing at 10:01 ... 10:10, closes 100, 101, ... 109
            for (int i = 0; i < 10; i++)
                framework.DataManager.Save(instrument, new Bar(start.AddMinutes(i), start.AddMinutes(i + 1), instrument.Id, BarType.Time, 60, 100 + i, 100 + i, 100 + i, 100 + i, 10, 0), BarType.Time, 60);
            Global.SolutionRunner.StateChanged += (s, e) => states.Add(Global.SolutionRunner.State);
        }

        public void Dispose()
        {
            Global.SolutionRunner.Stop();
            WaitUntilStopped();
            solution.Dispose();
            Global.Framework = null;
        }

        private BuildResult Build(string code)
        {
            solution.NewSolution("Strategy Solution");
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();
            File.WriteAllText(Path.Combine(project.File.DirectoryName, "MyStrategy.cs"), code.Replace("$ns", solution.name));
            File.WriteAllText(Path.Combine(project.File.DirectoryName, "MyScenario.cs"), string.Empty);
            File.WriteAllText(Path.Combine(project.File.DirectoryName, "MyScenario.Designer.cs"), string.Empty);
            BuildResult result = Global.SolutionRunner.Build();
            Assert.NotNull(result);
            return result;
        }

        private void WaitUntilStopped()
        {
            var until = DateTime.Now.AddSeconds(30);
            while (Global.SolutionRunner.State != SolutionRunnerState.Stopped && DateTime.Now < until)
                Application.DoEvents();
            Assert.Equal(SolutionRunnerState.Stopped, Global.SolutionRunner.State);
        }

        /// <summary>
        /// A back test plays the stored bars between the data simulator's dates to the end: the
        /// strategy's orders fill at the next bar's close and reach the order manager and its
        /// portfolio, its log lines reach a strategy log manager, its bars and fills its chart, the progress reaches 100 and the run stops on its own;
        /// a second run with the chart open does the same.
        /// </summary>
        [Fact]
        public void BackTestRunsOverTheStoredBarsToTheEnd()
        {
            var chart = (BrireTo.Shared.IUpdatableToolWindow)Global.DockManager.Open(typeof(TorleTor.BarChartWindow));
            var logs = new StrategyLogManager();
            framework.GroupDispatcher.AddListener(logs);
            int percent = 0;
            framework.EventManager.Dispatcher.SimulatorProgress += (s, e) => percent = e.Percent;
            framework.StrategyManager.Mode = StrategyMode.BackTesting;

            BuildResult build = Build(Strategy);
            Global.SolutionRunner.Start(build);
            WaitUntilStopped();

            Assert.Equal(new[] { SolutionRunnerState.Starting, SolutionRunnerState.Started, SolutionRunnerState.Stopping, SolutionRunnerState.Stopped }, states.ToArray());
            Assert.Equal(100, percent);
            Assert.Equal(start.AddMinutes(8), framework.Clock.DateTime);
            Strategy strategy = framework.StrategyManager.Strategy;
            // bars closing at 10:01 ... 10:08: eight orders, the last one unfilled at the end
            IList<Order> orders = framework.OrderManager.Orders;
            Assert.Equal(8, orders.Count);
            Assert.Equal(7, orders.Count(p => p.Status == OrderStatus.Filled));
            Assert.Equal(101, orders[0].AvgPx);
            Assert.Equal(7, strategy.Portfolio.Fills.Count);
            Assert.Equal(1, strategy.Portfolio.GetPosition(instrument).Amount);
            StrategyLog log = logs.Lists.Single().Logs.Single();
            Assert.Equal(8, log.Count);
            Assert.Equal(107.0, log.Last.Value);

            // the strategy's chart: its bars and its fills
            var series = ShellTestSupport.GetField<DevExpress.XtraCharts.ChartControl>(ShellTestSupport.GetField<Control>(chart, "barChart"), "chart").Series;
            // the chart takes the strategy's groups on its own thread: it shows them within a few updates
            int Bars() => series.Cast<DevExpress.XtraCharts.Series>().Where(p => p.Name == "MyStrategy Bars").Select(p => ((System.Collections.IList)p.DataSource).Count).FirstOrDefault();
            Assert.True(ShellTestSupport.WaitFor(() => { chart.Update(); return series.Count == 3 && Bars() == 8; }, 5));
            var byName = series.Cast<DevExpress.XtraCharts.Series>().ToDictionary(p => p.Name);
            Assert.Equal(new[] { "MyStrategy Bars", "MyStrategy Fills Buy", "MyStrategy Fills Sell" }, byName.Keys.OrderBy(p => p));
            Assert.Equal(8, ((System.Collections.IList)byName["MyStrategy Bars"].DataSource).Count);

            // a second run with the chart open (the framework cleared, as Start does) runs to the end and the chart draws it
            framework.Clear();
            Global.SolutionRunner.Start(build);
            WaitUntilStopped();
            Assert.Equal(8, framework.OrderManager.Orders.Count);
            Assert.True(ShellTestSupport.WaitFor(() => { chart.Update(); return series.Count == 3 && Bars() == 8; }, 5));
        }

        /// <summary>
        /// A connected provider's quotes of the run's instrument, one after the framework is cleared
        /// and one at each bar, reach neither the back test's fills nor its clock; before and after
        /// the run they reach the data manager as before, but fill none of the run's orders.
        /// </summary>
        [Fact]
        public void ABackTestTakesNoLiveDataOfAConnectedProvider()
        {
            Action<double> Live = LiveVenue();
            framework.EventManager.Dispatcher.Bar += (s, bar) => Live(401.05);
            framework.StrategyManager.Mode = StrategyMode.BackTesting;
            BuildResult build = Build(Strategy);
            framework.Clear();
            Live(400);
            Assert.Equal(400, framework.DataManager.GetBid(instrument.Id).Price);

            Global.SolutionRunner.Start(build);
            WaitUntilStopped();

            Assert.Equal(start.AddMinutes(8), framework.Clock.DateTime);
            Assert.Equal(new double[] { 101, 102, 103, 104, 105, 106, 107, 0 }, framework.OrderManager.Orders.Select(p => p.AvgPx));
            Live(402);
            Assert.Equal(402, framework.DataManager.GetBid(instrument.Id).Price);
            Assert.Equal(OrderStatus.New, framework.OrderManager.Orders.Last().Status);
            Assert.Equal(1, framework.StrategyManager.Strategy.Portfolio.GetPosition(instrument).Amount);
        }

        /// <summary>
        /// A connected test venue; the action it gives emits a live bid at the price and an ask
        /// 0.02 above it for the run's instrument.
        /// </summary>
        private Action<double> LiveVenue()
        {
            var venue = new BrireTo.Tests.Controls.TestVenue(framework);
            framework.ProviderManager.AddProvider(venue);
            return price =>
            {
                venue.EmitData(new Bid(DateTime.Now, venue.Id, instrument.Id, price, 100));
                venue.EmitData(new Ask(DateTime.Now, venue.Id, instrument.Id, price + 0.02, 100));
            };
        }

        /// <summary>
        /// Sets a property of the object the properties pane shows, as its grid does, and raises the grid's change.
        /// </summary>
        private static void ChangeInPane(BrireTo.Shared.PropertiesWindow pane, System.ComponentModel.PropertyDescriptor property, object value)
        {
            property.SetValue(pane.PropertyObject, value);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(ShellTestSupport.GetField<PropertyGrid>(pane, "propertyGrid"), new object[] { new PropertyValueChangedEventArgs(null, null) });
        }

        private void WaitUntil(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < until)
                Application.DoEvents();
            Assert.True(condition());
        }

        /// <summary>
        /// A back test with a pause date stops before the first bar at that time; Step with the
        /// bar filter lets one bar through at a time; Resume runs it to the end.
        /// </summary>
        [Fact]
        public void BackTestPausesAtThePauseDateStepsAndResumes()
        {
            framework.StrategyManager.Mode = StrategyMode.BackTesting;
            Global.SolutionRunner.PauseEnabled = true;
            Global.SolutionRunner.PauseDateTime = start.AddMinutes(4);

            Global.SolutionRunner.Start(Build(Strategy));
            WaitUntil(() => framework.EventManager.Status == EventManagerStatus.Paused);
            Assert.Equal(start.AddMinutes(3), framework.Clock.DateTime);
            Assert.Equal(3, framework.OrderManager.Orders.Count);

            framework.EventManager.Step((byte)EventType.OnBar);
            Assert.Equal(start.AddMinutes(4), framework.Clock.DateTime);
            framework.EventManager.Step((byte)EventType.OnBar);
            WaitUntil(() => framework.OrderManager.Orders.Count == 5);
            Assert.Equal(start.AddMinutes(5), framework.Clock.DateTime);
            Assert.Equal(EventManagerStatus.Paused, framework.EventManager.Status);

            framework.EventManager.Resume();
            WaitUntilStopped();
            Assert.Equal(8, framework.OrderManager.Orders.Count);
        }

        /// <summary>
        /// Stop in the middle of a back test ends it there: the strategy is stopped and gets no
        /// more bars; a live quote that comes once Stop has stopped the events, while the run's
        /// own thread has yet to stop the strategy, reaches neither its clock nor its fills.
        /// </summary>
        [Fact]
        public void StopEndsABackTestInTheMiddle()
        {
            Action<double> Live = LiveVenue();
            framework.EventManager.Dispatcher.SimulatorStop += (s, e) => Live(403);
            framework.StrategyManager.Mode = StrategyMode.BackTesting;
            Global.SolutionRunner.PauseEnabled = true;
            Global.SolutionRunner.PauseDateTime = start.AddMinutes(4);
            Global.SolutionRunner.Start(Build(Strategy));
            WaitUntil(() => framework.EventManager.Status == EventManagerStatus.Paused);

            Global.SolutionRunner.Stop();
            WaitUntilStopped();
            Assert.Equal(SolutionRunnerState.Stopping, states[states.Count - 2]);
            Assert.Equal(StrategyStatus.Stopped, framework.StrategyManager.Status);
            Assert.Equal(EventManagerStatus.Stopped, framework.EventManager.Status);
            Assert.Equal(start.AddMinutes(4), framework.Clock.DateTime);
            Assert.Equal(new double[] { 101, 102, 103, 0 }, framework.OrderManager.Orders.Select(p => p.AvgPx));
        }

        /// <summary>
        /// Buys once on its first ask and logs the price of each fill.
        /// </summary>
        private const string LiveStrategy = @"using BrireTo;
namespace $ns
{
    public class MyStrategy : Strategy
    {
        private Order order;
        public MyStrategy(Framework framework, string name) : base(framework, name) { }
        protected override void OnAsk(Ask ask)
        {
            if (order == null)
                order = Buy(Instruments[0], 1);
        }
        protected override void OnFill(Fill fill)
        {
            Log(""Fill"", fill.Price);
        }
    }
    public class MyScenario : Scenario
    {
        public MyScenario(Framework framework) : base(framework) { }
        public override void Run()
        {
            strategy = new MyStrategy(Framework, ""MyStrategy"");
            strategy.AddInstrument(""MSFT"");
            strategy.DataProvider = Framework.ProviderManager.GetDataProvider(47);
            strategy.ExecutionProvider = Framework.ProviderManager.GetExecutionProvider(47);
        }
    }
}";

        /// <summary>
        /// Trade mode runs live on the strategy's providers, here the stream server stand-in:
        /// quotes come in, the strategy's order goes out and its fill comes back to it and to its
        /// portfolio; the run lasts until Stop, which unsubscribes the instrument.
        /// </summary>
        [Fact]
        public void TradeModeRunsOnTheStreamServerUntilStopped()
        {
            var server = new StreamServer.Server(new StreamServer.Settings { Port = 0, QuoteIntervalMs = 50 });
            server.Start();
            try
            {
                var provider = new BrireTo.ST.BriretoStream(framework) { Host = "127.0.0.1", Port = server.Port, Username = "BrireTo", Password = "BrireTo" };
                framework.ProviderManager.AddProvider(provider);
                Assert.True(provider.Connect(5000));
                var msft = new Instrument(InstrumentType.Stock, "MSFT");
                framework.InstrumentManager.Add(msft, false);
                var logs = new StrategyLogManager();
                framework.GroupDispatcher.AddListener(logs);
                framework.StrategyManager.Mode = StrategyMode.Trade;

                Global.SolutionRunner.Start(Build(LiveStrategy));
                WaitUntil(() => framework.OrderManager.Orders.Count == 1 && framework.OrderManager.Orders[0].Status == OrderStatus.Filled);
                Assert.Equal(SolutionRunnerState.Started, Global.SolutionRunner.State);
                Assert.Equal(ClockMode.Realtime, framework.Clock.Mode);
                Strategy strategy = framework.StrategyManager.Strategy;
                WaitUntil(() => strategy.Portfolio.Fills.Count == 1 && logs.Lists.Length == 1 && logs.Lists[0].Logs.Single().Count == 1);
                Assert.Equal(msft, strategy.Portfolio.Fills[0].Instrument);
                Assert.Equal(framework.OrderManager.Orders[0].AvgPx, logs.Lists[0].Logs.Single().Last.Value);

                Global.SolutionRunner.Stop();
                WaitUntilStopped();
                Assert.False(framework.SubscriptionManager.IsSubscribed(provider, msft));
                Assert.Single(framework.OrderManager.Orders);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// Optimization runs a back test for each value of the optimiser's parameter (a
        /// [Parameter] field of the strategy): the results come best first, the objective being
        /// the value the portfolio ended with; the results window shows them, and the chart, open
        /// through the run, draws the last set.
        /// </summary>
        [Fact]
        public void OptimizationBackTestsEachParameterValueAndListsTheBestFirst()
        {
            var optimizer = framework.OptimizationManager.Optimizers[0];
            optimizer.Parameters = new[] { new BrireTo.Optimization.OptimizationParameter("Qty", 1, 2, 1) };
            framework.StrategyManager.Mode = StrategyMode.Optimization;
            var window = Global.DockManager.Open(typeof(BrireTo.Shared.OptimizationResultWindow));
            var chart = (BrireTo.Shared.IUpdatableToolWindow)Global.DockManager.Open(typeof(TorleTor.BarChartWindow));

            Global.SolutionRunner.Start(Build(Strategy));
            WaitUntilStopped();

            // three round trips of a rising market and a last buy: 3 a unit
            var results = framework.OptimizationManager.Results;
            Assert.Equal(new object[] { 2.0, 6.0, 1.0, 3.0 }, results.SelectMany(p => new object[] { p.OptimizationParameterSet["Qty"], p.Objective }).ToArray());
            // the results window, open before the run, shows them under their own headers
            var grid = ShellTestSupport.Descendants(window).OfType<DataGridView>().Single();
            Assert.True(ShellTestSupport.WaitFor(() => grid.Rows.Count == 2, 5));
            Assert.Equal(new object[] { "Qty", "2", "Objective", 6.0 }, grid.Columns.Cast<DataGridViewColumn>().SelectMany(p => new[] { p.HeaderText, grid.Rows[0].Cells[p.Index].Value }).ToArray());
            var series = ShellTestSupport.GetField<DevExpress.XtraCharts.ChartControl>(ShellTestSupport.GetField<Control>(chart, "barChart"), "chart").Series;
            Assert.True(ShellTestSupport.WaitFor(() => { chart.Update(); return series.Cast<DevExpress.XtraCharts.Series>().Any(p => p.Name == "MyStrategy Bars" && ((System.Collections.IList)p.DataSource).Count == 8); }, 5));
        }

        /// <summary>
        /// An optimiser's range saved with a value that is no number (a parameter without a range
        /// whose value is "xy") fails and leaves the file as it was.
        /// </summary>
        [Fact]
        public void AnOptimizersRangeThatFailsToSaveLeavesItsFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            BrireTo.Optimization.OptimizationManager.SettingsFile = file;
            try
            {
                var optimizer = framework.OptimizationManager.Optimizers[0];
                optimizer.Parameters = new[] { new BrireTo.Optimization.OptimizationParameter("Qty", 1, 2, 1) };
                framework.OptimizationManager.SaveSettings();
                string saved = File.ReadAllText(file);
                optimizer.Parameters = new[] { new BrireTo.Optimization.OptimizationParameter { Name = "Qty", Value = "xy" } };
                Assert.Throws<FormatException>(() => framework.OptimizationManager.SaveSettings());
                Assert.Equal(saved, File.ReadAllText(file));
            }
            finally
            {
                BrireTo.Optimization.OptimizationManager.SettingsFile = null;
                File.Delete(file);
            }
        }

        /// <summary>
        /// A position still open at the end of a back test is valued at the last close, not at
        /// its fill price: bought at 101, the last close 107.
        /// </summary>
        [Fact]
        public void APositionOpenAtTheEndIsValuedAtTheLastClose()
        {
            framework.StrategyManager.Mode = StrategyMode.BackTesting;

            Global.SolutionRunner.Start(Build(Strategy.Replace("if (position == null || position.Amount == 0)", "if (bar.Close == 100)").Replace("else Sell(Instruments[0], position.Amount);", "")));
            WaitUntilStopped();

            Portfolio portfolio = framework.StrategyManager.Strategy.Portfolio;
            Assert.Equal(107, portfolio.GetPosition(instrument).Price);
            Assert.Equal(6, portfolio.Value);
        }

        /// <summary>
        /// A back test without stored data ends at once: no orders, the simulator says it stopped.
        /// </summary>
        [Fact]
        public void BackTestWithoutDataEnds()
        {
            foreach (DataSeries series in framework.DataManager.GetDataSeriesList(instrument))
                framework.DataManager.DeleteDataSeries(series);
            bool simulatorStopped = false;
            framework.EventManager.Dispatcher.SimulatorStop += (s, e) => simulatorStopped = true;
            framework.StrategyManager.Mode = StrategyMode.BackTesting;

            Global.SolutionRunner.Start(Build(Strategy));
            WaitUntilStopped();

            Assert.True(simulatorStopped);
            Assert.Empty(framework.OrderManager.Orders);
            Assert.Equal(StrategyStatus.Stopped, framework.StrategyManager.Status);
        }

        /// <summary>
        /// Open in Designer on the template's scenario designer file builds the solution, runs
        /// the scenario in the scenario editor and shows its tree: the strategy with the
        /// instrument the scenario adds, the bars it asks for and the two simulators, each named.
        /// </summary>
        [Fact]
        public void OpenInDesignerShowsTheScenarioTree()
        {
            solution.NewSolution("Strategy Solution");
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();
            string scenarioFile = Path.Combine(project.File.DirectoryName, "MyScenario.cs");
            File.WriteAllText(scenarioFile, File.ReadAllText(scenarioFile).Replace("            Initialize();",
                "            strategy.AddInstrument(\"RUN\");\n            BarFactory.Add(InstrumentManager.Get(\"RUN\"), BarType.Time, 60);\n            Initialize();"));

            var explorer = (TorleTor.Projects.UI.SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is TorleTor.Projects.UI.SolutionExplorerWindow);
            ShellTestSupport.GetField<BrireTo.Controls.TreeListBase>(explorer, "trvSolution").SelectedNode = SolutionTests.TreeNodes().Single(p => p.Text == "MyScenario.Designer.cs");
            typeof(TorleTor.Projects.UI.SolutionExplorerWindow).GetMethod("ctxCompile_OpenInDesigner_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(explorer, new object[] { null, null });

            var window = (BrireTo.Shared.ScenarioEditorWindow)Global.DockManager.GetDockControls().Single(p => p is BrireTo.Shared.ScenarioEditorWindow);
            var editor = (BrireTo.Controls.ScenarioEditor)ShellTestSupport.GetField<Control>(window, "scenarioEditorFrameworkControl").Controls[0];
            Assert.Equal("MyStrategy", editor.Strategy.Name);
            Assert.Equal(instrument, Assert.Single(editor.Strategy.Instruments));
            var nodes = ShellTestSupport.GetField<BrireTo.Controls.TreeListBase>(editor, "trvEditor").Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().ToArray();
            Assert.Equal(new[] { typeof(BrireTo.Controls.ProjectNode), typeof(BrireTo.Controls.BarsNode), typeof(BrireTo.Controls.DataSimulatorNode), typeof(BrireTo.Controls.ExecutionSimulatorNode) }, nodes.Select(p => p.GetType()));
            Assert.Equal(new[] { "MyStrategy", "Bars", "Data Simulator", "Execution Simulator" }, nodes.Select(p => p.GetDisplayText(0)));

            // the data simulator selected with the properties pane open: a date changed there is written to the designer file
            var pane = (BrireTo.Shared.PropertiesWindow)Global.DockManager.Open(typeof(BrireTo.Shared.PropertiesWindow));
            ShellTestSupport.GetField<BrireTo.Controls.TreeListBase>(editor, "trvEditor").FocusedNode = nodes[2];
            ChangeInPane(pane, System.ComponentModel.TypeDescriptor.GetProperties(pane.PropertyObject)["DateTime1"], new DateTime(2024, 1, 2, 10, 3, 0));
            Assert.Contains("DataSimulator.DateTime1 = new DateTime(2024, 01, 02, 10, 03, 00, 000);", File.ReadAllText(Path.Combine(project.File.DirectoryName, "MyScenario.Designer.cs")));
        }

        /// <summary>
        /// The Strategy Manager window shows the running strategy's parameters; a value set in the
        /// properties pane while paused reaches the strategy, which trades with it from the bar
        /// held at the pause on.
        /// </summary>
        [Fact]
        public void StrategyManagerShowsAndSetsTheRunningStrategysParameters()
        {
            var window = (BrireTo.Shared.StrategyParametersWindow)Global.DockManager.Open(typeof(BrireTo.Shared.StrategyParametersWindow));
            var parameters = ShellTestSupport.GetField<StrategyParameters>(window, "strategyParameters");
            var tree = ShellTestSupport.GetField<TreeView>(parameters, "trvParameters");
            framework.StrategyManager.Mode = StrategyMode.BackTesting;
            Global.SolutionRunner.PauseEnabled = true;
            Global.SolutionRunner.PauseDateTime = start.AddMinutes(5);
            Global.SolutionRunner.Start(Build(Strategy));
            WaitUntil(() => framework.EventManager.Status == EventManagerStatus.Paused && tree.Nodes.Count == 1);

            var node = (BrireTo.Controls.ParameterListNode)tree.Nodes[0];
            Assert.Equal("MyStrategy", node.Text);
            Parameter qty = Assert.Single(node.ParametersList.parameters);
            Assert.Equal(new object[] { "Qty", 1 }, new[] { qty.Name, qty.Value });
            // its Properties show the node in the properties pane, whose change goes to the strategy
            tree.SelectedNode = node;
            ShellTestSupport.GetField<ToolStripMenuItem>(parameters, "ctxParameters_Properties").PerformClick();
            var pane = Global.DockManager.GetDockControls().OfType<BrireTo.Shared.PropertiesWindow>().Single();
            Assert.Same(node, pane.PropertyObject);
            ChangeInPane(pane, new ParameterListObjectConverter().GetProperties(null, node, null)["Qty"], 2);

            framework.EventManager.Resume();
            WaitUntilStopped();
            Assert.Equal(2, framework.OrderManager.Orders[4].Qty);
            WaitUntil(() => (int)((BrireTo.Controls.ParameterListNode)tree.Nodes[0]).ParametersList.parameters[0].Value == 2);
        }
    }
}
