/*
 * Base for errors tied to one task, exposing that task to whoever catches them.
 */
using System;

namespace BrireTo.FIN
{
    class HistoricalDataTaskException : ApplicationException
    {
        protected HistoricalDataTaskException(HistoricalDataTask task)
        {
            Task = task;
        }

        public HistoricalDataTask Task { get; private set; }
    }
}
