using System;
using System.Collections.Generic;
using System.Threading;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using QuickFix;
using QuickFix.Fields;

namespace BrireTo.FIXBaseProviders.Applications
{
    /// <summary>
    /// Base application for FIX providers
    /// </summary>
    public abstract class FixBaseApplication : IApplication
    {
        /// <summary>
        /// Events queue
        /// </summary>
        protected readonly SyncQueue<Action> EventsQueue;

        /// <summary>
        /// Framework instance
        /// </summary>
        protected Framework Framework;

        /// <summary>
        /// FIX provide instance
        /// </summary>
        protected FixBaseProvider Provider;

        /// <summary>
        /// FIX connection type
        /// </summary>
        protected FixConnectionType ConnectionType;

        /// <summary>
        /// Sessions list
        /// </summary>
        private readonly List<SessionID> _sessionIds;

        /// <summary>
        /// Session info classes dictionary
        /// </summary>
        private readonly Dictionary<string, IBaseSessionInfo> _sessionsDictionary;

        /// <summary>
        /// Generates next string identifier
        /// </summary>
        public static string NextId
        {
            get
            {
                // The counter is put into the format string, so its digits pass through as literal
                // text after the timestamp, e.g. "20240101120000_7". The counter is shared by all
                // instances and is thread-safe through Interlocked, but it restarts at 1 each
                // process run.
                return DateTime.Now.ToString(
                    string.Format("yyyyMMddHHmmss_{0}", Interlocked.Increment(ref _lastId)));
            }
        }

        /// <summary>
        /// Occurs when all sessions have logged on
        /// </summary>
        public event EventHandler SessionsLoggedOn;

        /// <summary>
        /// Occurs when all sessions have logged out
        /// </summary>
        public event EventHandler SessionsLoggedOut;

        /// <summary>
        /// Occurs when a provider raises an event.
        /// </summary>
        public event EventHandler<Event> NewEvent;

        /// <summary>
        /// Occurs when a provider raises an event.
        /// </summary>
        public event EventHandler<Event> NewEventSync;

        /// <summary>
        /// Initializes new instance of FixBaseApplication class.
        /// </summary>
        protected FixBaseApplication()
        {
            EventsQueue = new SyncQueue<Action>();
            // Every queued action is run by the queue's NewItem handler, so the events raised
            // through EventsQueue arrive in the order they were enqueued and not on the FIX
            // session thread.
            EventsQueue.NewItem += (sender, action) => action.Invoke();
            _sessionIds = new List<SessionID>();
            _sessionsDictionary = new Dictionary<string, IBaseSessionInfo>();
        }

        /// <summary>
        /// Raises SessionsLoggedOn event
        /// </summary>
        protected virtual void OnSessionsLoggedOn()
        {
            EventsQueue.Enqueue(
                () =>
                {
                    if (SessionsLoggedOn != null)
                        SessionsLoggedOn(this, EventArgs.Empty);
                });
        }

        /// <summary>
        /// Raises SessionsLoggedOut event
        /// </summary>
        protected virtual void OnSessionsLoggedOut()
        {
            EventsQueue.Enqueue(
                () =>
                {
                    if (SessionsLoggedOut != null)
                        SessionsLoggedOut(this, EventArgs.Empty);
                });
        }

        /// <summary>
        /// Raises NewEvent event
        /// </summary>
        protected virtual void OnNewEvent(Event e, SessionID sessionId)
        {
            // sessionId, not this application, is passed as the sender, so handlers that cast
            // sender must expect a SessionID.
            EventsQueue.Enqueue(() =>
            {
                NewEvent?.Invoke(sessionId, e);
            });
        }

        /// <summary>
        /// Raises NewEventSync directly on the caller's thread, bypassing the queue. Handlers run
        /// inline and can block message processing.
        /// </summary>
        protected virtual void OnNewEventSync(Event e, SessionID sessionId)
        {
            NewEventSync?.Invoke(sessionId, e);
        }

