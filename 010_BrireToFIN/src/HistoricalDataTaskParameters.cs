/*
 * Request input fixed at construction: one symbol and two date-times. The date-range calendar
 * tasks send these two date-times as their from and to bounds.
 */
using System;

namespace BrireTo.FIN
{
    class HistoricalDataTaskParameters
    {
        public HistoricalDataTaskParameters(string symbol, DateTime datetime1, DateTime datetime2)
        {
            Symbol = symbol;
            DateTime1 = datetime1;
            DateTime2 = datetime2;
        }

        public string Symbol { get; private set; }

        public DateTime DateTime1 { get; private set; }
        
        public DateTime DateTime2 { get; private set; }
    }
}
