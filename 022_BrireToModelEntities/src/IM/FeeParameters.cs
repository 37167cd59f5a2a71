/*
 * Holds an optional fee, which must lie between 0 and 1 inclusive when present, and an optional
 * period; neither can be changed from outside after construction.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.IM
{
    public class FeeParameters
    {
        public FeeParameters(decimal? fee, int? period)
        {
            if (fee.HasValue)
            {
                EnsureArg.IsInRange(fee.Value, 0, (decimal)1, nameof(fee));
            }

            Fee = fee;
            Period = period;
        }

        // Required by EntityFramework
        protected FeeParameters()
        {
        }

        public decimal? Fee { get; private set; }
        public int? Period { get; private set; }
    }
}
