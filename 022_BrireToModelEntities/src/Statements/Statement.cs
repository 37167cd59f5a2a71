/*
 * Models a user's request for a statement over a date range. The public constructor checks its
 * required inputs, assigns a new Guid id, stamps both timestamps from one UTC reading and starts
 * the status at InProgress. After that, only SetStatus and SetError change state, and each
 * refreshes ModifiedAt.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Statements
{
    public class Statement
    {
        public Statement(
            string userId,
            string accountId,
            StatementType statementType,
            StatementDeliveryMethod statementDeliveryMethod,
            DateTime fromDate,
            DateTime toDate,
            Guid? taskId = null)
        {
            // The constructor does not check accountId or the order of fromDate and toDate.
            EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureArg.IsNotNull(statementType, nameof(statementType));
            EnsureArg.IsNotNull(statementDeliveryMethod, nameof(statementDeliveryMethod));

            Id = Guid.NewGuid();
            // The clock is read once, so CreatedAt and ModifiedAt are equal on a new statement.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserId = userId;
            AccountId = accountId;
            Type = statementType;
            TaskId = taskId;
            DeliveryMethod = statementDeliveryMethod;
            Status = StatementStatus.InProgress;
            FromDate = fromDate;
            ToDate = toDate;
        }

        /// <summary>
        /// This constructor leaves every property at its default.
        /// </summary>
        protected Statement()
        {
        }

        /// <summary>
        /// Id and FileRecordId have public setters, so code outside the class can set them
        /// directly.
        /// </summary>
        public Guid Id { get; set; }
        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public string UserId { get; private set; }
        public string AccountId { get; private set; }
        public StatementType Type { get; private set; }
        public StatementDeliveryMethod DeliveryMethod { get; private set; }
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }
        public StatementStatus Status { get; private set; }
        public Guid? FileRecordId { get; set; }
        public Guid? TaskId { get; private set; }
        public string Error { get; private set; }

        public void SetError(string error)
        {
            Error = error;
            // An error always forces the Failed status, whatever the status was before.
            Status = StatementStatus.Failed;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetStatus(StatementStatus status)
        {
            Status = status;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
