/*
 * A request to generate statements of one type for a date range, optionally filtered by user ids.
 * Construction assigns a fresh id, stamps CreatedAt and ModifiedAt, starts the task InProgress and
 * raises StatementsGenerationTaskCreated. Progress counters and StartedAt are public and settable
 * directly. Status changes go through SetStatus.
 */
using BrireTo.Model.Entities.Statements.Events;
using System;

namespace BrireTo.Model.Entities.Statements
{
    public class StatementsGenerationTask : EntityWithEvents
    {
        public StatementsGenerationTask(StatementType statementType, DateTime fromDate, DateTime toDate, bool regenerateIfExists, string userIdsFilter = null)
        {
            Id = Guid.NewGuid();
            // Both timestamps share one read of the clock. The event below reads the clock again,
            // so its time can be slightly later.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserIdsFilter = userIdsFilter;
            Type = statementType;
            FromDate = fromDate;
            ToDate = toDate;
            RegenerateIfExists = regenerateIfExists;
            Status = StatementsGenerationTaskStatus.InProgress;
            // Must come after Id is assigned, because the event rejects an empty Guid.
            RaiseEvent(new StatementsGenerationTaskCreated(Id, DateTime.UtcNow));
        }

        protected StatementsGenerationTask() { }

        public Guid Id { get; set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public DateTime? StartedAt { get; set; }

        public string UserIdsFilter { get; private set; }

        public StatementType Type { get; private set; }

        public DateTime FromDate { get; private set; }

        public DateTime ToDate { get; private set; }

        public bool RegenerateIfExists { get; private set; }

        public StatementsGenerationTaskStatus Status { get; private set; }

        /// <summary>
        /// Setting these counters or StartedAt does not update ModifiedAt; only SetStatus does.
        /// </summary>
        public int StatementCount { get; set; }

        public int ExistsStatementCount { get; set; }

        public int SuccessStatementCount { get; set; }

        public int FailedStatementCount { get; set; }

        public int CanceledStatementCount { get; set; }

        /// <summary>
        /// Any status can replace any other; no transition order is enforced here.
        /// </summary>
        public void SetStatus(StatementsGenerationTaskStatus status)
        {
            Status = status;
            ModifiedAt = DateTime.UtcNow;
        }

        public override string GetIdAsString() => Id.ToString();
    }
}
