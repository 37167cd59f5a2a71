/*
 * Market data entry that keeps the venue's entry ID alongside the base action, type, time, price
 * and size; FastMatchMdTracker keys bids and asks by this ID.
 */
using BrireTo.FIXBaseProviders.Items;
using System;

namespace BrireTo.FM.Items
{
    class FastMatchMdEntry : MdEntry
    {
        public readonly string Id;

        public FastMatchMdEntry(
            char action,
            char type,
            string id,
            DateTime time,
            decimal price,
            decimal size)
            : base(
                  action,
                  type,
                  time,
                  price,
                  size,
                  -1)
        {
            Id = id;
        }
    }
}
