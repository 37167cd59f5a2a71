/*
 * An immutable log record holding a timestamp, a LogType category and an untyped data payload, all
 * set by the constructor.
 */
using System;
using BrireTo.BBG.API;

namespace BrireTo.BBG.API
{
    class LogEntry
    {
        public LogEntry(DateTime timestamp, LogType logType, object data)
        {
            Timestamp = timestamp;
            LogType = logType;
            Data = data;
        }


        public DateTime Timestamp { get; private set; }
        public LogType LogType { get; private set; }
        public object Data { get; private set; }
    }
}
