/*
 * Market data record that owns its own MdTracker, built from the provider ID and the instrument's
 * ID.
 */
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Interfaces;
using BrireTo.FIXBaseProviders.Process;

namespace BrireTo.FIXBaseProviders.Items
{
    public class TakerMdRecord: MdRecord
    {
        public IMdTracker Tracker { get; protected set; }

        private int _marketDepth;
        public override int MarketDepth
        {
            get => _marketDepth;
            // Setting the depth also pushes it to the tracker, so the snapshots and updates the
            // tracker builds use the same depth; the getter reads only the local field.
            set
            {
                _marketDepth = value;
                Tracker.MarketDepth = value;
            }
        }

        public TakerMdRecord(string id, int providerId, Instrument instrument) : base(id, instrument)
        {
            Tracker = new MdTracker(providerId, instrument.Id);
        }
    }
}
