/*
 * Fixes the body field order of every serialized message, whatever order the caller passes.
 */
using QuickFix;
using QuickFix.Fields;
using System.Text;

namespace BrireTo.XOH
{
    class XOpenHubMessage : Message
    {
        /// <summary>
        /// These fields are written first in the body, in this order. They are the market data
        /// request fields.
        /// </summary>
        readonly int[] _fieldsOrder = new[]
        {
            Tags.MDReqID,
            Tags.SubscriptionRequestType,
            Tags.MarketDepth,
            Tags.MDUpdateType,
            Tags.NoRelatedSym,
            Tags.AggregatedBook,
            Tags.NoMDEntryTypes
        };

        public override string CalculateString()
        {
            return base.CalculateString(new StringBuilder(), _fieldsOrder);
        }

        public override string CalculateString(StringBuilder sb, int[] preFields)
        {
            // The preFields argument is ignored, so calls that pass their own order still get
            // _fieldsOrder.
            return base.CalculateString(sb, _fieldsOrder);
        }
    }
}
