/*
 * Sits between QuickFIX/n and one QuickFIXProvider. Incoming admin and application messages are
 * cracked into OnMessage overloads, and provider requests land on virtual defaults that do nothing
 * or reject. Emit helpers stamp data and forward it to the provider. Init must run before any
 * message or emit, since every path reaches Provider or Framework. One lock guards the session
 * array and the logged-on set, which QuickFIX/n callbacks and provider calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrireTo.FIXBaseProviders.Constants;
using QuickFix;
using QuickFix.Fields;

namespace BrireTo.FIXApplication
{
    /// <summary>
    /// Old base of the FIX applications: QuickFIX/n hands it the messages of its provider's
    /// sessions, which it cracks into the OnMessage handlers of the derived application; the
    /// provider hands it subscriptions, orders and instrument requests, and it emits what it
    /// parses through the provider.
    /// </summary>
    public abstract class QuickFIXApplication : MessageCracker, IApplication
    {
        private readonly object sync = new object();
        /// <summary>
        /// Empty until SetSessions, so lookups answer null before the first connect.
        /// </summary>
        private SessionInfo[] sessions = new SessionInfo[0];
        private readonly HashSet<SessionID> loggedOn = new HashSet<SessionID>();
        /// <summary>
        /// Shared by MDReqIDs and ClOrdIDs and bumped with Interlocked, so no two ids from one
        /// instance share a number.
        /// </summary>
        private int nextId;

        protected Framework Framework { get; private set; }

        protected QuickFIXProvider Provider { get; private set; }

        internal void Init(Framework framework, QuickFIXProvider provider)
        {
            Framework = framework;
            Provider = provider;
        }

        internal void SetSessions(SessionInfo[] enabled)
        {
            lock (sync)
            {
                sessions = enabled;
                // Logons from the previous connect are forgotten, so the provider becomes
                // Connected only once the new set has logged on.
                loggedOn.Clear();
            }
        }

        protected SessionInfo GetSessionInfoByID(SessionID sessionId)
        {
            lock (sync)
                return sessions.FirstOrDefault(s => s.SessionId.Equals(sessionId));
        }

        /// <summary>
        /// The first enabled session of the type, or null.
        /// </summary>
        protected SessionID GetSessionIDByType(SessionType type)
        {
            lock (sync)
                return sessions.FirstOrDefault(s => s.Type == type)?.SessionId;
        }

        /// <summary>
        /// Ids unique within the provider's run and apart from the ids of earlier runs.
        /// </summary>
        private string GetNextId()
        {
            // Builds a UTC stamp to the second, a dash and the counter. The counter starts at 1
            // for each application instance, so the third id of a run ends in "-3".
            return DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "-" + Interlocked.Increment(ref nextId);
        }

        protected string GetNextMDReqID()
        {
            return GetNextId();
        }

        protected string GetNextClOrdID()
        {
            return GetNextId();
        }

        #region IApplication

        /// <summary>
        /// Messages without a handler are left alone.
        /// </summary>
        private void CrackMessage(Message message, SessionID sessionId)
        {
            try
            {
                // Only the missing-handler case is swallowed; an exception thrown inside a handler
                // still reaches QuickFIX/n.
                Crack(message, sessionId);
            }
            catch (UnsupportedMessageType)
            {
            }
        }

        public virtual void FromAdmin(Message message, SessionID sessionId)
        {
            // Admin messages are cracked too, which is how session-level Reject messages reach
            // OnMessage(Reject).
            CrackMessage(message, sessionId);
        }

        public virtual void FromApp(Message message, SessionID sessionId)
        {
            CrackMessage(message, sessionId);
        }

        /// <summary>
        /// Outgoing messages go out as built unless a derived class overrides these methods.
        /// </summary>
        public virtual void ToAdmin(Message message, SessionID sessionId)
        {
        }

        public virtual void ToApp(Message message, SessionID sessionId)
        {
        }

        public virtual void OnCreate(SessionID sessionId)
        {
        }

        public virtual void OnLogon(SessionID sessionId)
        {
            bool all;
            lock (sync)
            {
                // Whether all sessions are up is judged inside the lock, but the provider is
                // called only after the lock is released. With two sessions, the first logon
                // leaves all false and the second makes it true.
                loggedOn.Add(sessionId);
                all = sessions.All(s => loggedOn.Contains(s.SessionId));
            }
            if (all)
                Provider.OnSessionsLoggedOn();
        }

        public virtual void OnLogout(SessionID sessionId)
        {
            lock (sync)
                loggedOn.Remove(sessionId);
            // Every logout is passed on; the provider itself decides whether its status changes.
            Provider.OnSessionLoggedOut();
        }

        #endregion

        #region Provider requests

        /// <summary>
        /// Subscriptions and order commands are silently dropped unless a derived application
        /// overrides them.
        /// </summary>
        public virtual void Subscribe(Instrument instrument)
        {
        }

        public virtual void Unsubscribe(Instrument instrument)
        {
        }

        public virtual void Send(InstrumentDefinitionRequest request)
        {
            // Answers Rejected; a disconnected provider answers Failure instead, before the call
            // gets here.
            EmitInstrumentDefinitionEnd(request.Id, RequestResult.Rejected, "Instrument definitions not supported");
        }

        public virtual void LinkActiveOrder(Order order)
        {
        }

        public virtual void ExecutionCommandSend(ExecutionCommand command)
        {
        }

        public virtual void ExecutionCommandCancel(ExecutionCommand command)
        {
        }

        public virtual void ExecutionCommandReplace(ExecutionCommand command)
        {
        }

        public virtual void Clear()
        {
        }

        #endregion

        public virtual void OnMessage(QuickFix.FIX44.Reject message, SessionID sessionId)
        {
            // Text is optional on a Reject, so when it is missing only the prefix is emitted.
            EmitError("MessageReject: " + (message.IsSetText() ? message.Text.Obj : string.Empty));
        }

        #region Emit

        protected void EmitError(string text)
        {
            Provider.EmitError(text);
        }

        protected void EmitMessage(string text)
        {
            Provider.EmitMessage(text);
        }

        /// <summary>
        /// Answers a command that cannot go out with a rejecting execution report.
        /// </summary>
        protected void Reject(ExecutionCommand command, string format, params object[] args)
        {
            // The format goes through string.Format, so literal braces in it must be doubled.
            Provider.Reject(command, string.Format(format, args));
        }

        protected void EmitExecutionReport(ExecutionReport report)
        {
            Provider.EmitExecutionReport(report);
        }

        /// <summary>
        /// Stamps the tick with the framework's time, the provider and the instrument.
        /// </summary>
        private void Stamp(Tick tick, Instrument instrument)
        {
            // Overwrites any time the caller set with the framework clock's time.
            tick.DateTime = Framework.Clock.DateTime;
            tick.ProviderId = Provider.Id;
            tick.InstrumentId = instrument.Id;
        }

        protected void EmitTick(Instrument instrument, Tick tick)
        {
            Stamp(tick, instrument);
            Provider.EmitData(tick);
        }

        protected void EmitLevel2Snapshot(Instrument instrument, Level2Snapshot snapshot)
        {
            snapshot.DateTime = Framework.Clock.DateTime;
            snapshot.ProviderId = Provider.Id;
            snapshot.InstrumentId = instrument.Id;
            // Bids and asks are stamped one by one, since each entry carries its own time,
            // provider and instrument fields apart from the snapshot's.
            foreach (var tick in snapshot.Bids.Cast<Tick>().Concat(snapshot.Asks))
                Stamp(tick, instrument);
            Provider.EmitData(snapshot);
        }

        protected void EmitLevel2Update(Instrument instrument, Level2Update update)
        {
            update.DateTime = Framework.Clock.DateTime;
            update.ProviderId = Provider.Id;
            update.InstrumentId = instrument.Id;
            foreach (var entry in update.Entries)
                Stamp(entry, instrument);
            Provider.EmitData(update);
        }

        protected void EmitInstrumentDefinition(string requestId, Instrument[] instruments, int totalNum)
        {
            Provider.EmitInstrumentDefinition(new InstrumentDefinition { RequestId = requestId, ProviderId = Provider.Id, Instruments = instruments, TotalNum = totalNum });
        }

        protected void EmitInstrumentDefinitionEnd(string requestId, RequestResult result, string text)
        {
            Provider.EmitInstrumentDefinitionEnd(requestId, result, text);
        }

        #endregion
    }
}
