namespace BrireTo.Controls.PersistentChart
{
    using System;

    /// <summary>
    /// Chart Bar Setting 
    /// </summary>
    [Serializable]
    public class BarSettings
    {
        /// <summary>Type of the bar to display.</summary>
        public BarType BarType { get; set; } = BarType.Minute;
        /// <summary>Size of the bar to display.</summary>
        public long BarSize { get; set; } = 60;
        /// <summary>Type of the input bar.</summary>
        public BarInput BarInput { get; set; } = BarInput.Tick;
        /// <summary>Size of the input bar.</summary>
        public long InputBarSize { get; set; } = 60;
        /// <summary>Type of the input bar.</summary>
        public BarType InputBarType { get; set; } = BarType.Minute;
        /// <summary>Is session enabled.</summary>
        public bool SessionEnabled { get; set; } = false;
        /// <summary>Session "from" time</summary>
        public TimeSpan Session1 { get; set; }
        /// <summary>Session "to" time</summary>
        public TimeSpan Session2 { get; set; }
    }
}
