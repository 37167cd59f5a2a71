/*
 * Records one reported transaction for a user's account. The public constructor checks its inputs,
 * copies the user id, the account id, both transaction numbers and the date, and stamps the
 * creation time in UTC. All setters are private, so values are read-only from outside.
 */
using System;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Transactions
{
    public class ReportedTransaction
    {
        public ReportedTransaction(
            User user, 
            omUser account,
            int briretoTransactionId,
            DateTime transactionDate,
            int externalTransactionId)
        {
            EnsureArg.IsNotNull(user);
            EnsureArg.IsNotNull(account);
            // IsNotDefault on an int rejects 0, so a zero id throws; the same check on the date
            // rejects DateTime.MinValue.
            EnsureArg.IsNotDefault(briretoTransactionId);
            EnsureArg.IsNotDefault(transactionDate);
            EnsureArg.IsNotDefault(externalTransactionId);
            
            CreatedAt = DateTime.UtcNow;
            UserId = user.Id;
            AccountId = account.Id;
            BriretoTransactionId = briretoTransactionId;
            TransactionDate = transactionDate;
            ExternalTransactionId = externalTransactionId;
        }

        /// <summary>
        /// Sets only the date; every other property keeps its default.
        /// </summary>
        protected ReportedTransaction(DateTime transactionDate)
        {
            TransactionDate = transactionDate;
        }

        public long Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        
        public string UserId { get; private set; }
        public int AccountId { get; private set; }
        
        public int BriretoTransactionId { get; private set; }       
        public DateTime TransactionDate { get; private set; }
        public int ExternalTransactionId { get; private set; }
    }
}
