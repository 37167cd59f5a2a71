/*
 * Read-only record of one log line: timestamp, source, log type and message are set once by the
 * constructor and have private setters.
 */
using System;

namespace BrireTo.KRN
{
    class LogEntry
    {
        public LogEntry(DateTime timestamp, string logSource, LogType logType, string message)
        {
            Timestamp = timestamp;
            LogSource = logSource;
            LogType = logType;
            Message = message;
        }

        public DateTime Timestamp { get; private set; }
        public string LogSource { get; private set; }
        public LogType LogType { get; private set; }
        public string Message { get; private set; }
    }
}
