/*
 * Records one money movement for monitoring: the user and account, its source and direction, the
 * source id, the counterparty contact and the request JSON. Review results are added later through
 * public setters. The constructor validates the inputs and starts both review fields at None.
 * Clone copies a record into a new one with Id left at its default, optionally with a different
 * request JSON. Four string-valued smart enums define the review answers, review statuses,
 * directions and sources.
 */
using System;
using Ardalis.SmartEnum;
using BrireTo.Model.Entities.Payments.Contacts;
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Monitoring
{
    public class MonitoredTransaction
    {
        public MonitoredTransaction(
            omUser account, 
            TransactionSource source, 
            TransactionDirection direction, 
            string sourceTxnId, 
            PaymentContact paymentContact, 
            string requestJson)
        {
            EnsureArg.IsNotNull(account, nameof(account));
            EnsureArg.IsNotNull(source, nameof(source));
            EnsureArg.IsNotNull(direction, nameof(direction));
            EnsureArg.IsNotNullOrEmpty(sourceTxnId, nameof(sourceTxnId));
            EnsureArg.IsNotNullOrEmpty(requestJson, nameof(requestJson));
            // A contact is required only for outbound transactions; inbound ones may pass null,
            // which leaves PaymentContactId null.
            if (direction == TransactionDirection.Outbound)
            {
                EnsureArg.IsNotNull(paymentContact, nameof(paymentContact));
            }

            // Both timestamps come from a single read of the clock, so they are equal at creation.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserId = account.AspNetUserId;
            AccountId = account.Id;
            Source = source;
            Direction = direction;
            SourceTxnId = sourceTxnId;
            PaymentContactId = paymentContact?.Id;
            RequestJSON = requestJson;
            // New records start unreviewed; the review fields have public setters and are changed
            // from outside this class.
            ReviewStatus = ReviewStatus.None;
            ReviewAnswer = ReviewAnswer.None;
        }

        protected MonitoredTransaction()
        {
        }

        public long Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        /// <summary>
        /// AspNetUserId from omUser
        /// </summary>
        public string UserId { get; private set; }

        public int AccountId { get; private set; }

        public TransactionSource Source { get; private set; }

        public TransactionDirection Direction { get; private set; }

        /// <summary>
        /// PaymentId or Transfer transactionId
        /// </summary>
        public string SourceTxnId { get; private set; }

        public Guid? PaymentContactId { get; private set; }

        public string RequestJSON { get; private set; }

        public ReviewStatus ReviewStatus { get; set; }

        public ReviewAnswer ReviewAnswer { get; set; }

        public string MatchedRules { get; set; }

        public string ScoringResultAction { get; set; }

        public bool Rescored { get; set; }

        public string ResponseJSON { get; set; }

        /// <summary>
        /// Builds a new record with fresh timestamps and the same user, source, contact and review
        /// data. Id stays 0 and ResponseJSON stays null, so the copy takes neither the stored id
        /// nor the response. If requestJson is omitted or null, the current RequestJSON is kept;
        /// any non-null value replaces it. The constructor's checks are bypassed.
        /// </summary>
        public MonitoredTransaction Clone(string requestJson = null)
        {
            var now = DateTime.UtcNow;
            return new MonitoredTransaction
            {
                CreatedAt = now,
                ModifiedAt = now,
                UserId = UserId,
                AccountId = AccountId,
                Source = Source,
                Direction = Direction,
                SourceTxnId = SourceTxnId,
                PaymentContactId = PaymentContactId,
                RequestJSON = requestJson ?? RequestJSON,
                ReviewStatus = ReviewStatus,
                ReviewAnswer = ReviewAnswer,
                MatchedRules = MatchedRules,
                ScoringResultAction = ScoringResultAction,
                Rescored = Rescored
            };
        }
    }

    /// <summary>
    /// Lookups by value use these exact strings; for example, "GREEN" resolves to Approved.
    /// </summary>
    public class ReviewAnswer : SmartEnum<ReviewAnswer, string>
    {
        private ReviewAnswer(string name, string value) : base(name, value) {}

        public static readonly ReviewAnswer None = new ReviewAnswer(nameof(None), "none");

        public static readonly ReviewAnswer Approved = new ReviewAnswer(nameof(Approved), "GREEN");
        
        public static readonly ReviewAnswer Rejected = new ReviewAnswer(nameof(Rejected), "RED");

    }
    /// <summary>
    /// Stored values are lower camel case; for example, OnHold is kept as "onHold".
    /// </summary>
    public class ReviewStatus : SmartEnum<ReviewStatus, string>
    {
        private ReviewStatus(string name, string value) : base(name, value) {}

        public static readonly ReviewStatus None = new ReviewStatus(nameof(None), "none");

        public static readonly ReviewStatus OnHold = new ReviewStatus(nameof(OnHold), "onHold");

        public static readonly ReviewStatus Completed = new ReviewStatus(nameof(Completed), "completed");

        public static readonly ReviewStatus Init = new ReviewStatus(nameof(Init), "init");

    }

    /// <summary>
    /// Outbound is the direction for which the constructor requires a payment contact.
    /// </summary>
    public class TransactionDirection : SmartEnum<TransactionDirection, string>
    {
        private TransactionDirection(string name, string value) : base(name, value) {}

        public static readonly TransactionDirection Inbound = new TransactionDirection(nameof(Inbound), "inbound");
        
        public static readonly TransactionDirection Outbound = new TransactionDirection(nameof(Outbound), "outbound");
    }

    /// <summary>
    /// Source values are stored as lower-case names; for example, Cybavo is kept as "cybavo".
    /// </summary>
    public class TransactionSource : SmartEnum<TransactionSource, string>
    {
        private TransactionSource(string name, string value) : base(name, value) {}

        /// <summary>
        /// BriretoModulrPayment
        /// </summary>
        public static readonly TransactionSource Payment = new TransactionSource(nameof(Payment), "payment");
        
        /// <summary>
        /// InternalTransfer
        /// </summary>
        public static readonly TransactionSource Internal = new TransactionSource(nameof(Internal), "internal");

        public static readonly TransactionSource Cybavo = new TransactionSource(nameof(Cybavo), "cybavo");
        
        public static readonly TransactionSource Modulr = new TransactionSource(nameof(Modulr), "modulr");
    }
}
