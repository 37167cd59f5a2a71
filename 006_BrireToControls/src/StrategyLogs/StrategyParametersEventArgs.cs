/*
 * Carries the strategy name that ViewQuoteMonitor subscribers receive from the selected tree node.
 */
using System;

namespace BrireTo.Controls.StrategyLogs
{
    public class StrategyParametersEventArgs : EventArgs
    {
        public string StrategyName { get; private set; }

        public StrategyParametersEventArgs(string strategyName)
        {
            StrategyName = strategyName;
        }
    }
}
