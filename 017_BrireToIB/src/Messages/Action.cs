/*
 * Named string constants for buy, sell and short-sell order actions.
 */
using System;

namespace BrireTo.IB.Messages
{
    internal class Action
    {
        public const string BUY = "BUY";
        public const string SELL = "SELL";
        public const string SELL_SHORT = "SSHORT";
    }
}
