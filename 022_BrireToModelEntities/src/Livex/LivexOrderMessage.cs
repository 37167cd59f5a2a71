/*
 * Keeps one order message as its timestamp, content type and raw content text; the integer Id is
 * never set in this class.
 */
using System;

namespace BrireTo.Model.Entities.Livex
{
    using EnsureThat;

    public class LivexOrderMessage
    {
        public LivexOrderMessage(DateTime timestamp, string contentType, string content)
        {
            // Only null is rejected, so empty strings for the content type or the content are
            // stored as given.
            EnsureArg.IsNotNull(contentType, nameof(contentType));
            EnsureArg.IsNotNull(content, nameof(content));
           
            Timestamp = timestamp;
            ContentType = contentType;
            Content = content;
        }

        protected LivexOrderMessage()
        {
        }

        public int Id { get; private set; }
        public DateTime Timestamp { get; private set; }
        public string ContentType { get; private set; }
        public string Content { get; private set; }
    }
}
