/*
 * Base sell-side behaviour for FIX applications. It turns an incoming Logon into an OnLogin event,
 * raises OnLogout when a session logs out, and turns internal login and logout events into
 * outgoing FIX actions. Derived classes reach these methods through base calls first, then extend
 * the same message-type and event-type switches with their own cases.
 */
using System;
using QuickFix;
using QuickFix.Fields;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.Users;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.FIXBaseProviders.Applications
{
    public abstract class FixSellSideApplication : FixBaseApplication
    {
        #region FIX session events
        /// <summary>
        /// Empty hook for derived classes to override; nothing in this class calls it.
        /// </summary>
        public virtual void OnAuthSucceeded(SessionID sessionId)
        {
        }
        /// <summary>
        /// After the base logout handling, raises an OnLogout event for the session, stamped with
        /// the framework clock.
        /// </summary>
        protected override void OnSessionLogout(SessionID sessionId)
        {
            base.OnSessionLogout(sessionId);

            this.OnNewEvent(new OnLogout(Framework.Clock.DateTime), sessionId);
        }
        #endregion FIX session events

        #region Send Event section
        /// <summary>
        /// A UserLoggedIn event is sent only if OnLoggedIn returns a message, which the default
        /// never does. UserLoggedOut asks the QuickFIX session to send Logout and returns, and does
        /// nothing when no session matches the id.
        /// </summary>
        public virtual void SendEvent(Event e, SessionID sessionId)
        {

            Message message;
            switch ((TypesOfEvents)e.TypeId)
            {
                case TypesOfEvents.UserLoggedIn:
                    message = OnLoggedIn(e, sessionId);
                    break;
                case TypesOfEvents.UserLoggedOut:
                    var session = Session.LookupSession(sessionId);
                    if (session == null) return;
                    session.GenerateLogout();
                    return;
                default:
                    return;
            }

            if (null == message)
                return;

            this.SendMessage(message, sessionId);
        }
        protected virtual Message OnLoggedIn(Event e, SessionID sessionId)
        {
            return null;
        }
        #endregion Send Event section

        #region FIX Message Processing
        #region Receive application message section
        /// <summary>
        /// Only Logon (A) is handled here. Its login event goes through OnNewEventSync, unlike the
        /// OnNewEvent used for the publisher's messages.
        /// </summary>
        protected override void OnNewMessage(Message message, SessionID sessionId)
        {
            base.OnNewMessage(message, sessionId);

            string msgType = this.Parse(message, new int[] { QuickFix.Fields.Tags.MsgType })[QuickFix.Fields.Tags.MsgType];
            switch (msgType)
            {
                case "A":
                    Event logon = this.OnLogon(message, sessionId);
                    if (null == logon)
                        return;

                    this.OnNewEventSync(logon, sessionId);
                    break;
            }
        }
        /// <summary>
        /// Parse incoming Logon as user login event.
        /// </summary>
        /// <param name="message">FIX Message being received.</param>
        /// <param name="sessionId">FIX Session ID.</param>
        /// <returns>Event instance.</returns>
        protected virtual Event OnLogon(Message message, SessionID sessionId)
        {
            // The login event is built differently for each connection side; any other
            // ConnectionType returns null.
            switch (this.ConnectionType)
            {
                case FixConnectionType.Initiator:
                    // As initiator, sessions without ISellSideSessionInfo produce no event, and
                    // the event's Id is the configured InternalUserId.
                    if (!(this.GetSessionInfo(sessionId) is ISellSideSessionInfo session))
                        return null;

                    User user = null;
                    return new OnLogin()
                    {
                        DateTime = Framework.Clock.DateTime,
                        GUID = sessionId.ToString(),
                        Id = session.InternalUserId,
                        UserName = user?.Name,
                        Password = user?.Password
                    };


                // As acceptor, missing session info still yields an event, with Id -1. UserName
                // falls back to the session's TargetCompID when the Logon has no Username tag, and
                // Password falls back to null.
                case FixConnectionType.Acceptor:
                    ISellSideSessionInfo session2 = this.GetSessionInfo(sessionId) as ISellSideSessionInfo;
                    return new OnLogin()
                    {
                        DateTime = Framework.Clock.DateTime,
                        GUID = sessionId.ToString(),
                        Id = session2?.InternalUserId ?? -1,
                        UserName = message.IsSetField(QuickFix.Fields.Tags.Username) ? message.GetString(QuickFix.Fields.Tags.Username) : sessionId.TargetCompID,
                        Password = message.IsSetField(QuickFix.Fields.Tags.Password) ? message.GetString(QuickFix.Fields.Tags.Password) : null
                    };
            }
            return null;
        }
        #endregion Receive application message section
        #endregion FIX Message Processing
    }
}