        /// <summary>
        /// The synchronization object
        /// </summary>
        protected readonly object Sync = new object();

        /// <summary>
        /// Last identifier
        /// </summary>
        private static int _lastId;

        /// <summary>
        /// Initializes application instance
        /// </summary>
        internal void Init(Framework framework, FixBaseProvider provider, FixConnectionType connectionType)
        {
            // Only the field assignments are guarded. Readers elsewhere access these fields
            // without the lock.
            lock (Sync)
            {
                Framework = framework;
                Provider = provider;
                ConnectionType = connectionType;
            }
        }

        /// <summary>
        /// Clears application's state
        /// </summary>
        internal virtual void Clear()
        {
        }

        /// <summary>
        /// Adds sessions
        /// </summary>
        internal void AddSessions(Dictionary<SessionID, IBaseSessionInfo> sessions)
        {
            lock (Sync)
            {
                if (sessions == null)
                    return;
                // The previous set is replaced rather than merged. A null argument keeps the old
                // sessions.
                _sessionIds.Clear();
                _sessionsDictionary.Clear();
                foreach (var t in sessions)
                {
                    var sessionID = t.Key;
                    var sessionInfo = t.Value;
                    _sessionIds.Add(sessionID);
                    // Keyed by SessionID.ToString() and not by the SessionID itself. Lookups must
                    // use the same string form.
                    _sessionsDictionary[sessionID.ToString()] = sessionInfo;
                }
            }
        }

        /// <summary>
        /// Disconnects sessions
        /// </summary>
        internal virtual void DisconnectSessions()
        {
            // The logouts are sent outside Sync: QuickFIX holds a session's lock while it calls
            // back into this application (ToAdmin, OnLogout), which takes Sync.
            List<SessionID> sessionIds;
            lock (Sync)
                sessionIds = new List<SessionID>(_sessionIds);
            foreach (var sessionId in sessionIds)
            {
                // A session that is no longer registered in QuickFIX is skipped without an
                // error.
                var session = Session.LookupSession(sessionId);
                session?.GenerateLogout();
            }
        }

        /// <summary>
        /// Gets session info assotiated with given sessionID
        /// </summary>
        protected IBaseSessionInfo GetSessionInfo(SessionID sessionId)
        {
            lock (Sync)
            {
                IBaseSessionInfo sessionInfo;
                _sessionsDictionary.TryGetValue(sessionId.ToString(), out sessionInfo);
                return sessionInfo;
            }
        }

        /// <summary>
        /// Shoud be called when session is logged on
        /// </summary>
        protected virtual void OnSessionLogon(SessionID sessionId)
        {
            lock (Sync)
            {
                // Fires only once every tracked session reports logged on. A session that cannot
                // be looked up counts as not logged on. With no tracked sessions the event fires
                // at once.
                foreach (var sessionID in _sessionIds)
                {
                    var session = Session.LookupSession(sessionID);
                    if (session?.IsLoggedOn != true)
                        return;
                }
                OnSessionsLoggedOn();
            }
        }

        /// <summary>
        /// Shoud be called when session is logged out
        /// </summary>
        protected virtual void OnSessionLogout(SessionID sessionId)
        {
            lock (Sync)
            {
                // Fires only when no tracked session is logged on. An unknown session counts as
                // logged out. This can fire again on each further logout once all are down.
                foreach (var sessionID in _sessionIds)
                {
                    var session = Session.LookupSession(sessionID);
                    if (session?.IsLoggedOn ?? false)
                        return;
                }
                OnSessionsLoggedOut();
            }
        }

        /// <summary>
        /// Sends message to target
        /// </summary>
        protected virtual void SendMessage(Message message, SessionID sessionId)
        {
            // Sends through QuickFIX's static session registry, so the session must already be
            // created for sessionId.
            Session.SendToTarget(message, sessionId);
        }

