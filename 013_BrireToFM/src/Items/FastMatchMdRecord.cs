/*
 * Taker market data record whose constructor installs a FastMatchMdTracker, and whose Tracker
 * property returns it already cast to that type.
 */
using BrireTo.FIXBaseProviders.Items;
using QuickFix.Fields;

namespace BrireTo.FM.Items
{
    class FastMatchMdRecord : TakerMdRecord
    {
        public new FastMatchMdTracker Tracker => (FastMatchMdTracker)base.Tracker;

        public FastMatchMdRecord(string id, int providerId, Instrument instrument) : base(id, providerId, instrument)
        {
            base.Tracker = new FastMatchMdTracker(providerId, instrument.Id);
        }
    }
}
