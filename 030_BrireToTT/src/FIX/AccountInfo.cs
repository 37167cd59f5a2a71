/*
 * Named account holding a map of positions keyed by PositionKey, so each security and exchange
 * pair has at most one PositionInfo.
 */
using System.Collections.Generic;

namespace BrireTo.TT.FIX
{
    class AccountInfo
    {
        public readonly string Name;
        public readonly IDictionary<PositionKey, PositionInfo> Positions;

        public AccountInfo(string name)
        {
            Name = name;
            Positions = new Dictionary<PositionKey, PositionInfo>();
        }
    }
}
