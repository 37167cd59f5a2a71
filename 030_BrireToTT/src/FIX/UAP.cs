/*
 * Groups a completion flag, a report counter, a set of request ID strings and a map of AccountInfo
 * by string key, all cleared together by Reset.
 */
using System.Collections.Generic;

namespace BrireTo.TT.FIX
{
    class UAP
    {
        public bool SnapshotCompleted;
        public int ReportCount;

        public readonly ISet<string> PosReqIds;
        public readonly IDictionary<string, AccountInfo> Accounts;

        public UAP()
        {
            PosReqIds = new HashSet<string>();
            Accounts = new Dictionary<string, AccountInfo>();

            // Runs after the collections are created, since Reset clears them.
            Reset();
        }

        public void Reset()
        {
            SnapshotCompleted = false;
            ReportCount = 0;

            PosReqIds.Clear();
            Accounts.Clear();
        }
    }
}
