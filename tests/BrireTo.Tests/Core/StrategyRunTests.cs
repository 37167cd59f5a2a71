using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.Controls.StrategyLogs;
using BrireTo.Groups;
using Xunit;

namespace BrireTo.Tests.Core
{
    /// <summary>
    /// The parts of a run under the solution runner: the bar factory and the strategy logs (in
    /// the collection that runs alone, as the logs read the framework made last).
    /// </summary>
    [Collection("Shell")]
    public class StrategyRunTests
    {
        private readonly Framework framework = new Framework("Bars", FrameworkMode.Simulation);
        private readonly Instrument instrument = new Instrument(InstrumentType.Stock, "BARS");
        private readonly DateTime start = new DateTime(2024, 1, 2, 10, 0, 0);

        public StrategyRunTests()
        {
            framework.InstrumentManager.Add(instrument, false);
            framework.EventManager.Start();
        }

        private void Trade(int seconds, double price, decimal size)
        {
            framework.EventManager.OnEvent(new Trade(start.AddSeconds(seconds), 0, instrument.Id, price, size));
        }

        /// <summary>
        /// The bar factory builds a one-minute bar from the trades of that minute, handed on when
        /// a trade of the next minute comes (before that trade), and a two-trade tick bar at its
        /// second trade; smaller stored bars make a larger time bar, a bar as large passes alone.
        /// </summary>
        [Fact]
        public void BarFactoryBuildsTimeAndTickBarsFromTradesAndSmallerBars()
        {
            var events = new List<Event>();
            framework.EventManager.Dispatcher.NewEvent += (s, e) => events.Add(e);
            framework.BarFactory.Add(instrument, BarType.Time, 60);
            framework.BarFactory.Add(instrument, BarType.Tick, 2);

            Trade(10, 100, 5);
            Trade(40, 102, 1);
            Trade(50, 99, 2);
            Assert.Equal(1, events.OfType<Bar>().Count());
            Trade(65, 101, 3);

            Bar[] bars = events.OfType<Bar>().ToArray();
            Bar tick = bars[0];
            Assert.Equal(new object[] { BarType.Tick, 100.0, 102.0, 102.0, 6.0, start.AddSeconds(40) }, new object[] { tick.Type, tick.Open, tick.High, tick.Close, tick.Volume, tick.CloseDateTime });
            Bar minute = bars[1];
            Assert.Equal(new object[] { start, start.AddMinutes(1), 100.0, 102.0, 99.0, 99.0, 8.0 }, new object[] { minute.OpenDateTime, minute.CloseDateTime, minute.Open, minute.High, minute.Low, minute.Close, minute.Volume });
            Assert.IsType<Trade>(events.Last());
            Assert.Equal(3, bars.Length);

            events.Clear();
            framework.BarFactory.Clear();
            framework.BarFactory.Add(instrument, BarType.Time, 120);
            for (int i = 0; i < 3; i++)
                framework.EventManager.OnEvent(new Bar(start.AddMinutes(10 + i), start.AddMinutes(11 + i), instrument.Id, BarType.Time, 60, 10 + i, 20 + i, 5 + i, 15 + i, 1, 0));
            framework.EventManager.OnEvent(new Bar(start.AddMinutes(20), start.AddMinutes(22), instrument.Id, BarType.Time, 120, 1, 1, 1, 1, 1, 0));
            bars = events.OfType<Bar>().Where(p => p.Size == 120).ToArray();
            Assert.Equal(new[] { 10.0, 21.0, 5.0, 16.0, 2.0 }, new[] { bars[0].Open, bars[0].High, bars[0].Low, bars[0].Close, bars[0].Volume });
            Assert.Equal(2, bars.Length);
        }

        /// <summary>
        /// StrategyLog.Add(value) adds the value at the framework clock's time; a value at the
        /// same time replaces it. The logs of a cleared framework are not offered again.
        /// </summary>
        [Fact]
        public void StrategyLogAddsAValueAtTheClockTime()
        {
            var manager = new StrategyLogManager();
            var group = new Group("Log");
            group.Add("LogName", "Signal");
            Assert.True(manager.OnNewGroup(group));
            StrategyLog log = manager.Lists.Single().Logs.Single();
            Trade(30, 100, 1);

            log.Add(1.5);
            log.Add("up");
            Assert.Equal(1, log.Count);
            Assert.Equal(start.AddSeconds(30), log.Last.DateTime);
            Assert.Equal("up", log.Last.Value);

            // a cleared framework offers a new monitor none of the last run's logs
            framework.GroupDispatcher = new GroupDispatcher(framework);
            framework.GroupDispatcher.OnGroup(group);
            framework.Clear();
            var next = new StrategyLogManager();
            framework.GroupDispatcher.AddListener(next);
            Assert.Empty(next.Lists);
        }

        private class EditorContext : System.ComponentModel.ITypeDescriptorContext, IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public System.Windows.Forms.Form Shown;
            public object Instance { get; set; }
            public System.ComponentModel.IContainer Container => null;
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) => this;
            public void CloseDropDown() { }
            public void DropDownControl(System.Windows.Forms.Control control) { }
            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog)
            {
                Shown = dialog;
                return System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// The data simulator's editor opens, for the framework's data simulator, the form that
        /// shows its settings; for another object it offers nothing.
        /// </summary>
        [Fact]
        public void DataSimulatorEditorShowsTheSimulatorsSettings()
        {
            var editor = new BrireTo.Shared.RandomDataEditor();
            var context = new EditorContext { Instance = framework.ProviderManager.DataSimulator };
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));
            Assert.Equal("value", editor.EditValue(context, context, "value"));
            var grid = Tests.Shell.ShellTestSupport.GetField<System.Windows.Forms.PropertyGrid>(Assert.IsType<BrireTo.Shared.RandomDataForm>(context.Shown), "propertyGrid");
            Assert.Same(framework.ProviderManager.DataSimulator, grid.SelectedObject);
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.None, editor.GetEditStyle(new EditorContext { Instance = framework }));
        }
    }
}
