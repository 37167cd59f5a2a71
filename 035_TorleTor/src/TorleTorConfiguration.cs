/*
 * Serializable settings holding the strategy mode, Trade by default.
 */
using BrireTo;
using System;

namespace TorleTor
{
    [Serializable]
    public class TorleTorConfiguration
    {
        public StrategyMode StrategyMode { get; set; } = StrategyMode.Trade;
    }
}