        /// <summary>
        /// Returns new message
        /// </summary>
        protected virtual Message GetMessage(string msgType)
        {
            var message = new Message();
            // Provider must be set through Init before messages are built, or this dereferences
            // null.
            message.Header.SetField(new BeginString(Provider.BeginString));
            message.Header.SetField(new MsgType(msgType));
            return message;
        }

        public virtual void ToAdmin(Message message, SessionID sessionId)
        {
            OnOutMessage(message, sessionId);
        }

        public virtual void FromAdmin(Message message, SessionID sessionId)
        {
            OnNewMessage(message, sessionId);
        }

        public virtual void ToApp(Message message, SessionID sessionId)
        {
            OnOutMessage(message, sessionId);
        }

        public virtual void FromApp(Message message, SessionID sessionId)
        {
            OnNewMessage(message, sessionId);
        }

        public virtual void OnCreate(SessionID sessionId)
        {
        }

        public virtual void OnLogout(SessionID sessionId)
        {
            OnSessionLogout(sessionId);
        }

        public virtual void OnLogon(SessionID sessionId)
        {
            OnSessionLogon(sessionId);
        }

        /// <summary>
        /// Should be called when outgoing message is sent
        /// </summary>
        protected virtual void OnOutMessage(Message message, SessionID sessionId)
        {
            if (message == null)
                return;
            // Outgoing rejects we generate are also reported as error events, the same as received
            // ones.
            var msgType = message.Header.GetString(Tags.MsgType);
            const string msgTypeLogon = "A";
            const string msgTypeReject = "3";
            if (msgType == msgTypeLogon)
                OnOutLogon(message, sessionId);
            if (msgType == msgTypeReject)
                OnOutReject(message, sessionId);
            // Sessions not registered through AddSessions skip the per-session hook, so initiator
            // Logons on them get no reset flag from this class.
            var sessionInfo = GetSessionInfo(sessionId);
            if (sessionInfo == null)
                return;
            OnOutMessage(message, sessionInfo);
        }

        /// <summary>
        /// Should be called when outgoing message is sent
        /// </summary>
        protected virtual void OnOutMessage(Message message, IBaseSessionInfo sessionInfo)
        {
            // ReSharper disable once CommentTypo
            const string msgTypeLogon = "A";
            if (message.Header.GetString(Tags.MsgType) == msgTypeLogon)
                OnOutLogon(message, sessionInfo);
        }

        /// <summary>
        /// Should be called when outgoing message Logon (A) is sent
        /// </summary>
        protected virtual void OnOutLogon(Message message, SessionID sessionId)
        {
            // Only the acceptor forces a sequence reset here. Initiator logons are decided per
            // session in the IBaseSessionInfo overload, which runs after this one for the same
            // outgoing Logon.
            if (ConnectionType == FixConnectionType.Acceptor)
                message.SetField(new ResetSeqNumFlag(true));
        }

        /// <summary>
        /// Should be called when outgoing message Logon (A) is sent
        /// </summary>
        protected virtual void OnOutLogon(Message message, IBaseSessionInfo sessionInfo)
        {
            // A session whose info is not IInitiatorSessionInfo is treated as asking for a reset,
            // so it gets ResetSeqNumFlag=Y with NextExpectedMsgSeqNum=1. Only an initiator info
            // with ResetSeqNumFlag false sends an explicit N.
            if (ConnectionType == FixConnectionType.Initiator)
            {
                var initiatorInfo = sessionInfo as IInitiatorSessionInfo;
                if (initiatorInfo == null || initiatorInfo.ResetSeqNumFlag)
                {
                    message.SetField(new ResetSeqNumFlag(true));
                    message.SetField(new NextExpectedMsgSeqNum(1));
                }
                else
                    message.SetField(new ResetSeqNumFlag(false));
            }
        }

        /// <summary>
        /// Should be called when outgoing message Reject (3) is sent
        /// </summary>
        protected virtual void OnOutReject(Message message, SessionID sessionId)
        {
            var e = ParseMessageReject(message);
            OnNewEvent(e, sessionId);
        }

