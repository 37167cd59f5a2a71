using System;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Describes a container for messages and sub-messages.
    /// </summary>
    class Message
    {
        /// <summary>
        /// Gets the identifier of the message.
        /// </summary>
        [MessageField(Visible = false)]
        public int Id { get; private set; }

        /// <summary>
        /// Gets the version of the message.
        /// </summary>
        [MessageField(Visible = false)]
        public int Version { get; protected set; }

        /// <summary>
        /// Gets the date/time of the message.
        /// </summary>
        [MessageField(Visible = false)]
        public DateTime DateTime { get; private set; }

        /// <summary>
        /// Gets the direction of the message.
        /// </summary>
        [MessageField(Visible = false)]
        public MessageDirection Direction { get; private set; }

        protected Message(MessageDirection direction, int id, int version)
        {
            // The timestamp is local time at construction, not the time the bytes were sent or
            // received.
            this.DateTime = DateTime.Now;
            this.Direction = direction;
            this.Id = id;
            this.Version = version;
        }

        /// <summary>
        /// Messages built this way carry version 0; incoming messages can set Version later through
        /// the protected setter.
        /// </summary>
        protected Message(MessageDirection direction, int id)
            : this(direction, id, 0)
        { }
    }
}
