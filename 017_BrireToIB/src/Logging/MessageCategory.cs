/*
 * Bit flags the logger filters messages on; a mask can combine several, and All sets every bit.
 */
using System;
using System.Reflection;


namespace BrireTo.IB.Logging
{
	[Flags]
	[Obfuscation(Exclude = true)]
	enum MessageCategory : byte
	{
            None = 0,
            System = (1 << 0),
            Account = (1 << 1),
            MarketData = (1 << 2),
            Execution = (1 << 3),
            HistoricalData = (1 << 4),
            All = 0xFF
	}
}
