using System.Collections.Generic;

namespace BrireTo.Model.Entities
{
    /// <summary>
    /// An entity that raises domain events; the data context stores them when it saves.
    /// </summary>
    public abstract class EntityWithEvents
    {
        private readonly List<DomainEvent> raisedEvents = new List<DomainEvent>();

        public bool HasRaisedEvents => raisedEvents.Count > 0;

        public IEnumerable<DomainEvent> ListRaisedEvents() => raisedEvents.AsReadOnly();

        public void ClearEvents() => raisedEvents.Clear();

        public abstract string GetIdAsString();

        protected void RaiseEvent(DomainEvent domainEvent) => raisedEvents.Add(domainEvent);
    }
}
