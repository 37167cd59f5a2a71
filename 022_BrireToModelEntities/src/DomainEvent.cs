using System;
using MediatR;

namespace BrireTo.Model.Entities
{
    /// <summary>
    /// Something that happened to an entity, kept on it until its context saves it.
    /// </summary>
    public abstract class DomainEvent : INotification
    {
        protected DomainEvent(DateTime raisedAt)
        {
            RaisedAt = raisedAt;
        }

        public DateTime RaisedAt { get; private set; }
    }
}
