/*
 * Event raised when a statements generation task is created, carrying the new task's id and the
 * time it was raised.
 */
using EnsureThat;
using System;

namespace BrireTo.Model.Entities.Statements.Events
{
    public class StatementsGenerationTaskCreated : DomainEvent
    {
        public StatementsGenerationTaskCreated(Guid taskId, DateTime raisedAt)
            : base(raisedAt)
        {
            // Guid.Empty is rejected.
            EnsureArg.IsNotDefault(taskId, nameof(taskId));
            TaskId = taskId;
        }

        public Guid TaskId { get; }
    }
}
