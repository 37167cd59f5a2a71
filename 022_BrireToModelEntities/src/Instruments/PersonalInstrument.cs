/*
 * Marks one symbol as belonging to a user, with a new Guid id and a UTC creation time set at
 * construction.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Instruments
{
    public class PersonalInstrument
    {
        public PersonalInstrument(string userId, string symbol)
        {
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            // The symbol must also contain a non-whitespace character, which is stricter than the
            // check on userId, since that check only rejects null or empty.
            EnsureArg.IsNotNullOrWhiteSpace(symbol, nameof(symbol));
            
            Id = Guid.NewGuid();
            CreatedAt = DateTime.UtcNow;
            UserId = userId;
            Symbol = symbol;
        }

        protected PersonalInstrument()
        {
            // Required by EntityFramework
        }

        public Guid Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public string UserId { get; private set; }
        public string Symbol { get; private set; }
    }
}
