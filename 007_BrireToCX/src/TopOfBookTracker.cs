/*
 * Reports only the latest top-of-book quotes, turning each buffered New bid or offer entry into a
 * standalone Bid or Ask tick without keeping any book state.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.CX
{
    internal class TopOfBookTracker : MDTracker
    {
        public TopOfBookTracker()
            : base()
        {

        }

        public override DataObject[] EndUpdate()
        {
            List<DataObject> objects = new List<DataObject>();
            foreach (Entry e in entries)
            {
                // New entries of other types produce nothing, Delete is dropped silently, and any
                // other action, such as Change, yields an MDTrackerError naming the action.
                switch (e.Action)
                {
                    case Common.MDUpdateAction.New:
                        switch (e.Type)
                        {
                            case Common.MDEntryType.Bid:
                                objects.Add(new Bid(DateTime.MinValue, 0, 0, e.Price, e.Size));
                                break;
                            case Common.MDEntryType.Offer:
                                objects.Add(new Ask(DateTime.MinValue, 0, 0, e.Price, e.Size));
                                break;
                        }
                        break;
                    case Common.MDUpdateAction.Delete:
                        break;
                    default:
                        objects.Add(new MDTrackerError(String.Format("Unsupported MDUpdateAction - {0}", e.Action)));
                        break;
                }
            }
            return objects.ToArray();
        }
    }
}
