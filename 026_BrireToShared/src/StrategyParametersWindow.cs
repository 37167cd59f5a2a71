/*
 * Hosts a StrategyParameters control that fills the dock window and links it to global services.
 * OnInit registers the window with the timer manager, whose Update calls refresh the control, and
 * subscribes to tool window property changes; OnClosing undoes both, so the two must stay paired.
 * When the control asks to view a quote monitor, the window looks the strategy name up in both
 * strategy managers and opens a QuoteMonitorWindow for the match, unless that manager is stopped.
 */
using BrireTo.Controls;
using BrireTo.Controls.StrategyLogs;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Shared
{
    public class StrategyParametersWindow : DockWindow, IUpdatableToolWindow
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private StrategyParameters strategyParameters;

        #endregion Fields

        #region Constructors

        public StrategyParametersWindow()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Protected Methods

        protected override void OnInit()
        {
            base.OnInit();

            Text = "Strategy Manager";

            Global.TimerManager.Add(this);
            Global.ToolWindowManager.PropertyValueChanged += ToolWindowManager_PropertyValueChanged;
        }

        private void ToolWindowManager_PropertyValueChanged(object sender, PropertyObjectEventArgs e)
        {
            // The exact type is compared, so objects of a type derived from ParameterListNode are
            // not forwarded to the control.
            if (e.PropertyObject.GetType() == typeof(ParameterListNode))
                strategyParameters.OnPropertyChanged((ParameterListNode)e.PropertyObject);
        }

        void IUpdatableToolWindow.Update() => strategyParameters.UpdateGUI();

        protected override void OnClosing()
        {
            // Removing the registrations made in OnInit before base closing keeps timer updates
            // and property events from reaching a closed window.
            Global.TimerManager.Remove(this);
            Global.ToolWindowManager.PropertyValueChanged -= ToolWindowManager_PropertyValueChanged;
            base.OnClosing();
        }

        private void strategyParameters_ViewQuoteMonitor(object sender, StrategyParametersEventArgs args)
        {
            Strategy strategy = null;
            BrireTo.Strategy_.Strategy_ strategy_ = null;
            // Each manager's Strategy can be null, so each lookup is guarded and leaves its
            // variable null when skipped.
            if (Global.Framework.StrategyManager.Strategy != null)
                strategy = Global.Framework.StrategyManager.Strategy.GetStrategy(args.StrategyName);
            if (Global.Framework.StrategyManager_.Strategy != null)
                strategy_ = Global.Framework.StrategyManager_.Strategy.GetStrategy(args.StrategyName);

            // A name found in neither manager only logs to the console and opens nothing.
            if (strategy == null && strategy_ == null)
            {
                Console.WriteLine("View QuoteMonitor failed, strategy with name " + args.StrategyName + " not found");
                return;
            }

            // If both managers hold a strategy with this name, the first manager's one is used and
            // the second is ignored.
            if (strategy != null)
            {
                if (Global.Framework.StrategyManager.Status == StrategyStatus.Stopped)
                {
                    Console.WriteLine("View QuoteMonitor failed, strategy with name " + args.StrategyName + " stopped");
                    return;
                }

                Global.DockManager.Open(typeof(QuoteMonitorWindow), strategy);
            }
            else if (strategy_ != null)
            {
                if (Global.Framework.StrategyManager_.Status == StrategyStatus.Stopped)
                {
                    Console.WriteLine("View QuoteMonitor failed, strategy with name " + args.StrategyName + " stopped");
                    return;
                }

                Global.DockManager.Open(typeof(QuoteMonitorWindow), strategy_);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Component Designer generated code

        private void InitializeComponent()
        {
            strategyParameters = new StrategyParameters();
            SuspendLayout();
            // 
            // strategyParameters
            // 
            strategyParameters.Dock = DockStyle.Fill;
            strategyParameters.Location = new Point(0, 0);
            strategyParameters.Name = "strategyParameters";
            strategyParameters.Size = new Size(250, 400);
            strategyParameters.TabIndex = 0;
            strategyParameters.ViewQuoteMonitor += new StrategyParametersEventHandler(strategyParameters_ViewQuoteMonitor);
            // 
            // StrategyParametersWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Empty;
            Control = strategyParameters;
            Controls.Add(strategyParameters);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.Black;
            Name = "StrategyParametersWindow";
            ImageOptions.SvgImage = Properties.Resources.console_network_outline;
            ImageOptions.SvgImageSize = new Size(16, 16);
            Text = "Strategy Parameters";
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
