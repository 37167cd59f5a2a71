/*
 * Plain data for a list of recent solutions, each with a name, path and last-modified time.
 */
using System;

namespace TorleTor.Projects
{
    public struct RecentSolutionListInfo
    {
        public RecentSolutionInfo[] Solutions;
    }

    public struct RecentSolutionInfo
    {
        public string Name;
        public DateTime DateModified;
        public string Path;
    }
}