        /// <summary>
        /// Should be called when new message is received
        /// </summary>
        protected virtual void OnNewMessage(Message message, SessionID sessionId)
        {
            Event e = null;
            // Parse looks up the body first, then the header, so MsgType is found in the header.
            // It yields null if MsgType is absent, and that null matches no case.
            var msgType = Parse(message, Tags.MsgType)[Tags.MsgType];
            const string msgTypeReject = "3";
            const string msgTypeBusinessReject = "j";
            switch (msgType)
            {
                case msgTypeReject:
                    e = OnMessageReject(message, sessionId);
                    break;
                case msgTypeBusinessReject:
                    e = OnBusinessMessageReject(message, sessionId);
                    break;
            }
            // Message types other than 3 and j produce no event. Overrides of the two hooks can
            // also return null to suppress one.
            if (e == null)
                return;
            OnNewEvent(e, sessionId);
        }

        /// <summary>
        /// Should be called when new message is received
        /// </summary>
        protected virtual Event OnMessageReject(Message message, SessionID sessionId)
        {
            return ParseMessageReject(message);
        }

        /// <summary>
        /// Should be called when new message is received
        /// </summary>
        protected virtual Event OnBusinessMessageReject(Message message, SessionID sessionId)
        {
            return ParseBusinessMessageReject(message);
        }

        protected virtual Dictionary<int, string> Parse(Message message, params int[] tags)
        {
            var result = new Dictionary<int, string>();
            foreach (var t in tags)
            {
                // Body fields take precedence over header fields with the same tag. A tag missing
                // from both still gets a key with a null value, so the indexer never throws for
                // requested tags.
                if (message.IsSetField(t))
                    result[t] = message.GetString(t);
                else if (message.Header.IsSetField(t))
                    result[t] = message.Header.GetString(t);
                else
                    result[t] = null;
            }
            return result;
        }

        protected virtual ProviderError ParseMessageReject(Message message)
        {
            // Missing optional fields become empty strings, so the text always has every label,
            // e.g. "MsgNum: 5, MsgType: D, TagNum: , Reason: 1, Text: ".
            var msgNum = message.IsSetField(Tags.RefSeqNum) ? message.GetString(Tags.RefSeqNum) : string.Empty;
            var msgType = message.IsSetField(Tags.RefMsgType) ? message.GetString(Tags.RefMsgType) : string.Empty;
            var tagNum = message.IsSetField(Tags.RefTagID) ? message.GetString(Tags.RefTagID) : string.Empty;
            var reason = message.IsSetField(Tags.SessionRejectReason) ? message.GetString(Tags.SessionRejectReason) : string.Empty;
            var text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : string.Empty;
            // Framework and Provider must be initialized through Init, since the clock time and
            // the provider id are read here.
            return new ProviderError(Framework.Clock.DateTime, ProviderErrorType.Error, Provider.Id,
                "MessageReject: MsgNum: " + msgNum + ", MsgType: " + msgType + ", TagNum: " + tagNum +
                ", Reason: " + reason + ", Text: " + text);
        }

        protected virtual ProviderError ParseBusinessMessageReject(Message message)
        {
            var msgNum = message.IsSetField(Tags.RefSeqNum) ? message.GetString(Tags.RefSeqNum) : string.Empty;
            var msgType = message.IsSetField(Tags.RefMsgType) ? message.GetString(Tags.RefMsgType) : string.Empty;
            var reason = message.IsSetField(Tags.BusinessRejectReason) ? message.GetString(Tags.BusinessRejectReason) : string.Empty;
            var text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : string.Empty;
            return new ProviderError(Framework.Clock.DateTime, ProviderErrorType.Error, Provider.Id,
                "BusinessMessageReject: MsgNum: " + msgNum + ", MsgType: " + msgType + 
                ", Reason: " + reason + ", Text: " + text);
        }
    }
}
