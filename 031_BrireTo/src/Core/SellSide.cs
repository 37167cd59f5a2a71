/*
 * Defines the wire vocabulary between a sell-side provider and its clients: numeric type ids, the
 * provider contract, and the event classes that carry error, trade-request and drop-copy messages.
 * Each event class hands its own enum id to its base constructor, so that id identifies the
 * message type. Clients are addressed by an int guid throughout the provider interface, and the
 * same guid travels with each incoming message.
 */
using System;

namespace BrireTo
{
    /// <summary>
    /// Type ids of the events a sell-side provider exchanges with its clients.
    /// </summary>
    public enum TypesOfEvents : byte
    {
        /// <summary>
        /// Login and logout reuse the framework's own event ids, so these two events keep one id
        /// whichever enum names them. The sell-side-specific ids are fixed values from 192 to 196.
        /// </summary>
        UserLoggedIn = EventTypeId.OnLogin,
        UserLoggedOut = EventTypeId.OnLogout,
        SellSideProviderError = 192,
        ExecutionReportRequest = 193,
        ExecutionReportRequestAck = 194,
        ExecutionReportDropCopy = 195,
        ExecutionReportDropCopyAck = 196,
    }

    /// <summary>
    /// A sell-side provider: clients log in through it, get messages sent and are closed.
    /// </summary>
    public interface ISellSideProvider
    {
        event EventHandler Started;
        event EventHandler Stopped;
        event EventHandler<OnLogin> NewLoginAttempt;
        /// <summary>
        /// Each incoming message pairs a client's int guid with its event. SendMessage, AddMessage,
        /// SendMessages and CloseConnection take the same guid to reach that client.
        /// </summary>
        event EventHandler<Tuple<int, Event>> NewMessage;

        void AuthSucceed(OnLogin onLogin);
        /// <summary>
        /// Because of params, this can be called with no events at all, and then msgEvents is an
        /// empty array.
        /// </summary>
        void AuthFailed(OnLogin onLogin, params Event[] msgEvents);
        void SendMessage(int guid, Event msgEvent);
        void AddMessage(int guid, Event msgEvent);
        void SendMessages(int guid);
        void CloseConnection(int guid);
    }

    public enum SellSideProviderErrorType
    {
        MarketData,
        NewOrder,
        CancelRequest,
        ReplaceRequest,
    }

    public enum SellSideProviderErrorReason
    {
        Other,
        UnknownSymbol,
        DuplicateId,
        UnsupportedSubscriptionRequestType,
        UnsupportedMarketDepth,
        UnsupportedMDUpdateType,
        UnsupportedSide,
        UnsupportedOrdType,
        UnsupportedTimeInForce,
        UnsupportedCurrency,
        IncorrectPrice,
        IncorrectStopPx,
        IncorrectOrderQty,
        UnknownOrder,
        Pending,
        TooLate,
    }

    /// <summary>
    /// A client's request the sell side refuses: either about one of its own ids (Id) or about
    /// the ids the request carried (Ids, Id is then -1).
    /// </summary>
    public class SellSideProviderError : DataObject
    {
        /// <summary>
        /// The new modifier hides the base TypeId, so this class reports 192. Both constructors
        /// pass that value to the base.
        /// </summary>
        public new const byte TypeId = (byte)TypesOfEvents.SellSideProviderError;

        public SellSideProviderError(DateTime dateTime, SellSideProviderErrorType type, int id, SellSideProviderErrorReason reason, string text)
            : base(TypeId, dateTime)
        {
            Type = type;
            Id = id;
            Reason = reason;
            Text = text;
            // Ids starts as an empty array rather than null, so callers can loop over Ids without
            // a null check whichever constructor built the error.
            Ids = new string[0];
        }

        public SellSideProviderError(DateTime dateTime, SellSideProviderErrorType type, SellSideProviderErrorReason reason, string text, params string[] ids)
            : base(TypeId, dateTime)
        {
            Type = type;
            // An Id of -1 marks an error that concerns the string ids in Ids rather than one
            // numeric id.
            Id = -1;
            Reason = reason;
            Text = text;
            // Calling with no ids already yields an empty array through params. Only an explicit
            // null needs this replacement.
            Ids = ids ?? new string[0];
        }

        public SellSideProviderErrorType Type { get; set; }
        public int Id { get; set; }
        public string[] Ids { get; set; }
        public SellSideProviderErrorReason Reason { get; set; }
        public string Text { get; set; }
    }

    public enum ExecutionReportRequestType
    {
        Unknown,
        Standard,
    }

    public enum ExecutionReportSubscriptionType
    {
        Unknown,
        PublishTrades,
        StopPublishTrades,
        RequestTrades,
    }

    /// <summary>
    /// A client asks for the trades of the given users (all symbols when Symbol is empty).
    /// </summary>
    public class ExecutionReportRequest : Event
    {
        public ExecutionReportRequest() : base((byte)TypesOfEvents.ExecutionReportRequest)
        {
        }

        public string Id { get; set; }
        public string Symbol { get; set; }
        public ExecutionReportSubscriptionType SubscriptionType { get; set; }
        public ExecutionReportRequestType RequestType { get; set; }
        public int[] SourceUserIds { get; set; }
    }

    public class ExecutionReportRequestAck : Event
    {
        public ExecutionReportRequestAck() : base((byte)TypesOfEvents.ExecutionReportRequestAck)
        {
        }

        /// <summary>
        /// The acknowledgement carries the request it answers, so a client can match it by the
        /// request's Id. IsAccepted gives the outcome.
        /// </summary>
        public ExecutionReportRequest Request { get; set; }
        public bool IsAccepted { get; set; }
    }

    /// <summary>
    /// A copy of an execution report published to a client.
    /// </summary>
    public class ExecutionReportDropCopy : Event
    {
        public ExecutionReportDropCopy() : base((byte)TypesOfEvents.ExecutionReportDropCopy)
        {
        }

        public string Id { get; set; }
        public ExecutionReport ExecutionReport { get; set; }
    }

    public class ExecutionReportDropCopyAck : Event
    {
        public ExecutionReportDropCopyAck() : base((byte)TypesOfEvents.ExecutionReportDropCopyAck)
        {
        }

        public string Id { get; set; }
        public ExecType ExecType { get; set; }
        public string Symbol { get; set; }
    }
}

namespace BrireTo.Users
{
    public class User
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
