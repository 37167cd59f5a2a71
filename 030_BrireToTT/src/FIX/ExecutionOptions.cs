/*
 * Public options object that creates one group per supported exchange and exposes each group
 * through a named property. The properties look groups up by the same NAME constants used when
 * adding them, so a group must be added in this constructor to be reachable.
 */
using BrireTo.TT.Common;

namespace BrireTo.TT.FIX
{
    public class ExecutionOptions : Common.ExecutionOptions
    {
        internal ExecutionOptions()
        {
            groups.Add(CMEGroup.NAME, new CMEGroup());
            groups.Add(CBOTGroup.NAME, new CBOTGroup());
            groups.Add(CBOEGroup.NAME, new CBOEGroup());
            groups.Add(ICEIPEGroup.NAME, new ICEIPEGroup());
            groups.Add(SFEGroup.NAME, new SFEGroup());
            groups.Add(EurexGroup.NAME, new EurexGroup());
        }

        public ExecutionOptionsGroup CME => this[CMEGroup.NAME];
        public ExecutionOptionsGroup CBOT => this[CBOTGroup.NAME];
        public ExecutionOptionsGroup CBOE => this[CBOEGroup.NAME];
        public ExecutionOptionsGroup ICE_IPE => this[ICEIPEGroup.NAME];
        public ExecutionOptionsGroup SFE => this[SFEGroup.NAME];
        public ExecutionOptionsGroup Eurex => this[EurexGroup.NAME];
    }
}
