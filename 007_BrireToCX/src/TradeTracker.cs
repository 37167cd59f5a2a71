/*
 * Turns each buffered New trade entry into a Trade, with the side taken from the entry's ticker
 * type.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.CX
{
    internal class TradeTracker : MDTracker
    {
        public TradeTracker()
            : base()
        {

        }

        public override DataObject[] EndUpdate()
        {
            List<DataObject> objects = new List<DataObject>();
            foreach (Entry e in entries)
            {
                if (e.Action == Common.MDUpdateAction.New && e.Type == Common.MDEntryType.Trade)
                {
                    // Side stays -1 unless the ticker type is Given, giving 2, or Paid, giving 0;
                    // other entry actions and types produce nothing.
                    SByte side = -1;
                    switch (e.TickerType)
                    {
                        case CurrenexConstants.TickerType.Given:
                            side = 2;
                            break;
                        case CurrenexConstants.TickerType.Paid:
                            side = 0;
                            break;
                    }
                    // Only the price and side come from the entry.
                    objects.Add(new Trade(DateTime.MinValue, 0, 0, e.Price, decimal.Zero, side));
                }
            }
            return objects.ToArray();
        }
    }
}
