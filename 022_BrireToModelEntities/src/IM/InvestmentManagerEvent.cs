/*
 * Records an event between an IM account and an Investment account at a given time, keeping only
 * the two account ids and a raw byte event type. The constructor checks that both accounts are
 * present and that each has the matching account type before anything is stored.
 */
using System;
using EnsureThat;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.IM
{
    public class InvestmentManagerEvent
    {
        public InvestmentManagerEvent(DateTime datetime, byte eventType, omUser imAccount, omUser investmentAccount)
        {
            EnsureArg.IsNotNull(imAccount, nameof(imAccount));
            EnsureArg.IsNotNull(investmentAccount, nameof(investmentAccount));
            
            // Passing the two accounts in swapped order fails here, since each must carry its own
            // type; the message includes the type that was found.
            if(imAccount.UserType != AccountType.IM)
            {
                throw new BrireToException($"Invalid type of IM account - {imAccount.UserType}");
            }

            if (investmentAccount.UserType != AccountType.Investment)
            {
                throw new BrireToException($"Invalid type of Investment account - {investmentAccount.UserType}");
            }
            
            DateTime = datetime;
            EventType = eventType;
            IMAccountId = imAccount.Id;
            InvestmentAccountId = investmentAccount.Id;
        }

        protected InvestmentManagerEvent()
        {
            // Required by EntityFramework
        }

        public int Id { get; private set; }
        public DateTime DateTime { get; private set; }
        public byte EventType { get; private set; }
        public int IMAccountId { get; private set; }
        public int InvestmentAccountId { get; private set; }
    }
}
