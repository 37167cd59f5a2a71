/*
 * Stores one user's mapping of symbols to integer positions as a JSON string, along with the time
 * it was last written. The constructor and TryRemoveSymbol both write through Set, which
 * serializes the dictionary and stamps Date in UTC. Get deserializes the string again on each
 * call.
 */
using System;
using System.Collections.Generic;
using EnsureThat;
using Newtonsoft.Json;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Instruments
{
    public class InstrumentOrdering
    {
        public InstrumentOrdering(string userId, IReadOnlyDictionary<string, int> ordering)
        {
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            EnsureArg.IsNotNull(ordering, nameof(ordering));

            // An empty dictionary is refused only at creation; Set itself accepts an empty one,
            // which TryRemoveSymbol produces when it removes the last entry.
            if (ordering.Count == 0)
            {
                throw new BrireToException("Ordering is empty.");
            }

            Id = Guid.NewGuid();
            UserId = userId;
            Set(ordering);
        }

        protected InstrumentOrdering()
        {
            // Required by EntityFramework
        }

        public Guid Id { get; private set; }
        public DateTime Date { get; private set; }
        public string UserId { get; private set; }
        public string Ordering { get; private set; }

        public void Set(IReadOnlyDictionary<string, int> ordering)
        {
            EnsureArg.IsNotNull(ordering, nameof(ordering));
            Ordering = JsonConvert.SerializeObject(ordering);
            Date = DateTime.UtcNow;
        }

        public IReadOnlyDictionary<string, int> Get()
        {
            return JsonConvert.DeserializeObject<IReadOnlyDictionary<string, int>>(Ordering);
        }

        public bool TryRemoveSymbol(string symbol)
        {
            EnsureArg.IsNotNullOrEmpty(symbol, nameof(symbol));

            // Deserializes into a mutable Dictionary because the read-only type returned by Get
            // cannot remove keys; Date changes only when a key was actually removed.
            var dict = JsonConvert.DeserializeObject<Dictionary<string, int>>(Ordering);
            if (dict.Remove(symbol))
            {
                Set(dict);
                return true;
            }

            return false;
        }
    }
}
