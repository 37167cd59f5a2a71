/*
 * QuickFIX log for one session that appends events and messages to two files named from the
 * session prefix, in a directory it creates if missing. Incoming and outgoing messages are stamped
 * with UTC time and enqueued on a SyncQueue_ whose handler, OnMessage, drops any message whose
 * type is in the comma-separated filter set and writes the rest. Events are written directly. Each
 * line is the UTC time in FIX timestamp format, then " : ", then the text. The factory reads
 * FileLogPath and the optional LogMessageFilter for each session, and returns a null log for
 * non-session use.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using QuickFix;
using QuickFix.Logger;
using QuickFix.Fields.Converters;

namespace BrireTo.FIXBaseProviders.Logging
{
    internal class FileLogEx : ILog, IDisposable
    {
        private StreamWriter msgWriter;
        private StreamWriter evtWriter;
        private readonly SyncQueue_<Tuple<DateTime, string>> msgQueue;
        private readonly object sync;
        private readonly ISet<string> filterMsgTypes;

        #region Constructors

        public FileLogEx(SessionID sessionID, string path, string filter)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string prefix = FileLog.Prefix(sessionID);

            msgWriter = new StreamWriter(Path.Combine(path, prefix + ".messages.current.log"), true) {AutoFlush = true};
            evtWriter = new StreamWriter(Path.Combine(path, prefix + ".event.current.log"), true) { AutoFlush = true };

            // Example: the filter " 0, A,,5 " gives the set {"0","A","5"}; a null filter gives an
            // empty set, so no message is dropped.
            filterMsgTypes = new HashSet<string>((filter ?? string.Empty).Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()));

            msgQueue = new SyncQueue_<Tuple<DateTime, string>>(OnMessage);
            sync = new object();
        }

        #endregion

        #region ILog methods

        public void Clear()
        {
        }

        /// <summary>
        /// The writers are nulled after closing, so later events and messages are skipped by the
        /// null-conditional writes and raise no error.
        /// </summary>
        public void Dispose()
        {
            msgWriter?.Close();
            msgWriter = null;

            evtWriter?.Close();
            evtWriter = null;
        }

        public void OnEvent(string s)
        {
            evtWriter?.WriteLine(GetLogString(DateTime.UtcNow, s));
        }

        public void OnIncoming(string msg)
        {
            // The lock serializes enqueues from the incoming and outgoing paths.
            lock (sync)
            {
                msgQueue.Enqueue(new Tuple<DateTime, string>(DateTime.UtcNow, msg));
            }
        }

        public void OnOutgoing(string msg)
        {
            lock (sync)
            {
                msgQueue.Enqueue(new Tuple<DateTime, string>(DateTime.UtcNow, msg));
            }
        }

        #endregion

        private void OnMessage(Tuple<DateTime, string> t)
        {
            var msgType = Message.GetMsgType(t.Item2);

            if (filterMsgTypes.Contains(msgType))
            {
                return;
            }

            msgWriter?.WriteLine(GetLogString(t.Item1, t.Item2));
        }

        private string GetLogString(DateTime datetime, string text)
        {
            return DateTimeConverter.Convert(datetime) + " : " + text;
        }
    }

    internal class FileLogFactoryEx : ILogFactory
    {
        private readonly SessionSettings settings;

        #region Constructors

        public FileLogFactoryEx(SessionSettings settings)
        {
            this.settings = settings;
        }

        #endregion

        #region LogFactory Methods

        public ILog Create(SessionID sessionID)
        {
            // Settings are read from this session's section. FileLogPath is read without a Has
            // check, unlike LogMessageFilter.
            var settings = this.settings.Get(sessionID);
            var logFilter = settings.Has("LogMessageFilter")
                ? settings.GetString("LogMessageFilter")
                : null;
            var path = settings.GetString("FileLogPath");

            return new FileLogEx(sessionID, path, logFilter);
        }

        public ILog CreateNonSessionLog()
        {
            return new NullLog();
        }
        #endregion
    }
}
