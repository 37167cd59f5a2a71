/*
 * Reports a period that a fundamental task cannot serve. The short constructor reads the period
 * already stored on the task, and the message names that period together with the task's title.
 */
namespace BrireTo.FIN
{
    class UnsupportedPeriodException : HistoricalDataTaskException
    {
        public UnsupportedPeriodException(HistoricalFundamentalTask task, Period period) : base(task)
        {
            Period = period;
        }

        public UnsupportedPeriodException(HistoricalFundamentalTask task) : this(task, task.Period) { }

        public Period Period { get; private set; }

        public override string Message => $"Period {Period} is not supported by task {Task.Title}";
    }
}
