/*
 * Carries one bar as plain settable properties. Date and HasGaps stay strings for the caller to
 * interpret, and Volume is an int, whereas MsgRealTimeBars holds its volume as a long.
 */
namespace BrireTo.IB.Messages
{
    /// <summary>
    /// One bar of a historical data answer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class HistoricalDataElement
    {
        public string Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public int Volume { get; set; }
        public double WAP { get; set; }
        public string HasGaps { get; set; }
        public int BarCount { get; set; }
    }
}
