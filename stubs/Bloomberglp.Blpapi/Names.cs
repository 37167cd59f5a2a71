// Stand-in for Bloomberglp.Blpapi (the blpapi session library, not served): names, the session and
// subscription status names, date-times and correlation ids, as 004's API provider uses them.
using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Bloomberglp.Blpapi
{
    /// <summary>
    /// An element or message type name; one instance per string, so names compare by reference.
    /// </summary>
    public sealed class Name
    {
        private static readonly ConcurrentDictionary<string, Name> names = new ConcurrentDictionary<string, Name>();
        private readonly string value;

        private Name(string value)
        {
            this.value = value;
        }

        public static Name GetName(string name) => names.GetOrAdd(name, p => new Name(p));

        public override string ToString() => value;
    }

    /// <summary>
    /// The message types of the session, service and subscription status events.
    /// </summary>
    public static class Names
    {
        public static readonly Name SessionConnectionUp = Name.GetName("SessionConnectionUp");
        public static readonly Name SessionConnectionDown = Name.GetName("SessionConnectionDown");
        public static readonly Name SessionStartupFailure = Name.GetName("SessionStartupFailure");
        public static readonly Name SessionStarted = Name.GetName("SessionStarted");
        public static readonly Name SessionTerminated = Name.GetName("SessionTerminated");
        public static readonly Name ServiceOpenFailure = Name.GetName("ServiceOpenFailure");
        public static readonly Name ServiceOpened = Name.GetName("ServiceOpened");
        public static readonly Name SubscriptionFailure = Name.GetName("SubscriptionFailure");
        public static readonly Name SubscriptionStarted = Name.GetName("SubscriptionStarted");
        public static readonly Name SubscriptionStreamsActivated = Name.GetName("SubscriptionStreamsActivated");
        public static readonly Name SubscriptionTerminated = Name.GetName("SubscriptionTerminated");
    }

    public class Datetime
    {
        private readonly DateTime value;

        public Datetime(DateTime value)
        {
            this.value = value;
        }

        public DateTime ToSystemDateTime() => value;

        public override string ToString() => value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Ties requests, subscriptions and their messages together. Ids the session makes itself
    /// (subscriptions made without one) never equal the caller's.
    /// </summary>
    public sealed class CorrelationID : IEquatable<CorrelationID>
    {
        private readonly bool internalId;

        public CorrelationID(long value)
        {
            Value = value;
        }

        internal CorrelationID(long value, bool internalId) : this(value)
        {
            this.internalId = internalId;
        }

        public long Value { get; }

        public bool Equals(CorrelationID other) => other != null && other.Value == Value && other.internalId == internalId;

        public override bool Equals(object obj) => Equals(obj as CorrelationID);

        public override int GetHashCode() => Value.GetHashCode() ^ (internalId ? 1 : 0);

        public override string ToString() => (internalId ? "[ internal value=" : "[ value=") + Value + " ]";
    }
}
